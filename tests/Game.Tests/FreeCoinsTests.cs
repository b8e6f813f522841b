using Xunit;

public class FreeCoinsTests
{
	// Job 15: the menu's btn_freecoins gives 300 coins, the store's btn_freecoinsVideo 1500 through the
	// rewarded ad; closing GuiFreeCoins updates the store's coins beneath; the coins are saved.
	[Fact]
	public void Free_coins_by_the_button_and_the_video()
	{
		string save = GameStart.NewFolder();
		string[] shows = GameStart.Shows(GameStart.Run(save, null, "wait 3",
			"tap btn_freecoins", "show", "tap btn_closefreecoins",
			"tap btn_store", "tap btn_freecoinsVideo", "show", "tap btn_closefreecoins", "show"));

		Assert.Contains("coins 300,", shows[0]);
		Assert.Contains("screen GuiFreeCoins\n  _freeCoinsQuantity: 300\n", shows[0]);
		Assert.Contains("coins 1800,", shows[1]);
		Assert.Contains("text_coins: 300\n", shows[1]);
		Assert.Contains("_freeCoinsQuantity: 1,500", shows[1]);
		Assert.DoesNotContain("GuiFreeCoins", shows[2]);
		Assert.Contains("text_coins: 1,800", shows[2]);
		Assert.DoesNotContain("Exception", shows[2]);

		Assert.Contains("coins 1800,", GameStart.Run(save, null, "wait 3", "show"));
	}

	// An upgrade that the coins don't pay for offers GuiGetFreeCoins, whose video gives 1500 coins.
	[Fact]
	public void Purchase_lacking_coins_offers_the_video()
	{
		string[] shows = GameStart.Shows(GameStart.Run(GameStart.NewFolder(), null, "wait 3",
			"tap btn_store", "tap btn_tabUpgrades", "tap btn_buyupgradeMagnet", "show",
			"tap btn_getfreecoins", "tap btn_closefreecoins", "show"));

		Assert.Contains("screen GuiGetFreeCoins", shows[0]);
		Assert.Contains("buttons: btn_close btn_getfreecoins", shows[0]);
		Assert.DoesNotContain("GuiGetFreeCoins", shows[1]);
		Assert.Contains("text_coins: 1,500", shows[1]);
	}

	// A free-coins offer or video that fails gives nothing and opens no GuiFreeCoins.
	[Fact]
	public void Failed_offer_or_video_gives_nothing()
	{
		try
		{
			string output = GameStart.Run(GameStart.NewFolder(), null, () => BxAds.FailRewardedAd = true, "wait 3",
				"tap btn_freecoins", "tap btn_store", "tap btn_freecoinsVideo", "wait 1", "show");

			Assert.Contains("coins 0,", output);
			Assert.Contains("text_coins: 0", output);
			Assert.DoesNotContain("GuiFreeCoins", output);
		}
		finally
		{
			BxAds.FailRewardedAd = false;
		}
	}
}
