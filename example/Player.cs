// The host's part: what a player does and sees. Commands feed touches, keys and button clicks into
// the engine stand-in and run frames; Look prints the scene, the visible screens with their texts
// and buttons, the HUD, the heroes and the sounds heard since the last look.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
	public static class Player
	{
		static readonly Dictionary<string, int> heard = new Dictionary<string, int>();

		/// <summary>Registers the scenes and loads "Boot"; the save goes to dataPath.</summary>
		public static void Start(string dataPath)
		{
			Host.Reset();
			StartApp.StartAppWrapper.Reset();
			UM_AdManager.Reset();
			UM_ShareUtility.Reset();
			UM_GameServices.Reset();
			Host.DataPath = dataPath;
			System.IO.Directory.CreateDirectory(dataPath);
			Host.RegisterScene("Boot", BootScene.Build);
			Host.RegisterScene("InGame", GameScene.Build);
			Host.RegisterScene("SelectHeroScene", SelectHeroScene.Build);
			Host.SoundPlayed -= Heard;
			Host.SoundPlayed += Heard;
			heard.Clear();
			Host.LoadScene("Boot");
		}

		static void Heard(AudioSource source)
		{
			if (source.clip == null || source.mute) return;
			heard.TryGetValue(source.clip.name, out int n);
			heard[source.clip.name] = n + 1;
		}

		public static void Wait(float seconds) => Host.RunSeconds(seconds);

		public static void Tap(float x = -1, float y = -1)
		{
			Vector2 p = new Vector2(x < 0 ? Screen.width / 2f : x, y < 0 ? Screen.height / 2f : y);
			Host.PointerOverUI = OverUI(p);
			Input.QueueTouch(TouchPhase.Began, p);
			Host.RunFrame();
			Input.QueueTouch(TouchPhase.Ended, p);
			Host.RunFrame();
			Host.PointerOverUI = false;
		}

		/// <summary>What a UI raycast finds at screen pixel p: a visible screen's backdrop (it fills the screen) or a visible button.</summary>
		static bool OverUI(Vector2 p)
		{
			foreach (Transform screen in VisibleScreens())
				if (screen.GetComponent<Image>() != null) return true;
			foreach (Button b in Host.FindAll<Button>())
			{
				Vector2 size = ((RectTransform)b.transform).sizeDelta, d = p - ScreenPoint(b.transform);
				if (Visible(b.gameObject) && Mathf.Abs(d.x) <= size.x / 2 && Mathf.Abs(d.y) <= size.y / 2) return true;
			}
			return false;
		}

		/// <summary>The screen pixel of a UI object's centre (canvas units are pixels from the screen's centre).</summary>
		static Vector2 ScreenPoint(Transform ui) => new Vector2(Screen.width / 2f + ui.position.x, Screen.height / 2f + ui.position.y);

		/// <summary>The visible screens: the children of the active Canvas.</summary>
		static IEnumerable<Transform> VisibleScreens()
		{
			foreach (GameObject root in Host.Roots)
				if (root.name == "Canvas" && root.activeInHierarchy)
					foreach (Transform screen in root.transform)
						if (Visible(screen.gameObject)) yield return screen;
		}

		/// <summary>A swipe of dx pixels over half a second, released while moving (it flings).</summary>
		public static void Drag(float dx)
		{
			const int steps = 30;
			Vector2 p = new Vector2(Screen.width / 2f, Screen.height / 2f);
			Input.QueueTouch(TouchPhase.Began, p);
			Host.RunFrame();
			for (int i = 0; i < steps; i++)
			{
				p.x += dx / steps;
				Input.QueueTouch(TouchPhase.Moved, p, new Vector2(dx / steps, 0));
				Host.RunFrame();
			}
			Input.QueueTouch(TouchPhase.Ended, p);
			Host.RunFrame();
		}

		/// <summary>Presses the visible button of that name (the top one if several); false if none.</summary>
		public static bool Click(string name)
		{
			Button button = null;
			foreach (Button b in Host.FindAll<Button>())
				if (b.interactable && string.Equals(b.gameObject.name, name, StringComparison.OrdinalIgnoreCase) && Visible(b.gameObject)) button = b;
			if (button == null) return false;
			Vector2 p = ScreenPoint(button.transform);
			Host.PointerOverUI = true;
			Input.QueueTouch(TouchPhase.Began, p);
			button.onClick.Invoke();
			Host.RunFrame();
			Input.QueueTouch(TouchPhase.Ended, p);
			Host.RunFrame();
			Host.PointerOverUI = false;
			return true;
		}

		public static void Key(KeyCode key)
		{
			Input.QueueKeyUp(key);
			Host.RunFrame();
		}

		/// <summary>Active, on screen and not faded out (the alphas of its Graphics and their parents').</summary>
		public static bool Visible(GameObject go)
		{
			if (!go.activeInHierarchy) return false;
			for (Transform t = go.transform; t != null; t = t.parent)
			{
				if (t is RectTransform && Mathf.Abs(t.position.x) > Screen.width / 2f) return false;
				Graphic g = t.GetComponent<Graphic>();
				if (g != null && (g.color.a < 0.05f || (t == go.transform && !g.enabled))) return false;
			}
			return true;
		}

		public static string Look()
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendLine("scene: " + Host.CurrentScene + (Time.timeScale == 0 ? " (paused)" : ""));
			foreach (Transform screen in VisibleScreens())
			{
				List<string> texts = new List<string>(), buttons = new List<string>();
				foreach (Text t in screen.GetComponentsInChildren<Text>())
					if (Visible(t.gameObject) && t.text != "") texts.Add("\"" + t.text + "\"");
				foreach (Button b in screen.GetComponentsInChildren<Button>())
					if (Visible(b.gameObject)) buttons.Add(b.gameObject.name);
				if (texts.Count == 0 && buttons.Count == 0) continue;
				sb.AppendLine("  [" + screen.gameObject.name + "] " + string.Join(" ", texts) + (buttons.Count > 0 ? "  buttons: " + string.Join(", ", buttons) : ""));
			}
			if (TG_PlayerManager.instance != null && Host.CurrentScene == "InGame")
			{
				foreach (GameObject hero in TG_PlayerManager.instance.allPlayers)
				{
					if (hero == null) continue;
					TG_CharacterController cc = hero.GetComponent<TG_CharacterController>();
					sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "  hero {0}{1}: x {2:F1} y {3:F1} speed {4:F1}{5}{6}{7}", cc.costume.name,
						cc.leader ? " (leader)" : "", hero.transform.position.x, hero.transform.position.y, cc.hSpeed,
						cc.grounded ? " grounded" : " in the air", cc.invincible ? " invincible" : "", cc.animator.GetBool("bike") ? " on motorbike" : ""));
				}
				sb.AppendLine("  roofs: " + Roofs());
				TG_Statistic s = TG_Statistic.instance;
				sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "  run: {0:F0} m, {1} coins, {2} kills, {3} jumps; total coins {4}, best {5:F0} m",
					s.distanceCurrent, s.coinCurrent, s.enemyKilledCurrent, s.jumpTimesCurrent, s.coinTotal, s.distanceBest));
			}
			foreach (TG_ContentScroll carousel in Host.FindAll<TG_ContentScroll>())
			{
				List<string> cards = new List<string>();
				for (int i = 0; i < carousel.transform.childCount; i++)
					cards.Add(TG_CostumeManager.instance.allCostumes[i].name + (carousel.transform.GetChild(i).GetComponent<TG_HeroSelection>().baseLocked.activeSelf ? " (locked)" : ""));
				sb.AppendLine("  cards: " + string.Join(", ", cards));
			}
			AudioSource music = TG_SoundManager.instance != null ? TG_SoundManager.instance.musicSource : null;
			if (music != null)
				sb.AppendLine("  music: " + (music.isPlaying && !music.mute ? "playing \"" + music.clip.name + "\"" : "silent"));
			List<string> sounds = new List<string>();
			foreach (var e in heard) if (e.Key != "music") sounds.Add(e.Key + (e.Value > 1 ? " x" + e.Value : ""));
			heard.Clear();
			sb.Append("  sounds since last look: " + (sounds.Count > 0 ? string.Join(", ", sounds) : "none"));
			return sb.ToString();
		}

		/// <summary>The buildings the ground creator holds, left to right, with what stands on them.</summary>
		static string Roofs()
		{
			List<string> parts = new List<string>();
			Transform grounds = TG_StaticVars.instance.GroundParent.transform;
			float lastEnd = float.NaN;
			foreach (Transform child in grounds)
			{
				TG_Building b = child.GetComponent<TG_Building>();
				if (!float.IsNaN(lastEnd)) parts.Add(string.Format(CultureInfo.InvariantCulture, "gap {0:F1}", b.posStart.x - lastEnd));
				string on = (b.enemies.Count > 0 ? ", " + b.enemies.Count + " enemies" : "") + (b.obstacles.Count > 0 ? ", " + b.obstacles.Count + " obstacles" : "");
				parts.Add(string.Format(CultureInfo.InvariantCulture, "{0:F0}..{1:F0} at y {2:F1}{3}{4}", b.posStart.x, b.posEnd.x, b.posStart.y, b.insideBuilding ? " indoor" : "", on));
				lastEnd = b.posEnd.x;
			}
			return string.Join(" | ", parts);
		}

		/// <summary>Runs one typed command; returns false when it is not understood.</summary>
		public static bool Command(string line)
		{
			string[] w = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0) return true;
			float F(int i) => float.Parse(w[i], CultureInfo.InvariantCulture);
			switch (w[0].ToLowerInvariant())
			{
				case "wait": Wait(w.Length > 1 ? F(1) : 1f); return true;
				case "tap": if (w.Length > 2) Tap(F(1), F(2)); else Tap(); return true;
				case "drag": Drag(F(1)); return true;
				case "click":
					if (w.Length < 2 || !Click(string.Join(" ", w, 1, w.Length - 1))) Host.Print("no visible button \"" + (w.Length > 1 ? w[1] : "") + "\"");
					return true;
				case "key": Key((KeyCode)Enum.Parse(typeof(KeyCode), w.Length > 1 ? w[1] : "Escape", true)); return true;
				case "look": Host.Print(Look()); return true;
				default: return false;
			}
		}
	}
}
