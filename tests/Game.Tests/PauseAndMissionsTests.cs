using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class PauseAndMissionsTests
{
	// A save whose tutorial is finished, so that btn_play starts a normal run, with these saved strings.
	static string SaveAfterTutorial(string strings = "")
	{
		return GameStart.NewSave("\"TutorialFinishedAndroid\":1", strings);
	}

	// Job 8: the HUD's pause opens GuiMissions as the pause menu and the runner stops; settings and
	// its back return to it; resume counts down and the run goes on; the back key pauses again and
	// the main menu button leaves the run at timeScale 1.1.
	[Fact]
	public void Pause_resumes_after_the_countdown_and_leaves_for_the_menu()
	{
		string output = GameStart.Run(SaveAfterTutorial(), null, "wait 3", "tap btn_play", "wait 4",
			"tap btn_pause", "show", "wait 1", "tap btn_settings", "show", "tap btn_back", "show",
			"tap btn_resume", "wait 4", "show", "key escape", "show", "tap btn_mainmenu", "show");

		Assert.DoesNotContain("Exception", output);
		string[] shows = Regex.Split(output, "\nstate ").Skip(1).ToArray();
		Assert.Matches("^pause, .*, time scale 0\n(.*\n)*screen GuiMissions\n(.*\n)*  buttons: .*btn_resume btn_mainmenu btn_settings", shows[0]);
		Assert.Matches("^pause.*\n(.*\n)*screen GuiSettings", shows[1]);
		Assert.Matches("^pause.*\n(.*\n)*screen GuiMissions\n(.*\n)*  buttons: .*btn_resume", shows[2]);
		// paused, the run did not move on
		Assert.Equal(Regex.Match(shows[0], "score \\d+").Value, Regex.Match(shows[2], "score \\d+").Value);
		Assert.Matches("^play, .*, time scale 1.1\n(.*\n)*screen GuiHud\n", shows[3]);
		Assert.NotEqual(Regex.Match(shows[0], "score \\d+").Value, Regex.Match(shows[3], "score \\d+").Value);
		Assert.Matches("^pause.*\n(.*\n)*screen GuiMissions", shows[4]);
		Assert.Matches("^wait, score 0, .*, time scale 1.1\n(.*\n)*screen GuiMainMenu", shows[5]);
	}

	// The missions screen, opened as the pause menu, sets the multiplier levels again: a score
	// power-up picked up before the pause (the first street's, at z 48) still doubles after it. A swipe
	// on the pause screen moves nothing after it, and the taps on pause and resume spend no board.
	[Fact]
	public void A_pause_keeps_the_score_power_up_and_drops_its_gestures()
	{
		string output = GameStart.Run(SaveAfterTutorial("\"product_boards_Quantity\":\"1\""), null,
			"wait 3", "tap btn_play", "wait 6", "tap btn_pause", "swipe left", "tap btn_resume", "wait 4", "show");

		Assert.Matches("state play, (.*\n)*power-ups: .*score x2 ", output);
		Assert.Contains("lane center", output);
		Assert.Contains("boards 1", output);
	}

	// Signed in, a run that goes to the background saves to the cloud and opens the pause menu.
	[Fact]
	public void Going_to_the_background_saves_to_the_cloud_and_pauses()
	{
		string cloud = GameStart.NewFolder();
		string output = GameStart.Run(SaveAfterTutorial(), cloud, "wait 3", "tap btn_facebook", "wait 1", "key escape",
			"tap btn_play", "wait 4", "background", "show");

		Assert.Matches("SaveSyncFacebook callback\nwent to the background\nstate pause, (.*\n)*screen GuiMissions", output);
		Assert.NotEmpty(System.IO.Directory.GetFiles(cloud));
	}

	// Job 9: a run counts progress on the three active missions; the small score mission completes,
	// GuiMissionComplete pops up on the HUD and its coins are paid into the store; the pause saves it
	// all, and the next start shows the completed mission on the main menu's missions screen.
	[Fact]
	public void A_completed_mission_pops_up_pays_and_stays_completed()
	{
		string save = SaveAfterTutorial();
		string run = GameStart.Run(save, null, "wait 3", "tap btn_play", "wait 7", "show",
			"tap btn_pause", "show", "tap btn_mainmenu");

		Assert.DoesNotContain("Exception", run);
		Assert.Matches("state play, .*, coins 300, .*\n(.*\n)*screen GuiHud\n(.*\n)*  _textMissionComplete: mission_desc_score\n  _textReward: 300 mission_reward_coins", run);
		// the next mission of the list took the completed one's place
		Assert.Matches("screen GuiMissions\n  _textDescription: mission_desc_coins .*\n.*\n  _textLeft: \\d+ mission_left\n"
			+ "  _textDescription: mission_desc_jumps .*\n.*\n  _textLeft: 10 mission_left\n  _textDescription: mission_desc_crouchs", run);

		string output = GameStart.Run(save, null, "wait 3", "tap btn_missions", "tap _btnCompletedMission", "show");

		Assert.Contains(", coins 300,", output);
		Assert.Contains("screen GuiMissions\n  _textDescription: mission_desc_score mission_desc_onerun\n"
			+ "  _textReward: mission_individual_reward300\n  _textLeft: mission_completed\n", output);
	}

	// Progress as a player makes it, one Add call a step (score in one batch).
	static void Progress(Mission m, int steps)
	{
		MissionManager missions = MissionManager.Instance;
		if (m.Type == eMissionType.score) missions.AddScore(steps + 10.5f);
		for (int i = 0; i < steps && m.Type != eMissionType.score; i++)
		{
			switch (m.Type)
			{
				case eMissionType.coins: missions.AddCoin(); break;
				case eMissionType.jumps: missions.AddJump(); break;
				case eMissionType.crouchs: missions.AddCrouch(); break;
				case eMissionType.magnets: missions.AddMagnet(); break;
				case eMissionType.boards: missions.AddBoard(); break;
				case eMissionType.shoes: missions.AddShoes(); break;
				case eMissionType.surpriseboxs: missions.AddSurpriseBox(); break;
				case eMissionType.sideBusCollision: missions.AddSideBusCollision(); break;
				case eMissionType.sewers: missions.AddSewer(); break;
			}
		}
	}

	static void CompleteFirstActive(int count)
	{
		for (int i = 0; i < count; i++)
		{
			Mission m = MissionManager.Instance.GetActiveMissions()[0];
			Progress(m, m.Quantity - m.Progress);
		}
	}

	static void SaveAll()
	{
		MissionManager.Instance.Save();
		PlayerPrefs.Save();
	}

	// Eight completions pay every reward type (coins, boards, a key; the milestones after 3 and 6
	// missions a score multiplier and 1000 coins) and exhaust the list, which raises tier 1: the
	// coins mission again with twice the target and twice the reward.
	[Fact]
	public void Completions_pay_each_reward_type_and_raise_a_harder_tier()
	{
		string save = SaveAfterTutorial();
		GameStart.Run(save, null, "wait 3");
		CompleteFirstActive(8);
		SaveAll();

		string output = GameStart.Run(save, null, "wait 3", "show", "tap btn_missions", "show");

		Assert.Contains("state wait, score 0, run coins 0, coins 2300,", output);
		Assert.Contains("text_boards: 3\n  text_ruby: 1\n", output);
		Assert.Equal(2, Game.Instance.getScoreMultiplier());
		Assert.Matches("mission_desc_sideBusCollision .*\n.*\n.*\n.*mission_desc_sewers .*\n.*\n.*\n"
			+ "  _textDescription: mission_desc_coins mission_desc_onerun\n  _textReward: mission_individual_reward500\n  _textLeft: 100 mission_left", output);
	}

	// Missions up to tier 3 are for one run: their progress starts again each run. Above it progress
	// is saved and carried into the next start.
	[Fact]
	public void Progress_carries_over_only_above_the_one_run_tiers()
	{
		string save = SaveAfterTutorial();
		GameStart.Run(save, null, "wait 3");
		while (MissionManager.Instance.GetActiveMissions().All(m => m.Tier < 4)) CompleteFirstActive(1);
		Mission high = MissionManager.Instance.GetActiveMissions().First(m => m.Tier == 4 && m.Type != eMissionType.score);
		Mission oneRun = MissionManager.Instance.GetActiveMissions().First(m => m.Tier == 3 && m.Type != eMissionType.score);
		Progress(high, 1);
		Progress(oneRun, 1);
		SaveAll();

		GameStart.Run(save, null, "wait 3");

		Mission[] active = MissionManager.Instance.GetActiveMissions().ToArray();
		Assert.Equal(1, active.Single(m => m.Id == high.Id).Progress);
		Assert.Equal(0, active.Single(m => m.Id == oneRun.Id).Progress);
	}

	// During the tutorial run (a fresh save) nothing a player does advances a mission.
	[Fact]
	public void The_tutorial_run_advances_no_mission()
	{
		string output = GameStart.Run(GameStart.NewFolder(), null, "wait 3", "tap btn_play", "wait 3", "show");
		MissionManager.Instance.AddScore(100);
		for (int i = 0; i < 50; i++) MissionManager.Instance.AddCoin();

		Assert.Contains("state tutorial,", output);
		Assert.All(MissionManager.Instance.GetActiveMissions(), m => Assert.Equal(0, m.Progress));
		Assert.Empty(MissionManager.Instance.GetCompletedMissions());
	}
}
