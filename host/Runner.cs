using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// Plays the engine's part for one start of the game: builds the scene, then turns typed commands
/// into frames, touches and keys, and prints what each shows. Used by the program and, in-process,
/// by the tests (each with its own writer).
/// </summary>
public class Runner
{
	public const float FrameTime = 1f / 60f;

	private readonly TextWriter _out;

	public Runner(TextWriter output)
	{
		_out = output;
	}

	/// <summary>True once `quit` ran or the game asked to quit (Application.Quit).</summary>
	public bool Ended { get; private set; }

	/// <summary>A fresh start: the engine reset, the save and cloud folders, the scene built.</summary>
	public void Start(string saveFolder, string cloudFolder, int seed)
	{
		EngineHost.Reset(seed);
		EngineHost.Output = line => _out.WriteLine(line);
		EngineHost.SaveFolder = saveFolder;
		AlbeTix.Parse.Parser.CloudFolder = cloudFolder;
		Scene.Build();
		Ended = false;
	}

	/// <summary>Runs commands from the reader until `quit`, the game's own quit or the end of input (which quits too).</summary>
	public void Run(TextReader input)
	{
		string line;
		while (!Ended && (line = input.ReadLine()) != null)
		{
			Execute(line);
		}
		if (!Ended) Quit();
	}

	/// <summary>Runs one command line and prints its result.</summary>
	public void Execute(string line)
	{
		string[] words = line.Trim().Split((char[])null, 2, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#") || Ended) return;
		string arg = words.Length > 1 ? words[1].Trim() : string.Empty;
		try
		{
			switch (words[0])
			{
				case "wait":
					float seconds;
					if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) goto default;
					Wait(seconds);
					Print("waited " + arg + " s");
					break;
				case "tap": Tap(arg); break;
				case "swipe": Swipe(arg); break;
				case "doubletap": DoubleTap(); break;
				case "key":
					if (arg != "escape") goto default;
					EngineHost.PressKey(KeyCode.Escape);
					Step();
					Wait(0.1f);
					Print("pressed escape");
					break;
				case "background":
				case "foreground":
					// the app leaves (OnApplicationPause(true)) or comes back (false)
					EngineHost.ApplicationPause(words[0] == "background");
					Print(words[0] == "background" ? "went to the background" : "came back to the foreground");
					break;
				case "show": _out.Write(Show()); break;
				case "quit": Quit(); break;
				default: Print("error: unknown command: " + line.Trim()); break;
			}
		}
		catch (Exception e)
		{
			Print("error: " + e.GetType().Name + ": " + e.Message);
			Print(e.StackTrace);
		}
		if (!Ended && EngineHost.QuitRequested)
		{
			Print("the game quit");
			Quit();
		}
	}

	public void Wait(float seconds)
	{
		int frames = Mathf.RoundToInt(seconds / FrameTime);
		for (int i = 0; i < frames && !EngineHost.QuitRequested; i++)
		{
			Step();
		}
	}

	private void Step()
	{
		EngineHost.Step(FrameTime);
	}

	private void Tap(string name)
	{
		GameObject target = FindActive(name);
		if (target == null)
		{
			Print("error: no active object " + name);
			return;
		}
		Vector2 point = ScreenCentre();
		EngineHost.TouchTarget = target;
		Touch(point, Vector2.zero, TouchPhase.Began, 1);
		Touch(point, Vector2.zero, TouchPhase.Ended, 1);
		EngineHost.TouchTarget = null;
		Wait(0.1f);
		Print("tapped " + name);
	}

	private void Swipe(string direction)
	{
		Vector2 d;
		switch (direction)
		{
			case "left": d = new Vector2(-200, 0); break;
			case "right": d = new Vector2(200, 0); break;
			case "up": d = new Vector2(0, 200); break;
			case "down": d = new Vector2(0, -200); break;
			default: Print("error: swipe left, right, up or down"); return;
		}
		Vector2 start = ScreenCentre();
		Vector2 step = new Vector2(d.x / 4, d.y / 4);
		Touch(start, Vector2.zero, TouchPhase.Began, 1);
		for (int i = 1; i <= 4; i++)
		{
			Touch(new Vector2(start.x + step.x * i, start.y + step.y * i), step, i < 4 ? TouchPhase.Moved : TouchPhase.Ended, 1);
		}
		Wait(0.1f);
		Print("swiped " + direction);
	}

	private void DoubleTap()
	{
		Vector2 point = ScreenCentre();
		for (int tapCount = 1; tapCount <= 2; tapCount++)
		{
			Touch(point, Vector2.zero, TouchPhase.Began, tapCount);
			Touch(point, Vector2.zero, TouchPhase.Ended, tapCount);
		}
		Wait(0.1f);
		Print("double-tapped");
	}

	/// <summary>One frame with one touch in the given phase.</summary>
	private void Touch(Vector2 position, Vector2 delta, TouchPhase phase, int tapCount)
	{
		Touch t = new Touch();
		t.fingerId = 0;
		t.position = position;
		t.deltaPosition = delta;
		t.phase = phase;
		t.tapCount = tapCount;
		EngineHost.SetTouches(t);
		Step();
	}

	private static Vector2 ScreenCentre()
	{
		return new Vector2(Screen.width / 2f, Screen.height / 2f);
	}

	private void Quit()
	{
		PlayerPrefs.Save();
		Ended = true;
		Print("saved and ended");
	}

	private void Print(string text)
	{
		_out.WriteLine(text);
	}

	// ---------------------------------------------------------------- what is on screen

	/// <summary>Active scene objects tagged "Gui", bottom to top (creation order).</summary>
	public static List<GameObject> OpenScreens()
	{
		List<GameObject> screens = new List<GameObject>();
		foreach (GameObject root in EngineHost.SceneRoots())
		{
			foreach (GameObject go in Tree(root))
			{
				if (go.tag == "Gui") screens.Add(go);
			}
		}
		return screens;
	}

	/// <summary>The active object of that name, from the topmost open screen down, else anywhere in the scene.</summary>
	public static GameObject FindActive(string name)
	{
		List<GameObject> screens = OpenScreens();
		for (int i = screens.Count - 1; i >= 0; i--)
		{
			GameObject found = Tree(screens[i]).FirstOrDefault(go => go.name == name);
			if (found != null) return found;
		}
		return EngineHost.SceneRoots().SelectMany(Tree).FirstOrDefault(go => go.name == name);
	}

	/// <summary>The game state, score and coins (and a time scale other than 1), then each open screen with its shown texts and active buttons.</summary>
	public static string Show()
	{
		StringBuilder s = new StringBuilder();
		Game game = Game.Instance;
		float bank = MyStore.Instance != null && Market.Store.Current != null ? MyStore.Instance.FindCoin().Stock : 0;
		if (game != null)
		{
			string lane = game.getPlayer() == null ? "none" : new[] { "left", "center", "right" }[Math.Clamp(Mathf.RoundToInt(game.getPlayer().transform.position.x / Common.cLaneWidth), -1, 1) + 1];
			string timeScale = Time.timeScale == 1f ? string.Empty : ", time scale " + Time.timeScale.ToString(CultureInfo.InvariantCulture);
			s.AppendLine("state " + game.GameState + ", score " + game.getScore() + ", run coins " + game.getCoinsCount() + ", coins " + bank + ", lane " + lane + timeScale);
			if (game.getPlayerController() != null) s.AppendLine("player " + game.getPlayerController().getCharacterType() + " " + game.getPlayerController().SkinType);
			RunShow.Lines(s, game);
		}
		foreach (GameObject screen in OpenScreens())
		{
			s.AppendLine("screen " + screen.name.Replace("(Clone)", string.Empty));
			if (screen.GetComponent<GuiHud>() != null) s.AppendLine("  badges: " + RunShow.Badges(screen.GetComponent<GuiHud>()));
			if (screen.GetComponent<GuiMainMenu>() != null) s.AppendLine("  promotion icons: " + RunShow.PromotionIcons(screen));
			List<string> buttons = new List<string>();
			foreach (GameObject go in Tree(screen))
			{
				TextMesh text = go.GetComponent<TextMesh>();
				if (text != null && !string.IsNullOrEmpty(text.text))
				{
					s.AppendLine("  " + go.name + ": " + text.text.Replace("\n", " "));
				}
				// a character or board shown on the screen (the selection screens' previews)
				PlayerController shown = go.GetComponent<PlayerController>();
				if (shown != null) s.AppendLine("  character: " + shown.getCharacterType() + " " + shown.SkinType);
				BoardController board = go.GetComponent<BoardController>();
				if (board != null) s.AppendLine("  board: " + board._boardType);
				Collider c = go.GetComponent<Collider>();
				if (c != null && c.enabled && !(c is CharacterController) && go != screen) buttons.Add(go.name);
			}
			if (buttons.Count > 0) s.AppendLine("  buttons: " + string.Join(" ", buttons));
		}
		ShowSoundAndDebug(s);
		return s.ToString();
	}

	/// <summary>The sound's volumes; the debug overlay, once more than its menu button shows: its shown parts, log
	/// and menu buttons, and what the buttons switch.</summary>
	private static void ShowSoundAndDebug(StringBuilder s)
	{
		GameObject sound = GameObject.Find("SoundManager");
		if (sound != null)
		{
			s.AppendLine("sound volumes (music, effects, power-up): " + string.Join(" ", sound.GetComponents<AudioSource>().Select(a => Number(a.volume))));
		}
		DebugGui debug = DebugGui.Instance;
		if (debug == null) return;
		List<GameObject> parts = debug.transform.Cast<Transform>().Select(t => t.gameObject).Where(go => go.activeSelf && go.GetComponent<Camera>() == null).ToList();
		if (parts.All(go => go.GetComponent<Collider>() != null)) return;
		s.AppendLine("overlay DebugGui: " + string.Join(" ", parts.Select(go => go.name)));
		// its one text is the log
		TextMesh log = debug.GetComponentsInChildren<TextMesh>(true)[0];
		s.AppendLine("  log scale " + Number(log.transform.localScale.x) + ", camera far plane " + Number(GameObject.Find("Main Camera").camera.farClipPlane)
			+ ", test coins " + Configuration.Instance.UseCoinsTest + ", test street " + Configuration.Instance.UseStreetTest);
		if (log.gameObject.activeInHierarchy && log.text != string.Empty) s.AppendLine("  log: " + log.text.Replace("\n", " | "));
		List<string> buttons = parts.SelectMany(Tree).Where(go => go.GetComponent<Collider>() != null && go.transform.parent != debug.transform).Select(go => go.name).ToList();
		if (buttons.Count > 0) s.AppendLine("  menu: " + string.Join(" ", buttons));
	}

	private static string Number(float value)
	{
		return value.ToString("0.###", CultureInfo.InvariantCulture);
	}

	/// <summary>The object and its descendants that are active in the hierarchy, depth first.</summary>
	private static IEnumerable<GameObject> Tree(GameObject go)
	{
		if (!go.activeInHierarchy) yield break;
		yield return go;
		foreach (Transform child in go.transform.Cast<Transform>().ToList())
		{
			foreach (GameObject g in Tree(child.gameObject)) yield return g;
		}
	}
}
