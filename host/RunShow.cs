using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>
/// What `show` prints of a run under way: the runner (lane x, distance, height, state, speed factor,
/// boards in store), its power-ups with their time left, the streets the spawner laid with their
/// obstacles by kind and power-ups, the coin sparkle, the last sound effect, the missions' progress;
/// and the HUD's power-up badges with their rosette colour; the main menu's promotion icons that are on.
/// </summary>
public static class RunShow
{
	public static void Lines(StringBuilder s, Game game)
	{
		PlayerController pc = game.getPlayerController();
		if (pc == null || (game.GameState == eGameState.wait && pc.CharacterState != eCharacterState.InitGame)) return;
		Vector3 p = pc.transform.position;
		s.AppendLine(Format("runner x {5:0.00}, z {0:0.0}, height {1:0.00}, {2}, speed factor {3:0.0000}, boards {4}",
			p.z, p.y, pc.CharacterState, game.getRunSpeedFactor(), MyStore.Instance.getProductCount("boards"), p.x));

		List<string> on = new List<string>();
		if (game.getBoardTimer() > 0) on.Add(Format("board {0:0.0} s", game.getBoardTimer()));
		if (game.getMagnetTimer() > 0) on.Add(Format("magnet {0:0.0} s", game.getMagnetTimer()));
		if (game.getShoesTimer() > 0) on.Add(Format("shoes {0:0.0} s", game.getShoesTimer()));
		if (game.getScoreMultiplierTimer() > 0) on.Add(Format("score x{0} {1:0.0} s", game.getScoreMultiplier(), game.getScoreMultiplierTimer()));
		if (pc.CharacterState == eCharacterState.JetPackJumping) on.Add(Format("jetpack {0:0.0} s", game.getJetPackTimer()));
		if (pc.CharacterState == eCharacterState.PogoJumping) on.Add("pogo");
		if (game.SurpriseCollected) on.Add("surprise box " + game.SurpriseType);
		s.AppendLine("power-ups: " + List(on));

		List<string> streets = new List<string>(), obstacles = new List<string>(), powerUps = new List<string>();
		foreach (StreetController st in Object.FindObjectsOfType(typeof(StreetController))) streets.Add(Format("{0} {1:0}", st.StreetType, st.transform.position.z));
		// each obstacle's kind: its tag's, a bus with a speed moving; then the sewers
		string[] kinds = { "Obstacle", "box", "Bus", "bus", "HoleTrigger", "hole", "FracturedTrigger", "fractured" };
		for (int i = 0; i < kinds.Length; i += 2)
		{
			foreach (GameObject o in GameObject.FindGameObjectsWithTag(kinds[i]))
			{
				BusController bus = o.GetComponent<BusController>();
				obstacles.Add(Format("{0}{1} {2:0}", bus != null && bus.Velocity > 0 ? "moving " : "", kinds[i + 1], o.transform.position.z));
			}
		}
		foreach (MissionSewer m in Object.FindObjectsOfType(typeof(MissionSewer))) obstacles.Add(Format("sewer {0:0}", m.transform.position.z));
		foreach (PowerUpController u in Object.FindObjectsOfType(typeof(PowerUpController))) powerUps.Add(Format("{0} {1:0}", u.PowerUpType, u.transform.position.z));
		s.AppendLine("streets: " + string.Join(", ", streets) + "; obstacles " + List(obstacles) + "; power-ups " + List(powerUps));

		// what a coin sets off: the sparkle on the runner, the coin sound, the missions' progress
		DestelloCoins sparkle = pc.GetComponentInChildren<DestelloCoins>();
		List<string> sounds = new List<string>(), missions = new List<string>();
		foreach (AudioSource a in game.Sounds.GetComponents<AudioSource>()) if (a.lastOneShot != null) sounds.Add(a.lastOneShot.name);
		foreach (Mission m in MissionManager.Instance.GetActiveMissions()) missions.Add(m.Type + " " + m.Progress + "/" + m.Quantity);
		s.AppendLine("sparkle " + (sparkle == null ? 0 : sparkle.GetComponentInChildren<ParticleSystem>().particleCount) + ", last sound " + List(sounds)
			+ "; missions " + string.Join(", ", missions));
	}

	/// <summary>The HUD's shown badges, each with the colour of its rosette (green, orange, red).</summary>
	public static string Badges(GuiHud hud)
	{
		List<string> shown = new List<string>();
		foreach (string name in new[] { "Board", "Magnet", "Shoes", "Multiplier" })
		{
			GameObject badge = (GameObject)Field(hud, "_PWP" + name);
			if (!badge.activeSelf) continue;
			Sprite sprite = ((SpriteRenderer)Field(hud, "_RenderCocardaPWP" + name)).sprite;
			shown.Add(name.ToLowerInvariant() + " " + sprite.name.Replace("_SpriteCocarda", string.Empty).ToLowerInvariant());
		}
		return List(shown);
	}

	/// <summary>The main menu's buttons whose promotion icon is on.</summary>
	public static string PromotionIcons(GameObject menu)
	{
		List<string> on = new List<string>();
		foreach (PromotionChangeIcon icon in menu.GetComponentsInChildren<PromotionChangeIcon>()) if (((GameObject)Field(icon, "_iconPromotion")).activeSelf) on.Add(icon.name);
		return List(on);
	}

	private static string List(List<string> items)
	{
		return items.Count > 0 ? string.Join(", ", items) : "none";
	}

	private static object Field(object target, string name)
	{
		return target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
	}

	private static string Format(string format, params object[] args)
	{
		return string.Format(CultureInfo.InvariantCulture, format, args);
	}
}
