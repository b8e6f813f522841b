using System.Text.RegularExpressions;
using AlbeTix.Social.Facebook;
using Xunit;

public class FacebookTests
{
	// Job 18: the first sign-in gives character5 and shows the unlocked screen, whose btn_play leads
	// to the character selection; a later press opens the Facebook screen. The coins earned go up to
	// the cloud when the back key quits, and a new save folder with the same cloud gets them and the
	// character back on sign-in (the Facebook screen opens, not the unlocked one; character5 can be
	// selected).
	[Fact]
	public void Sign_in_gives_character5_and_the_cloud_brings_the_progress_to_a_new_save()
	{
		string cloud = GameStart.NewFolder();
		string first = GameStart.Run(GameStart.NewFolder(), cloud, "wait 3",
			"tap btn_facebook", "wait 1", "show", "tap btn_play", "wait 1", "show", "key escape",
			"tap btn_facebook", "wait 1", "show", "key escape",
			"tap btn_freecoins", "wait 1", "tap btn_closefreecoins", "key escape", "wait 2");

		string second = GameStart.Run(GameStart.NewFolder(), cloud, "wait 3", "tap btn_facebook", "wait 1", "show",
			"key escape", "tap btn_character", "wait 1", "tap btn_character5", "wait 2", "show");

		Assert.Contains("screen GuiFacebookCharacter", first);
		Assert.Contains("screen GuiCharacterSelection", first);
		Assert.Contains("screen GuiFacebook\n", first);
		Assert.Contains("SaveSyncFacebook callback", first);
		Assert.Contains("the game quit", first);
		Assert.Contains(", coins 300", second);
		Assert.Contains("screen GuiFacebook\n", second);
		Assert.DoesNotContain("GuiFacebookCharacter", second);
		Assert.Matches("character: character5 skin0\n  buttons: .* btn_select ", second);
		Assert.DoesNotContain("Exception", first + second);
	}

	// SyncParse takes the cloud value only when it is higher: the coins earned here (600) stay over
	// the cloud's 300, while character5, held only in the cloud, comes down; the higher coins then go up.
	[Fact]
	public void The_merge_keeps_the_higher_of_local_and_cloud()
	{
		string cloud = GameStart.NewFolder();
		GameStart.Run(GameStart.NewFolder(), cloud, "wait 3",
			"tap btn_freecoins", "wait 1", "tap btn_closefreecoins", "tap btn_facebook", "wait 1", "key escape", "key escape", "wait 2");

		string second = GameStart.Run(GameStart.NewFolder(), cloud, "wait 3",
			"tap btn_freecoins", "wait 1", "tap btn_closefreecoins", "tap btn_freecoins", "wait 1", "tap btn_closefreecoins",
			"tap btn_facebook", "wait 1", "show", "key escape", "key escape", "wait 2");
		string third = GameStart.Run(GameStart.NewFolder(), cloud, "wait 3", "tap btn_facebook", "wait 1", "show");

		Assert.Contains(", coins 600", second);
		Assert.Contains("screen GuiFacebook\n", second);
		Assert.Contains(", coins 600", third);
	}

	// A failed sign-in opens the failure pop-up (login texts); the menu ignores taps until a second
	// after it, then takes them again. Nothing is given.
	[Fact]
	public void A_failed_sign_in_shows_the_failure_and_the_menu_comes_back_a_second_later()
	{
		string output = GameStart.Run(GameStart.NewFolder(), GameStart.NewFolder(), () => FacebookClient.FailLogin = true,
			"wait 3", "tap btn_facebook", "show", "tap _BtnOk", "tap btn_freecoins", "wait 1", "show", "tap btn_freecoins", "wait 1", "show");
		FacebookClient.FailLogin = false;

		Assert.Contains("[facebook] sign-in failed", output);
		Assert.Contains("screen GuiFacebookSharedSuccess\n  _text1: facebookshare_failed3\n  _text2: facebookshare_failed2", output);
		Assert.Single(Regex.Matches(output, "free coins offer shown"));
		Assert.Contains("screen GuiFreeCoins", output);
		Assert.DoesNotContain("GuiFacebookCharacter", output);
		Assert.DoesNotContain("Exception", output);
	}

	// Without a cloud folder the sign-in still gives character5, the quit's cloud save calls back
	// false and the game quits as usual.
	[Fact]
	public void Without_a_cloud_the_save_calls_back_false_and_the_game_quits()
	{
		string output = GameStart.Run(GameStart.NewFolder(), null, "wait 3", "tap btn_facebook", "wait 1", "show", "key escape", "key escape", "wait 2");

		Assert.Contains("screen GuiFacebookCharacter", output);
		Assert.DoesNotContain("SaveSyncFacebook callback", output);
		Assert.Contains("OnExitGame()", output);
		Assert.Contains("the game quit", output);
		Assert.DoesNotContain("Exception", output);
	}
}
