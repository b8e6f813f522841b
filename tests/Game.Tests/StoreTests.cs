using System;
using System.Linq;
using Xunit;

/// <summary>
/// Jobs 10-13 and 22 (store, characters, boards, quick purchase, offers) as a player plays them, and
/// the store rules under them: not enough coins, real-money purchases, the upgrade cap.
/// </summary>
public class StoreTests
{
	// The main menu's free coins button, n times (300 coins each), after the start.
	private static string[] FreeCoins(int n, params string[] then)
	{
		return new[] { "wait 3" }.Concat(Enumerable.Repeat(new[] { "tap btn_freecoins", "wait 1", "tap btn_closefreecoins" }, n).SelectMany(x => x)).Concat(then).ToArray();
	}

	// After the start, 50,000 coins from the store's first pack (run with the test's PayNextPurchase).
	private static string[] CoinsPack(params string[] then)
	{
		return new[] { "wait 3", "tap btn_store", "tap btn_tabStore", "tap btn_buypack1", "tap btnPurchaseClose" }.Concat(then).ToArray();
	}

	// What each `show` printed, in order; no exception on the way.
	private static string[] Shows(string output)
	{
		Assert.DoesNotContain("Exception", output);
		return GameStart.Shows(output);
	}

	// Job 10: upgrades, a board item and a key bought with coins; kept after a restart, and the next
	// run's magnet lasts 5 s longer.
	[Fact]
	public void Store_sells_upgrades_boards_and_keys_for_coins()
	{
		string save = GameStart.NewFolder();
		string[] shows = Shows(GameStart.Run(save, null, FreeCoins(6,
			"tap btn_store", "tap btn_buyupgradeMagnet", "tap btn_buyBoards", "tap btn_buyRubies", "show", "tap btn_home", "show")));

		Assert.Contains("text_price_magnet: 2,000", shows[0]);
		Assert.Contains("text_cant_boards: 1", shows[0]);
		Assert.Contains("text_cant_rubies: 1", shows[0]);
		Assert.Contains("text_coins: 0", shows[0]);
		Assert.Contains("screen GuiMainMenu", shows[1]);

		shows = Shows(GameStart.Run(save, null, "wait 3", "show", "tap btn_store", "show", "key escape", "tap btn_play"));

		Assert.Contains("text_boards: 1", shows[0]);
		Assert.Contains("text_ruby: 1", shows[0]);
		Assert.Contains("text_price_magnet: 2,000", shows[1]);
		Assert.Equal(15f, Game.Instance.UpgradedMaxMagnetTimer);
	}

	// Without the coins or the payment nothing changes: the store offers free coins, the quick
	// popup the no-coins popup, and billing answers the real-money items unpaid.
	[Fact]
	public void Purchases_not_paid_for_change_nothing()
	{
		string[] shows = Shows(GameStart.Run(GameStart.NewFolder(), null, "wait 3", "tap btn_store", "tap btn_buyRubies", "show",
			"tap btn_close", "tap btn_tabStore", "tap btn_buypack1", "tap btn_buyremoveads", "tap btn_buyunlockall", "show",
			"key escape", "tap btn_moreBoards", "tap btn_buy", "show"));

		Assert.Contains("screen GuiGetFreeCoins", shows[0]);
		Assert.Contains("text_cant_rubies: 0", shows[0]);
		Assert.Contains("[billing] unlockall not paid", shows[0]);
		Assert.Contains("text_coins: 0", shows[1]);
		Assert.Matches("buttons:.* btn_buyunlockall btn_buyremoveads ", shows[1]);
		Assert.Contains("screen GuiNoCoins", shows[2]);
		Assert.Contains("text_boards: 0", shows[2]);
	}

	// A paid pack is credited by the store's handler (coins, and no more ads); a power-up then
	// rises one level a price up to 5, and a sixth tap neither charges nor opens a popup.
	[Fact]
	public void Paid_pack_is_credited_and_upgrades_stop_at_level_5()
	{
		string[] upgrades = Enumerable.Repeat("tap btn_buyupgradeMagnet", 5).ToArray();
		string[] shows = Shows(GameStart.Run(GameStart.NewFolder(), null, OnePF.OpenIAB.PayNextPurchase,
			CoinsPack(new[] { "show", "tap btn_tabUpgrades" }.Concat(upgrades).Concat(new[] { "show", "tap btn_buyupgradeMagnet", "show" }).ToArray())));

		Assert.Contains("text_coins: 50,000", shows[0]);
		Assert.DoesNotContain("btn_buyremoveads", shows[0]);
		Assert.Contains("text_coins: 19,000", shows[1]);
		Assert.DoesNotContain("text_price_magnet", shows[1]);
		Assert.Contains("text_coins: 19,000", shows[2]);
		Assert.Single(shows[2].Split("\nscreen ").Skip(1));
	}

	// Job 11: a character previewed by tapping, bought (the unlocked screen), a skin bought for it,
	// each drag previews the next one; the choice is saved and the next start's player wears it.
	[Fact]
	public void Characters_are_bought_and_selected()
	{
		string save = GameStart.NewFolder();
		string[] shows = Shows(GameStart.Run(save, null, OnePF.OpenIAB.PayNextPurchase, CoinsPack(
			"tap btn_character", "wait 1", "tap btn_character2", "wait 1", "show", "tap btn_buy", "show", "tap btn_play",
			"tap btn_nextSkin", "tap btn_buy", "tap btn_play", "show", "swipe left", "wait 1", "show", "swipe left", "wait 1", "show")));

		Assert.Contains("character: character2 skin0", shows[0]);
		Assert.Contains("text_price: 5,000", shows[0]);
		Assert.Contains("screen GuiUnlockCharacter", shows[1]);
		Assert.Contains("coins 45000", shows[1]);
		Assert.Contains("player character2 skin1", shows[2]);
		Assert.Contains("text_select: selected_text", shows[2]);
		Assert.Contains("coins 42000", shows[2]);
		Assert.Contains("character: character3 skin0", shows[3]);
		Assert.Contains("character: character4 skin0", shows[4]);

		Assert.Contains("player character2 skin1", GameStart.Run(save, null, "wait 3", "show"));
	}

	// Job 12: boards previewed by tapping and dragging, one bought (and selected), kept after a restart.
	[Fact]
	public void Boards_are_bought_and_selected()
	{
		string save = GameStart.NewFolder();
		string[] shows = Shows(GameStart.Run(save, null, OnePF.OpenIAB.PayNextPurchase, CoinsPack(
			"tap btn_boards", "wait 1", "tap btn_board1", "wait 3", "show", "tap btn_buyBoard", "show", "swipe left", "wait 1", "show")));

		Assert.Contains("board: board1", shows[0]);
		Assert.Contains("text_price: 1,500", shows[0]);
		Assert.Contains("text_selected: selected_text", shows[1]);
		Assert.Contains("text_coins: 48,500", shows[1]);
		Assert.Contains("board: board2", shows[2]);
		Assert.Contains("text_price: 2,000", shows[2]);

		string output = GameStart.Run(save, null, "wait 3", "tap btn_store", "tap btn_boards", "wait 1", "show");
		Assert.Contains("board: board1", output);
		Assert.Contains("text_selected: selected_text", output);
	}

	// Job 13: the main menu's quick popups buy a board item and a key for coins.
	[Fact]
	public void Quick_popups_buy_a_board_item_and_a_key()
	{
		string[] shows = Shows(GameStart.Run(GameStart.NewFolder(), null, FreeCoins(3,
			"tap btn_moreBoards", "tap btn_buy", "show", "tap btn_close", "tap btn_moreRuby", "tap btn_buy", "tap btn_close", "show")));

		Assert.Contains("screen GuiPurchaseBoards", shows[0]);
		Assert.Contains("text_boardsQuantity: 1", shows[0]);
		Assert.Contains("coins 600", shows[0]);
		Assert.Contains("text_boards: 1", shows[1]);
		Assert.Contains("text_ruby: 1", shows[1]);
		Assert.Contains("coins 100", shows[1]);
	}

	// Job 22: the main menu's promotion icons and the promoted character and board open their
	// screens at a discount until seen; once seen (remembered after a restart) the icons are off and
	// the screens open on the player's own, the discount stays.
	[Fact]
	public void Promotions_show_icons_and_discounts_until_seen()
	{
		string save = GameStart.NewFolder();
		string[] shows = Shows(GameStart.Run(save, null, "wait 3", "show", "tap btn_character", "wait 1", "show", "key escape",
			"tap btn_store", "tap btn_boards", "wait 1", "show"));

		Assert.Contains("promotion icons: btn_character, btn_store", shows[0]);
		Assert.Contains("character: character3 skin0", shows[1]);
		Assert.Contains("text_price: 8,000", shows[1]);
		Assert.Contains("text_priceOffer: 6,000", shows[1]);
		Assert.Contains("board: board3", shows[2]);
		Assert.Contains("text_priceOffer: 2,000", shows[2]);

		shows = Shows(GameStart.Run(save, null, "wait 3", "show", "tap btn_character", "wait 1", "show", "tap btn_character3", "wait 1", "show"));
		Assert.Contains("promotion icons: none", shows[0]);
		Assert.Contains("character: character1 skin0", shows[1]);
		Assert.Contains("text_priceOffer: 6,000", shows[2]);
	}
}
