using System;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

public class CrashTests
{
	// Job 5: the runner hits the box in the centre lane (z 160) and the guard catches it; GuiContinue
	// takes a key (cost 1), the countdown runs at time scale 0.15 from the segment's start (z 100),
	// then the run goes on (a tap a second into the countdown is no double tap: the board stays); at the
	// next box a continue costs 2 keys, so only the rewarded ad is offered.
	[Fact]
	public void Crash_and_continue()
	{
		string output = GameStart.Run(Save(1, "", ",\"product_boards_Quantity\":\"1\""), null, "wait 3", "tap btn_play", "wait 13.5", "show",
			"tap btn_ruby", "show", "wait 1", "tap GuiCountDown(Clone)", "wait 2.4", "show", "wait 10", "show", "tap btn_rewardedAd", "show", "wait 3.5", "show");
		string[] shows = GameStart.Shows(output);

		Assert.Contains("screen GuiContinue", shows[0]);
		Assert.Contains("_textkeys: 1\n", shows[0]);
		Assert.Contains("buttons: btn_ruby btn_rewardedAd btn_close", shows[0]);
		Assert.Contains("time scale 0.15", shows[1]);
		Assert.Matches(@"z 100\.\d", shows[1]);
		Assert.Contains("screen GuiCountDown", shows[1]);
		Assert.Contains("play, score " + Score(shows[0]), shows[1]);
		Assert.Contains("screen GuiHud", shows[2]);
		Assert.Contains("time scale 1.1", shows[2]);
		Assert.True(Score(shows[2]) > Score(shows[0]));
		Assert.Contains("boards 1", shows[2]);
		Assert.Contains("_textkeys: 0\n", shows[3]);
		Assert.Contains("buttons: btn_rewardedAd btn_close", shows[3]);
		Assert.Matches(@"z 200\.\d", shows[4]);
		Assert.Contains("screen GuiCountDown", shows[4]);
		Assert.StartsWith("play,", shows[5]);
		Assert.Contains("screen GuiHud", shows[5]);
		Assert.DoesNotContain("_loseTimer", output);
		Assert.DoesNotContain("Exception", output);
	}

	// Job 6: GuiContinue closed; the run's coins are banked, the record and the surprise box's prize
	// are shown, then GuiGameOver, whose buttons come once the lose ad closes; the doubled coins are
	// counted up and banked; the menu shows the new best score, and all is saved.
	[Fact]
	public void End_of_run()
	{
		string save = Save(0, ",\"GameRun\":1");
		string output = GameStart.Run(save, null, "wait 3", "tap btn_play", "sleep 10.5", "wait 13.5", "show",
			"tap btn_close", "wait 2.5", "show", "tap btn_openPrize", "tap btn_continuePrize", "show",
			"tap btn_continueRecord", "show", "wait 1.5", "show", "tap btn_doublecoins", "wait 3", "show",
			"tap btn_mainmenu", "wait 1", "show");
		string[] shows = GameStart.Shows(output);
		int coins = RunCoins(shows[0]), bank = Bank(shows[0]), score = Score(shows[0]);

		Assert.True(coins > 0);
		Assert.Contains("coins " + (bank + coins) + ",", shows[1]);
		Assert.Contains("buttons: btn_openPrize", shows[1]);
		Assert.Contains("text_Score: " + score, shows[2]);
		Assert.Contains("text_newhighscore", shows[2]);
		Assert.Contains("screen GuiGameOver", shows[3]);
		Assert.DoesNotContain("buttons:", shows[3]);
		Assert.Contains("buttons: btn_restart btn_mainmenu btn_doublecoins btn_morecoins", shows[4]);
		int prized = Bank(shows[4]);
		Assert.Contains("screen GuiDoubleCoins\n  text_coins: " + 2 * coins + "\n", shows[5]);
		Assert.Contains("coins " + (prized + coins) + ",", shows[5]);
		Assert.Contains("screen GuiMainMenu", shows[6]);
		Assert.Contains("text_bestScore: " + score, shows[6]);
		Assert.DoesNotContain("Exception", output);

		string next = GameStart.Run(save, null, "wait 3", "show");
		Assert.Contains("text_bestScore: " + score, next);
		Assert.Contains("coins " + Bank(shows[6]) + ",", next);
	}

	// A side hit (swiping into the wall in the right lane) loses only with the guard near: the first
	// two, with the guard still far behind, bounce the runner back to its lane while the guard runs up;
	// one a second later loses.
	[Fact]
	public void Side_hit_loses_with_the_guard_near()
	{
		string[] shows = GameStart.Shows(GameStart.Run(Save(0, ""), null, "wait 3", "tap btn_play", "wait 9",
			"swipe right", "wait 0.5", "show", "swipe right", "wait 0.3", "show", "wait 0.5", "swipe right", "wait 0.5", "show"));

		Assert.StartsWith("play,", shows[0]);
		Assert.Contains("lane center", shows[0]);
		Assert.StartsWith("play,", shows[1]);
		Assert.StartsWith("lose,", shows[2]);
		Assert.True(double.Parse(Regex.Match(shows[2], @"z (\d+\.\d)").Groups[1].Value) < 155);
	}

	// A rewarded ad that fails neither continues the run nor doubles the coins.
	[Fact]
	public void Failed_rewarded_ad_neither_continues_nor_doubles()
	{
		try
		{
			string[] shows = GameStart.Shows(GameStart.Run(Save(0, ",\"GameRun\":1"), null, () => BxAds.FailRewardedAd = true,
				"wait 3", "tap btn_play", "sleep 10.5", "wait 13.5", "tap btn_rewardedAd", "wait 2.5", "show",
				"tap btn_openPrize", "tap btn_continuePrize", "tap btn_continueRecord", "wait 1.5", "show",
				"tap btn_doublecoins", "wait 3", "show"));

			Assert.DoesNotContain("GuiCountDown", shows[0]);
			Assert.Contains("screen GuiRewards", shows[0]);
			Assert.Contains("btn_doublecoins", shows[1]);
			Assert.DoesNotContain("GuiDoubleCoins", shows[2]);
			Assert.DoesNotContain("btn_doublecoins", shows[2]);
			Assert.Contains("coins " + Bank(shows[1]) + ",", shows[2]);
		}
		finally
		{
			BxAds.FailRewardedAd = false;
		}
	}

	// A score under the best score keeps it and, with no surprise box (the runner keeps to the right
	// lane, up to the wall there), goes straight to GuiGameOver; btn_restart starts a new run, whose
	// GuiContinue closes by its timer; btn_morecoins opens the store on its coins tab.
	[Fact]
	public void Lower_score_keeps_the_best_score()
	{
		string save = Save(0, ",\"BestScore\":5000");
		string output = GameStart.Run(save, null, "wait 3", "tap _BtnClose", "tap btn_play",
			"wait 4.9", "swipe right", "wait 5", "tap btn_close", "wait 2.5", "show", "wait 1",
			"tap btn_restart", "wait 3", "show", "wait 1.8", "swipe right", "wait 12", "show",
			"tap btn_morecoins", "wait 1", "show");
		string[] shows = GameStart.Shows(output);

		Assert.Contains("lane right", shows[0]);
		Assert.Contains("screen GuiGameOver", shows[0]);
		Assert.DoesNotContain("GuiRewards", output);
		Assert.StartsWith("play,", shows[1]);
		Assert.Contains("screen GuiHud", shows[1]);
		Assert.Contains("screen GuiGameOver", shows[2]);
		Assert.Contains("screen GuiStore", shows[3]);
		Assert.Contains("btn_buypack1", shows[3]);
		Assert.DoesNotContain("btn_buyupgradeMagnet", shows[3]);
		Assert.Contains("\"BestScore\":5000", GameStart.SavedPrefs(save));
		Assert.DoesNotContain("Exception", output);
	}

	// A city street's moving bus (left lane, laid at z 190) drives at the runner: hit in front, it is
	// dragged toward the guard's hand while the other bus stands, and the guard catches the runner.
	[Fact]
	public void A_moving_bus_hit_in_front_is_dragged_and_the_guard_catches()
	{
		string output = GameStart.Run(Save(0, ""), null, "wait 3", "tap btn_play", "wait 5.3", "swipe left",
			"wait 3.2", "show", "wait 0.25", "show", "wait 0.25", "show", "wait 0.6", "show");
		string[] shows = GameStart.Shows(output);
		Regex buses = new Regex(@"moving bus (\d+), bus 271, moving bus (\d+)");
		Match hit = buses.Match(shows[1]), dragged = buses.Match(shows[2]);

		Assert.Matches(@"lane left(.*\n)*runner x -3\.17, z 10\d\.\d, height 0\.00, Running(.*\n)*streets: cityFirst 0, city 100, city 200; .*moving bus 1[12]\d", shows[0]);
		Assert.Matches(@"^lose, (.*\n)*runner x -3\.17, z 11\d\.\d, height 0\.00, Lose", shows[1]);
		Assert.True(int.Parse(dragged.Groups[1].Value) < int.Parse(hit.Groups[1].Value));
		Assert.Equal(hit.Groups[2].Value, dragged.Groups[2].Value);
		Assert.Contains("screen GuiContinue", shows[3]);
		Assert.DoesNotContain("_loseTimer", output);
	}

	// Swiping from the left lane into a city street's parked bus (centre lane, z 166-176), the guard
	// far, bounces the runner back and counts on the sideBusCollision mission; past two city streets
	// (their moving buses passed in the centre lane) the sewer streets' sewers count on the sewers
	// mission, which completes and pops up. Both missions are active in the save.
	[Fact]
	public void A_side_hit_on_a_bus_and_the_sewers_count_on_their_missions()
	{
		string[] shows = GameStart.Shows(GameStart.Run(Save(0, ",\"missionS_T00N08\":1,\"missionS_T00N09\":1"), null,
			"wait 3", "tap btn_play", "wait 5.5", "swipe right", "wait 2", "swipe left", "wait 2.5", "swipe left",
			"wait 1.7", "swipe right", "wait 0.2", "show", "wait 0.5", "swipe right", "wait 3.4", "swipe left",
			"wait 24.5", "swipe right", "wait 3.4", "swipe left", "wait 17", "show", "wait 6", "show"));

		Assert.Matches(@"^play, (.*\n)*runner x -[23]\.\d\d, z 17\d\.\d(.*\n)*.*last sound _characterGolpe; missions sideBusCollision 1/2, sewers 0/3", shows[0]);
		Assert.Matches(@"streets: subwaySewerFirst 900, subwaySewerMiddle 1000, subwaySewerLast 1100; .*sewer 1140;(.*\n)*.*missions sideBusCollision 1/2, sewers 2/3", shows[1]);
		Assert.Contains("_textMissionComplete: mission_desc_sewers\n  _textReward: 300 mission_reward_coins", shows[2]);
		Assert.Contains("coins 300,", shows[2]);
	}

	/// <summary>A save past the tutorial with these keys, other saved ints and other saved strings.</summary>
	private static string Save(int keys, string ints, string strings = "")
	{
		return GameStart.NewSave("\"TutorialFinishedAndroid\":1" + ints, "\"product_keys_Quantity\":\"" + keys + "\"" + strings);
	}

	private static int Score(string show)
	{
		return Number(show, @"score (\d+)");
	}

	private static int RunCoins(string show)
	{
		return Number(show, @"run coins (\d+)");
	}

	private static int Bank(string show)
	{
		return Number(show, @", coins (\d+)");
	}

	private static int Number(string show, string pattern)
	{
		return int.Parse(Regex.Match(show, pattern).Groups[1].Value);
	}
}
