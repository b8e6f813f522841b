using Xunit;

public class ProgressTests
{
	// Job 20: what one start earns and buys (free coins, a board item bought with them) is saved in
	// the save folder, and the next start with the same folder shows it.
	[Fact]
	public void Progress_is_kept_between_starts()
	{
		string save = GameStart.NewFolder();
		GameStart.Run(save, null, "wait 3",
			"tap btn_freecoins", "wait 1", "tap btn_closefreecoins",
			"tap btn_freecoins", "wait 1", "tap btn_closefreecoins",
			"tap btn_moreBoards", "tap btn_buy", "tap btn_close");

		string output = GameStart.Run(save, null, "wait 3", "show");

		Assert.Contains("screen GuiMainMenu", output);
		Assert.Contains(", coins 300", output);
		Assert.Contains("text_boards: 1", output);
	}
}
