using System;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>Jobs 16 (settings), 17 (rate prompt), 19 (quit with the back key) and 21 (debug overlay).</summary>
public class SettingsTests
{
	// A run that crashes, the continue screen's timer running out, the rewards' prize and record as they come
	// (a tap on one not shown only prints an error), then game over.
	static readonly string[] RunToGameOver = { "wait 3", "tap btn_play", "wait 30", "tap btn_openPrize", "tap btn_continuePrize",
		"tap btn_continueRecord", "wait 3" };

	/// <summary>A save folder holding these PlayerPrefs ints, and unless asked for, today's daily gift already given.</summary>
	static string Save(string ints, bool giftDue = false)
	{
		return GameStart.NewSave(ints, "\"BxAds.DailyRewardDate\":\"" + (giftDue ? "" : DateTime.Now.ToString("yyyy-MM-dd")) + "\"");
	}

	static string After(string output, string marker)
	{
		return output.Substring(output.LastIndexOf(marker));
	}

	static string[] Then(string[] first, params string[] more)
	{
		string[] all = new string[first.Length + more.Length];
		first.CopyTo(all, 0);
		more.CopyTo(all, first.Length);
		return all;
	}

	// Job 16: sound off, the next language, the store page, back to the menu; the next start keeps them.
	[Fact]
	public void Settings_switch_sound_and_language_rate_and_hold_after_a_restart()
	{
		string save = GameStart.NewFolder();
		string first = GameStart.Run(save, null, "wait 3", "tap btn_settings", "tap btn_sound", "tap btn_language", "tap btn_rate",
			"show", "tap btn_back", "show");
		string second = GameStart.Run(save, null, "wait 3", "tap btn_settings", "show");

		Assert.Contains("spr_SoundOFF: OFF", first);
		Assert.Contains("_flags2: ru", first);
		Assert.Contains("sound volumes (music, effects, power-up): 0 0 0", first);
		Assert.Contains("[rate] " + Common.urlRate, first);
		Assert.Contains("screen GuiMainMenu", After(first, "tapped btn_back"));
		Assert.DoesNotContain("screen GuiSettings", After(first, "tapped btn_back"));
		Assert.Contains("spr_SoundOFF: OFF", second);
		Assert.Contains("_flags2: ru", second);
		Assert.Contains("sound volumes (music, effects, power-up): 0 0 0", second);
		Assert.DoesNotContain("Exception", first + second);
	}

	[Fact]
	public void Language_cycles_round_and_sound_turns_back_on()
	{
		string output = GameStart.Run(GameStart.NewFolder(), null, "wait 3", "tap btn_settings", "tap btn_sound", "tap btn_sound",
			"tap btn_language", "show", "tap btn_language", "show", "tap btn_language", "show", "tap btn_language", "show");

		Assert.Matches("(?s)_flags2: ru.*_flags3: pt.*_flags0: es.*_flags1: en", output);
		Assert.Contains("spr_SoundON: ON", After(output, "tapped btn_language"));
		Assert.Contains("sound volumes (music, effects, power-up): 1 1 1", After(output, "tapped btn_language"));
	}

	[Fact]
	public void Back_from_settings_while_paused_returns_to_the_pause_missions_screen()
	{
		string output = GameStart.Run(Save("\"TutorialFinishedAndroid\":1"), null, "wait 3", "tap btn_play", "wait 4", "tap btn_pause",
			"tap btn_settings", "key escape", "show");

		string shown = After(output, "pressed escape");
		Assert.Contains("state pause", shown);
		Assert.Contains("screen GuiMissions", shown);
		Assert.Matches("buttons: .*btn_resume btn_mainmenu btn_settings", shown);
		Assert.DoesNotContain("screen GuiSettings", shown);
		Assert.DoesNotContain("Exception", output);
	}

	// Sound turned off in the pause soon after a continue: the in-game music, due back two seconds after
	// the crash, stays off when the run resumes.
	[Fact]
	public void Sound_turned_off_in_the_pause_after_a_crash_keeps_the_music_off()
	{
		string output = GameStart.Run(GameStart.NewSave("\"TutorialFinishedAndroid\":1", "\"product_keys_Quantity\":\"1\""), null,
			"wait 3", "tap btn_play", "wait 12.4", "tap btn_ruby", "wait 3.5", "show", "tap btn_pause", "tap btn_settings", "tap btn_sound",
			"key escape", "tap btn_resume", "wait 4", "show");

		Assert.Contains("sound volumes (music, effects, power-up): 0 1 1", After(output, "tapped btn_ruby"));
		Assert.Contains("state play", After(output, "tapped btn_resume"));
		Assert.Contains("sound volumes (music, effects, power-up): 0 0 0", After(output, "tapped btn_resume"));
	}

	// Job 17: the sixth run's game over asks for a rating; yes stores it, opens the store page, then the menu.
	[Fact]
	public void Rate_prompt_after_enough_runs_yes_rates_and_opens_the_store()
	{
		string save = Save("\"TutorialFinishedAndroid\":1,\"GameRun\":5");
		string output = GameStart.Run(save, null, Then(RunToGameOver, "show", "tap btn_mainmenu", "show", "tap _BtnYes", "show"));

		Assert.Contains("screen GuiGameOver", output);
		Assert.Contains("screen GuiRate", After(output, "tapped btn_mainmenu"));
		Assert.Contains("[rate] https://play.google.com/store/apps/details?id=", After(output, "tapped btn_mainmenu"));
		Assert.Contains("screen GuiMainMenu", After(output, "tapped _BtnYes"));
		Assert.DoesNotContain("screen GuiRate", After(output, "tapped _BtnYes"));
		Assert.Contains("\"PlayerLikeGame\":1", GameStart.SavedPrefs(save));
		Assert.DoesNotContain("Exception", output);
	}

	// Too few runs, or a player who already rated: game over's main menu goes straight to the menu.
	[Theory]
	[InlineData("\"TutorialFinishedAndroid\":1,\"GameRun\":4")]
	[InlineData("\"TutorialFinishedAndroid\":1,\"GameRun\":5,\"PlayerLikeGame\":1")]
	public void No_rate_prompt_before_enough_runs_or_once_rated(string ints)
	{
		string output = GameStart.Run(Save(ints), null, Then(RunToGameOver, "tap btn_mainmenu", "show"));

		Assert.Contains("screen GuiMainMenu", After(output, "tapped btn_mainmenu"));
		Assert.DoesNotContain("screen GuiRate", output);
	}

	// No closes the prompt; the next game over that session goes straight to the menu.
	[Fact]
	public void Rate_prompt_answered_no_closes_and_is_not_asked_again_that_session()
	{
		string save = Save("\"TutorialFinishedAndroid\":1,\"GameRun\":5");
		string output = GameStart.Run(save, null, Then(Then(RunToGameOver, "tap btn_mainmenu", "show", "tap _BtnNo", "show"),
			Then(RunToGameOver, "show", "tap btn_mainmenu", "show")));

		Assert.Contains("screen GuiMainMenu", After(output, "tapped _BtnNo"));
		Assert.Contains("screen GuiGameOver", After(output, "tapped _BtnNo"));
		Assert.Contains("screen GuiMainMenu", After(output, "tapped btn_mainmenu"));
		Assert.Single(Regex.Matches(output, "screen GuiRate"));
		Assert.DoesNotContain("\"PlayerLikeGame\"", GameStart.SavedPrefs(save));
	}

	// Job 19: the back key on the main menu shows the saving screen, saves, shows the exit ad and ends the
	// program; what was set before is there at the next start.
	[Fact]
	public void Back_key_on_the_main_menu_saves_and_quits()
	{
		string save = GameStart.NewFolder();
		string output = GameStart.Run(save, null, "wait 3", "tap btn_settings", "tap btn_sound", "tap btn_back",
			"key escape", "show", "wait 1", "show");
		string next = GameStart.Run(save, null, "wait 3", "tap btn_settings", "show");

		Assert.Contains("screen GuiSaving", After(output, "pressed escape"));
		Assert.Matches("(?s)OnExitGame\\(\\).*\\[ads\\] exit ad closed.*the game quit", output);
		Assert.DoesNotContain("screen", After(output, "the game quit"));
		Assert.Contains("spr_SoundOFF: OFF", next);
		Assert.DoesNotContain("Exception", output);
	}

	[Fact]
	public void Back_key_with_a_popup_open_closes_the_popup_not_the_game()
	{
		string output = GameStart.Run(GameStart.NewFolder(), null, "wait 3", "tap btn_moreBoards", "key escape", "wait 1", "show");

		Assert.DoesNotContain("QuitGame()", output);
		Assert.DoesNotContain("the game quit", output);
		Assert.Contains("screen GuiMainMenu", After(output, "pressed escape"));
		Assert.DoesNotContain("screen GuiPurchaseBoards", After(output, "pressed escape"));
	}

	// Job 21: the overlay's menu pauses; its buttons show the log and FPS, grow the log text, add coins,
	// switch the far plane, test coins and test street, and clear the log; the next start keeps the shown
	// log and its size.
	[Fact]
	public void Debug_overlay_shows_the_log_and_its_cheats_act()
	{
		// the daily gift, closed, leaves two lines in the log
		string save = Save("\"BestScore\":100", true);
		string first = GameStart.Run(save, null, "wait 3", "tap _BtnClose", "tap btnMenu", "tap btnShow", "tap btnSize+", "tap btnCoins",
			"tap btnGeneric", "tap btnGeneric2", "tap btnGeneric3", "show", "tap btnClear", "tap btnMenu", "show");
		string second = GameStart.Run(save, null, "wait 3", "show");

		string open = After(first, "tapped btnGeneric3");
		Assert.Contains("overlay DebugGui: btnMenu _text _textFPS _menu", open);
		Assert.Contains(", time scale 0", open);
		Assert.Contains("log scale 1.1, camera far plane 60, test coins True, test street True", open);
		Assert.Contains("log: DestroyDailygiftController | DestroyDailygift", open);
		Assert.Contains(", coins 502500,", open);
		Assert.Contains("overlay DebugGui: btnMenu _text _textFPS\n", After(first, "tapped btnMenu").Replace("\r", ""));
		Assert.Contains(", time scale 1.1", After(first, "tapped btnMenu"));
		Assert.DoesNotContain("log:", After(first, "tapped btnClear"));
		Assert.Contains("overlay DebugGui: btnMenu _text _textFPS\n", second.Replace("\r", ""));
		Assert.Contains("log scale 1.1,", second);
		Assert.DoesNotContain("Exception", first + second);
	}

	// The reset (btnGeneric4) wipes the save and leaves sound on, also after sound was turned off.
	[Fact]
	public void Debug_reset_wipes_the_save_and_leaves_sound_on()
	{
		string save = GameStart.NewFolder();
		string output = GameStart.Run(save, null, "wait 3", "tap btn_settings", "tap btn_sound", "tap btn_back", "tap btnMenu",
			"tap btnCoins", "tap btnGeneric4", "tap btnMenu", "tap btn_settings", "show");
		string next = GameStart.Run(save, null, "wait 3", "show");

		Assert.Contains("spr_SoundON: ON", After(output, "tapped btn_settings"));
		Assert.Contains(", coins 0,", After(output, "tapped btn_settings"));
		Assert.Contains("sound volumes (music, effects, power-up): 1 1 1", next);
	}
}
