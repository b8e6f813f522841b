using Xunit;

public class StartTests
{
	// Job 1: the loading ad closes, Game opens the main menu with the best score, boards and keys.
	[Fact]
	public void Start_boots_to_the_main_menu()
	{
		string output = GameStart.Run(GameStart.NewFolder(), null, "wait 3", "show");

		Assert.Contains("screen GuiMainMenu", output);
		Assert.Contains("text_bestScore: 0", output);
		Assert.Contains("text_boards: 0", output);
		Assert.Contains("text_ruby: 0", output);
		Assert.Matches("buttons:.* btn_store .*btn_play ", output);
	}
}
