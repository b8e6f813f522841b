using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// Jobs 2, 3, 4 and 7: a run from the play button, steering, pick-ups, and the tutorial on the first
// run. The first street of a normal run carries coins and power-ups at fixed spots (src/Data/Run.json):
// centre coins at z 6-14, magnet 20, left-lane coins 26-34, jetpack (left) and shoes 40, score
// multiplier 48, surprise box 56, pogo 66; the next street's first obstacle is at z 160.
public class RunTests
{
	// A save folder of a player who finished the tutorial, with extra saved values (PlayerPrefs strings).
	private static string Save(string strings = "")
	{
		return GameStart.NewSave("\"TutorialFinishedAndroid\":1", strings);
	}

	// The values of one number printed by each `show`, in order.
	private static float[] Values(string output, string pattern)
	{
		return Regex.Matches(output, pattern).Select(m => float.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture)).ToArray();
	}

	// Job 2: play → the cage and camera intro (no screen) → HUD; the runner runs, the score grows with
	// the distance and the speed factor with it, and the spawner lays the next street with its obstacle.
	[Fact]
	public void Play_runs_the_intro_then_the_runner_runs()
	{
		string output = GameStart.Run(Save(), null, "wait 3", "tap btn_play", "wait 1", "show", "wait 3", "show", "wait 3", "show");

		string[] shows = output.Split("state ").Skip(1).ToArray();
		Assert.Contains("InitGame", shows[0]);
		Assert.DoesNotContain("screen", shows[0]);
		Assert.Contains("screen GuiHud", shows[1]);
		Assert.Contains("btn_pause", shows[1]);
		float[] z = Values(output, @", z ([\d.]+)"), score = Values(output, @"score (\d+), run"), speed = Values(output, @"speed factor ([\d.]+)");
		Assert.True(z[2] > z[1] + 40 && z[1] > 10);
		Assert.True(score[2] > score[1] + 40 && score[1] > 10);
		Assert.True(speed[2] > speed[1] && speed[1] > speed[0]);
		Assert.Matches(@"streets: cityFirst 0, \w+ 100; obstacles [\w, ]*box 160", shows[2]);
		Assert.DoesNotContain("Exception", output);
	}

	// Job 3: a board bought in the menu; in the run, right moves one lane, up jumps, down rolls, and a
	// double tap spends the board and starts its timer, shown as the HUD's board badge.
	[Fact]
	public void Swipes_steer_and_a_double_tap_rides_a_board()
	{
		string output = GameStart.Run(Save(), null, "wait 3",
			"tap btn_freecoins", "wait 1", "tap btn_closefreecoins", "tap btn_moreBoards", "tap btn_buy", "tap btn_close",
			"tap btn_play", "wait 3", "show", "swipe right", "wait 0.4", "show", "swipe up", "show", "wait 1", "swipe down", "show",
			"doubletap", "show");

		string[] shows = output.Split("state play").Skip(1).ToArray();
		Assert.Contains("lane center", shows[0]);
		Assert.Matches(@"runner x 0\.00, .*boards 1", shows[0]);
		Assert.Contains("lane right", shows[1]);
		Assert.Matches(@"runner x (2\.9|3\.1)", shows[1]);
		Assert.Matches(@"height [1-9]\.\d\d, Jumping", shows[2]);
		Assert.Contains("Crouching", shows[3]);
		Assert.Matches(@"boards 0\r?\npower-ups: board 29\.\d s", shows[4]);
		Assert.Contains("badges: board green", shows[4]);
		Assert.DoesNotContain("Exception", output);
	}

	// Job 4: down the centre lane the coins are counted (sparkle, coin sound, coins mission); the
	// magnet pulls in the left lane's coins; shoes, score multiplier and magnet run their timers with
	// HUD badges; the surprise box draws its prize; the pogo throws the runner high. A second run in
	// the left lane takes the jetpack up to its flying height.
	[Fact]
	public void Coins_and_power_ups_are_picked_up()
	{
		string output = GameStart.Run(Save(), null, "wait 3", "tap btn_play", "wait 4", "show", "wait 2", "show", "wait 1", "show");

		string[] shows = output.Split("state play").Skip(1).ToArray();
		Assert.Contains("run coins 10,", shows[0]);
		Assert.Contains("sparkle 10, last sound _coin; missions coins 10/50", shows[0]);
		Assert.Contains("power-ups: magnet 9.3 s", shows[0]);
		Assert.Contains("badges: magnet green", shows[0]);
		Assert.Matches(@"power-ups: magnet \d\.\d s, shoes \d\.\d s, score x2 \d\.\d s, surprise box \w+", shows[1]);
		Assert.Contains("badges: magnet green, shoes green, multiplier green", shows[1]);
		Assert.True(Values(shows[1], @"score (\d+), run")[0] > Values(shows[1], @", z ([\d.]+)")[0] + 10);
		Assert.Matches(@"height [6-9]\.\d\d, PogoJumping", shows[2]);
		Assert.Contains("badges: magnet orange", shows[2]);

		output = GameStart.Run(Save(), null, "wait 3", "tap btn_play", "wait 2.5", "swipe left", "wait 5", "show");

		Assert.Contains("lane left", output);
		Assert.Matches(@"runner x -3\.1\d, z [\d.]+, height 1[12]\.\d\d, JetPackJumping", output);
		Assert.Contains("power-ups: jetpack", output);
		Assert.DoesNotContain("Exception", output);
	}

	// Job 7: on a fresh save the first run is the tutorial street; its triggers prompt jump, roll,
	// left, right and double tap in turn, the double tap gives a board that smashes the next block,
	// the finish saves the flag and brings the pause button back; the next start runs normally.
	[Fact]
	public void The_first_run_is_the_tutorial()
	{
		string save = GameStart.NewFolder();
		string output = GameStart.Run(save, null, "wait 3", "tap btn_play",
			"wait 3.5", "show", "swipe up", "wait 2", "show", "swipe down", "wait 1.5", "show", "swipe left",
			"wait 2", "show", "swipe right", "wait 1.6", "show", "doubletap", "show", "wait 1.9", "show", "wait 1", "show");

		string[] shows = output.Split("state ").Skip(1).ToArray();
		string[] prompts = { "_TextMid: tutorialup_text", "_TextMid: tutorialdown_text", "_TextMid: tutorialleft_text",
			"_TextMid: tutorialright_text", "_textUp: tutorialtap1_text", "badges: board green", "_TextMid: tutorialfinish_text" };
		for (int i = 0; i < prompts.Length; i++)
		{
			Assert.StartsWith("tutorial,", shows[i]);
			Assert.Contains("screen GuiTutorial", shows[i]);
			Assert.Contains(prompts[i], shows[i]);
			Assert.DoesNotContain("btn_pause", shows[i]);
		}
		Assert.StartsWith("play,", shows[7]);
		Assert.DoesNotContain("GuiTutorial", shows[7]);
		Assert.Contains("btn_pause", shows[7]);
		Assert.Contains("\"TutorialFinishedAndroid\":1", GameStart.SavedPrefs(save));
		Assert.DoesNotContain("Exception", output);

		output = GameStart.Run(save, null, "wait 3", "tap btn_play", "wait 3", "show");
		Assert.Contains("state play", output);
		Assert.DoesNotContain("GuiTutorial", output);
		Assert.Contains("streets: cityFirst 0", output);
	}

	// No lane past the edge: a second swipe left from the left lane stays there. A double tap with no
	// board in the store starts nothing.
	[Fact]
	public void Steering_stops_at_the_edge_and_a_double_tap_needs_a_board()
	{
		string output = GameStart.Run(Save(), null, "wait 3", "tap btn_play", "wait 3",
			"swipe left", "wait 0.4", "swipe left", "wait 0.4", "doubletap", "show");

		Assert.Contains("lane left", output);
		Assert.Matches(@"runner x -3\.1[67], z [\d.]+, height 0\.00, Running, speed factor [\d.]+, boards 0\r?\npower-ups: none", output);
		Assert.Contains("badges: none", output);
	}

	// In the tutorial a front hit pushes the runner back instead of ending the run, the camera and the
	// guard with it (the camera 10 behind, the guard nearer than its 8 at most), and a double tap before
	// the double-tap step gives no board.
	[Fact]
	public void In_the_tutorial_a_front_hit_pushes_back_and_an_early_double_tap_gives_no_board()
	{
		string output = GameStart.Run(GameStart.NewFolder(), null, "wait 3", "tap btn_play", "wait 3.5",
			"doubletap", "show", "wait 1", "show");

		string[] shows = output.Split("state ").Skip(1).ToArray();
		Assert.Contains("power-ups: none", shows[0]);
		Assert.Contains("_TextMid: tutorialup_text", shows[0]);
		Assert.StartsWith("tutorial,", shows[1]);
		Assert.Contains("screen GuiTutorial", shows[1]);
		float[] z = Values(output, @", z ([\d.]+)");
		Assert.True(z[0] > 20 && z[1] < 15);
		Assert.InRange(z[1] - UnityEngine.GameObject.Find("Main Camera").transform.position.z, 9.5f, 10.5f);
		Assert.InRange(z[1] - UnityEngine.Object.FindObjectOfType<GuardController>().transform.position.z, 0f, 7f);
	}

	// Job 3: a hole across the bridge's middle (seed 0: beaches, whose moving buses the runner passes in
	// the centre lane, a tunnel, the bridge) and fractured ground in the forest (seed 2: past two city
	// streets), both at z 70-76 of their street. Without a board the runner drops in: the guard catches
	// it in the hole, but stays back from the fractured ground, where the lose timer brings the continue
	// screen. Continued with a key, a board bounces the runner over either and is spent.
	[Fact]
	public void A_board_bounces_over_a_hole_or_fractured_ground_without_one_the_runner_drops_in()
	{
		string keyAndBoard = "\"product_keys_Quantity\":\"1\",\"product_boards_Quantity\":\"1\"";
		string output = GameStart.Run(0, Save(keyAndBoard), null, null, "wait 3", "tap btn_play",
			"wait 5.5", "swipe right", "wait 1.8", "swipe left", "wait 2.9", "swipe left", "wait 2.2", "swipe right",
			"wait 3.4", "swipe left", "wait 2.1", "swipe right", "wait 3.4", "swipe left", "wait 2.1", "swipe right",
			"wait 3.3", "swipe left", "wait 8", "swipe right", "wait 3", "swipe left", "wait 2", "swipe right",
			"wait 3.2", "swipe left", "wait 12.6", "show", "wait 1", "show",
			"tap btn_ruby", "wait 3.5", "doubletap", "wait 3", "show", "wait 1", "show");
		string[] shows = GameStart.Shows(output);

		Assert.Matches(@"^play, (.*\n)*runner x -3\.17, z 97[0-6]\.\d, height -[\d.]+, Falling, .*boards 1\n(.*\n)*streets: .*bridgeMiddle 900.* hole 973", shows[0]);
		Assert.Contains("screen GuiContinue", shows[1]);
		Assert.Matches(@"z 97[3-9]\.\d, height [1-3]\.\d\d, \w+, speed factor [\d.]+, boards 0\npower-ups: (?!board)", shows[2]);
		Assert.Matches(@"^play, (.*\n)*runner x 0\.00, z 99\d\.\d, height 0\.0\d, Running", shows[3]);
		Assert.DoesNotContain("_loseTimer", output);

		output = GameStart.Run(2, Save(keyAndBoard), null, null, "wait 3", "tap btn_play",
			"wait 5.5", "swipe right", "wait 1.8", "swipe left", "wait 2.9", "swipe left", "wait 14.2", "swipe right",
			"wait 3", "swipe left", "wait 7.5", "show", "wait 1", "show", "wait 5",
			"tap btn_ruby", "wait 3.5", "doubletap", "wait 3.1", "show", "wait 1", "show");
		shows = GameStart.Shows(output);

		Assert.Matches(@"^play, (.*\n)*runner x -3\.17, z 57[0-6]\.\d, height -[\d.]+, Falling, .*boards 1\n(.*\n)*streets: .*forestFractured 500.* fractured 573", shows[0]);
		Assert.Matches(@"^lose, (.*\n)*runner x -3\.17, z 57\d\.\d, height -[\d.]+, Lose", shows[1]);
		Assert.Contains("_loseTimer", output);
		Assert.Matches(@"z 57[3-9]\.\d, height 0\.[1-9]\d, \w+, speed factor [\d.]+, boards 0\npower-ups: (?!board)", shows[2]);
		Assert.Matches(@"^play, (.*\n)*runner x 0\.00, z 59\d\.\d, height 0\.0\d, Running", shows[3]);
		Assert.DoesNotContain("Exception", output);
	}
}
