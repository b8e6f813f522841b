using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class DailyGiftTests
{
	// Job 14: on a save with a best score, day 1's gift opens over the menu (which ignores taps): 2500
	// coins granted at once; the rewarded ad doubles them, counting up to 5,000; accept closes it and
	// the menu takes taps again. The next day's start gives day 2's keys, the coins kept.
	[Fact]
	public void Daily_gift_is_granted_doubled_by_the_ad_and_the_next_day_gives_the_next()
	{
		string save = SaveOnDay(1);
		string[] shows = GameStart.Shows(GameStart.Run(save, null, "wait 3", "show", "tap btn_store",
			"tap _BtnDoubleGift", "wait 1", "show", "wait 2", "show", "tap _BtnAcceptGift", "tap btn_store", "show"));

		Assert.Contains("coins 2500,", shows[0]);
		Assert.Contains("_TextDaySubTittle: daygift_text 01", shows[0]);
		Assert.Contains("_TextQuantityGift: X 2,500", shows[0]);
		Assert.Contains("buttons: _BtnDoubleGift _BtnClose", shows[0]);
		Assert.DoesNotContain("screen GuiStore", shows[1]);
		Assert.Contains("coins 5000,", shows[1]);
		int counting = int.Parse(Regex.Match(shows[1], @"_TextQuantityGift: X ([\d,]+)").Groups[1].Value.Replace(",", ""));
		Assert.InRange(counting, 2501, 4999);
		Assert.Contains("_TextQuantityGift: X 5,000", shows[2]);
		Assert.Contains("_BtnAcceptGift", shows[2]);
		Assert.Contains("screen GuiStore", shows[3]);
		Assert.Contains("text_coins: 5,000", shows[3]);
		Assert.DoesNotContain("GuiDailyGift", shows[3]);

		NextDay(save);
		string output = GameStart.Run(save, null, "wait 3", "show");

		Assert.Contains("coins 5000,", output);
		Assert.Contains("_TextDaySubTittle: daygift_text 02", output);
		Assert.Contains("_TextQuantityGift: X 5", output);
		Assert.Contains("text_ruby: 5", output);
		Assert.DoesNotContain("Exception", output);
	}

	// Day 3's surprise: closing the gift shows the chest, tapping opens it and shows the prize (50000
	// coins, 10 keys or 10 boards, at random), which the store holds. With the ad, a second prize
	// comes in a second chest (1/2, 2/2).
	[Fact]
	public void Surprise_day_opens_the_chest_and_the_ad_adds_a_second()
	{
		string[] shows = GameStart.Shows(GameStart.Run(SaveOnDay(3), null, "wait 3", "tap _BtnClose", "show",
			"tap _BtnAccept", "wait 1.5", "show", "tap _BtnAccept", "tap btn_store", "show"));

		Assert.Contains("_TextDay: 3", shows[0]);
		Assert.Contains("buttons: _BtnAccept", shows[0]);
		Assert.DoesNotContain("text_quantity", shows[0]);
		string prize = Regex.Match(shows[1], @"text_quantity: (50,000|10)\n").Groups[1].Value;
		Assert.NotEmpty(prize);
		Assert.Contains("screen GuiStore", shows[2]);
		Assert.Matches(prize == "10" ? "text_cant_rubies: 10|text_cant_boards: 10" : "text_coins: 50,000", shows[2]);

		shows = GameStart.Shows(GameStart.Run(SaveOnDay(3), null, "wait 3", "tap _BtnDoubleGift", "show",
			"tap _BtnAccept", "wait 1.5", "tap _BtnAccept", "show", "tap _BtnAccept", "wait 1.5", "show", "tap _BtnAccept", "show"));

		Assert.Contains("_TextTitle:  1/2", shows[0]);
		Assert.Contains("_TextTitle:  2/2", shows[1]);
		Assert.DoesNotContain("text_quantity", shows[1]);
		Assert.Matches(@"text_quantity: (50,000|10)\n", shows[2]);
		Assert.DoesNotContain("GuiDailyGift", shows[3]);

		// Accept again before the first prize shows: the second chest stays closed until it is opened.
		shows = GameStart.Shows(GameStart.Run(SaveOnDay(3), null, "wait 3", "tap _BtnDoubleGift", "tap _BtnAccept", "tap _BtnAccept",
			"wait 1.5", "show", "tap _BtnAccept", "wait 1.5", "show"));

		Assert.Contains("_TextTitle:  2/2", shows[0]);
		Assert.DoesNotContain("text_quantity", shows[0]);
		Assert.Matches(@"text_quantity: (50,000|10)\n", shows[1]);
	}

	// A rewarded ad that fails doubles nothing: the coins stay at 2500 and the gift still closes. On
	// the surprise day it adds no second chest: the day's one chest opens and closes.
	[Fact]
	public void Failed_ad_does_not_double_the_gift()
	{
		try
		{
			string save = SaveOnDay(1);
			string[] shows = GameStart.Shows(GameStart.Run(save, null, () => BxAds.FailRewardedAd = true, "wait 3", "tap _BtnDoubleGift", "wait 3", "show", "tap _BtnClose", "show"));

			Assert.Contains("coins 2500,", shows[0]);
			Assert.Contains("_TextQuantityGift: X 2,500", shows[0]);
			Assert.DoesNotContain("GuiDailyGift", shows[1]);
			Assert.Contains("\"currency_coin_Stock\":\"2500\"", GameStart.SavedPrefs(save));

			shows = GameStart.Shows(GameStart.Run(SaveOnDay(3), null, () => BxAds.FailRewardedAd = true, "wait 3", "tap _BtnDoubleGift", "wait 1", "show",
				"tap _BtnAccept", "wait 1.5", "show", "tap _BtnAccept", "show"));

			Assert.Contains("buttons: _BtnAccept", shows[0]);
			Assert.DoesNotContain("_TextTitle", shows[0]);
			Assert.Matches(@"text_quantity: (50,000|10)\n", shows[1]);
			Assert.DoesNotContain("GuiDailyGift", shows[2]);
		}
		finally
		{
			BxAds.FailRewardedAd = false;
		}
	}

	// Day 4 gives a board not owned yet and day 5 a character (or a skin), each saved in the store.
	[Fact]
	public void Board_and_character_days_give_them_in_the_store()
	{
		string save = SaveOnDay(4);
		string output = GameStart.Run(save, null, "wait 3", "show", "tap _BtnAcceptGift");

		Assert.Contains("_TextQuantityGift: new_board_daily", output);
		Assert.Equal(2, Owned(save, @"board\d+"));

		NextDay(save);
		output = GameStart.Run(save, null, "wait 3", "show", "tap _BtnAcceptGift");

		Assert.Contains("_TextDaySubTittle: daygift_text 05", output);
		Assert.Equal(2, Owned(save, @"character\w+"));
		Assert.DoesNotContain("Exception", output);
	}

	// No gift before a first best score (the day is not used up), and only one a calendar day. A first
	// run's game over left through more coins keeps the day's gift for the menu after the store.
	[Fact]
	public void Gift_needs_a_best_score_and_comes_once_a_day()
	{
		string save = SaveOnDay(1);
		File.WriteAllText(Path.Combine(save, "playerprefs.json"), GameStart.SavedPrefs(save).Replace("\"BestScore\":100", "\"BestScore\":0"));
		Assert.DoesNotContain("GuiDailyGift", GameStart.Run(save, null, "wait 3", "show"));

		string[] shows = GameStart.Shows(GameStart.Run(GameStart.NewSave("\"TutorialFinishedAndroid\":1"), null, "wait 3", "tap btn_play",
			"wait 4.9", "swipe right", "wait 5", "tap btn_close", "wait 2.5", "tap btn_continueRecord", "wait 1.5", "tap btn_morecoins",
			"wait 1", "show", "key escape", "wait 1", "show"));
		Assert.Contains("screen GuiStore", shows[0]);
		Assert.Contains("screen GuiDailyGift", shows[1]);

		save = SaveOnDay(1);
		Assert.Contains("screen GuiDailyGift", GameStart.Run(save, null, "wait 3", "show"));
		Assert.DoesNotContain("GuiDailyGift", GameStart.Run(save, null, "wait 3", "show"));
	}

	/// <summary>A save with a best score whose next start gives the daily gift of that day.</summary>
	private static string SaveOnDay(int day)
	{
		return GameStart.NewSave("\"BestScore\":100,\"BxAds.DailyRewardDay\":" + (day - 1), "\"BxAds.DailyRewardDate\":\"2000-01-01\"");
	}

	/// <summary>Moves the saved day of the last gift into the past, as a start on the next day finds it.</summary>
	private static void NextDay(string save)
	{
		string file = Path.Combine(save, "playerprefs.json");
		File.WriteAllText(file, Regex.Replace(File.ReadAllText(file), "\"BxAds.DailyRewardDate\":\"[^\"]*\"", "\"BxAds.DailyRewardDate\":\"2000-01-01\""));
	}

	private static int Owned(string save, string product)
	{
		return Regex.Matches(GameStart.SavedPrefs(save), "\"product_" + product + "_Quantity\":\"1\"").Count;
	}

}
