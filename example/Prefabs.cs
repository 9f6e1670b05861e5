// The host's part: the prefabs the project's scenes reference (costumes, heroes, the theme and its
// artwork, buildings, enemies, coins, effects), built once in code under an inactive holder that is
// kept across scenes, so they never run themselves. Art is blank placeholders.
using System.Collections.Generic;
using UnityEngine;

namespace Example
{
	static class Prefabs
	{
		/// <summary>
		/// Set by Create before any helper runs, because every helper below parents what it builds
		/// to this transform.
		/// </summary>
		public static Transform Holder;
		public static List<TG_Costume> Costumes;
		public static GameObject Coin, PowerUp, LampWall, LampPlayer, Glass, Puff, Boom, Crash;
		public static List<GameObject> Pows, CoinLayouts, Enemies, Obstacles;

		/// <summary>
		/// Each row holds an id, a display name and a description. The id also names the costume,
		/// hero and card objects, and the id "astronaut" is the one costume made locked.
		/// </summary>
		static readonly string[][] Heroes =
		{
			new[] { "ninja", "Ninja", "Quick and quiet." },
			new[] { "pirate", "Pirate", "Sails the rooftops." },
			new[] { "robot", "Robot", "Never gets tired." },
			new[] { "viking", "Viking", "Strong as an ox." },
			new[] { "wizard", "Wizard", "Knows a trick or two." },
			new[] { "astronaut", "Astronaut", "Locked: unlock to play." },
		};

		/// <summary>
		/// Must run once before anything reads these fields. The order matters: Holder comes first,
		/// the theme is built before the heroes because each hero's controller keeps it, and Coin
		/// is built before CoinLayouts because CoinLayout copies Coin.
		/// </summary>
		public static void Create()
		{
			GameObject holder = new GameObject("Prefabs");
			// The holder is made inactive before any child is added, so the controllers on these
			// prefabs never start while they sit here.
			holder.SetActive(false);
			Object.DontDestroyOnLoad(holder);
			Holder = holder.transform;

			TG_Theme theme = CreateTheme();
			Costumes = new List<TG_Costume>();
			foreach (string[] h in Heroes)
			{
				TG_Costume costume = Build.Go("Costume " + h[0], Holder).AddComponent<TG_Costume>();
				costume.id = h[0];
				costume.name = h[1];
				costume.desc = h[2];
				// Every costume gets the same two prices; only the locked flag differs.
				costume.priceInGame = 100;
				costume.priceReal = "0.99";
				costume.isLocked = h[0] == "astronaut";
				costume.costumePrefab = Hero(h[0], theme);
				costume.costumeSelectionPrefab = SelectionCard(h[0]);
				Costumes.Add(costume);
			}

			// The tags must match the strings TG_CheckPickUp compares against, "Coin" and
			// "PowerUp".
			Coin = Pickup("Coin", "Coin", 0.6f);
			PowerUp = Pickup("PowerUp", "PowerUp", 1f);
			LampWall = Build.SpriteObject("LampWall", Holder, 0.5f, 0.8f).gameObject;
			LampPlayer = Build.SpriteObject("LampPlayer", Holder, 0.5f, 0.5f).gameObject;
			Glass = Build.SpriteObject("Glass", Holder, 0.3f, 3f).gameObject;
			Puff = Effect("ParticlePuff");
			Boom = Effect("ParticleBoom");
			Crash = Effect("ParticleCrash");
			Pows = new List<GameObject> { Effect("ParticlePow"), Effect("ParticleBam") };
			// The line layout puts six coins one unit apart, all at height 1.5. The arc's height
			// is 2.5 - x²/4, so x = ±2 gives 1.5, ±1 gives 2.25 and 0 gives 2.5, and its ends sit
			// level with the line.
			CoinLayouts = new List<GameObject> { CoinLayout("CoinLayoutLine", new[] { -2.5f, -1.5f, -0.5f, 0.5f, 1.5f, 2.5f }, x => 1.5f),
				CoinLayout("CoinLayoutArc", new[] { -2f, -1f, 0f, 1f, 2f }, x => 2.5f - x * x * 0.25f) };
			Enemies = new List<GameObject> { Blocker("EnemyThug", "Enemy", 1f, 1.6f).AddComponent<TG_EnemyController>().gameObject };
			Obstacles = new List<GameObject> { Blocker("ObstacleCrate", "Obstacle", 1f, 1f).AddComponent<TG_ObstacleController>().gameObject };
		}

		static TG_Theme CreateTheme()
		{
			TG_Theme theme = Build.Go("Theme City", Holder).AddComponent<TG_Theme>();
			theme.id = "city";
			theme.name = "City";
			theme.backgroundPrefab = Build.Ui("BackgroundCity", Holder);
			theme.backgroundPrefab.AddComponent<UnityEngine.UI.Image>();
			theme.groundPrefabs = new List<TG_BuildingParts>();
			// This makes three ground sets named Building10, Building12 and Building15.
			// TG_BuildingCreator picks among them and reads each set's roof.
			foreach (float width in new[] { 10f, 12f, 15f })
				theme.groundPrefabs.Add(new TG_BuildingParts { roof = BuildingPrefab("Building" + width, width) });
			// The three skyline layers get smaller and lower from back to front: 20×12 at y 2,
			// 16×9 at y 0 and 12×6 at y -2. Each layer has three copies.
			theme.building0ParallaxPrefab = Strip("Skyline0", 3, 20f, 12f, 2f);
			theme.building1ParallaxPrefab = Strip("Skyline1", 3, 16f, 9f, 0f);
			theme.building2ParallaxPrefab = Strip("Skyline2", 3, 12f, 6f, -2f);
			theme.cloudPrefabs = new List<GameObject>();
			for (int i = 0; i < 2; i++)
			{
				// The two clouds are 6 and 8 units wide.
				GameObject cloud = Build.SpriteObject("Cloud" + i, Holder, 6f + i * 2f, 2f).gameObject;
				cloud.AddComponent<TG_Cloud>();
				theme.cloudPrefabs.Add(cloud);
			}
			theme.birdPrefabs = new List<GameObject> { Build.SpriteObject("Pigeon", Holder, 0.4f, 0.4f).gameObject };
			// These lists are left empty but not null, so code that loops over them finds nothing
			// to place.
			theme.fencePrefabs = new List<GameObject>();
			theme.bgObjectPrefabs = new List<GameObject>();
			theme.foregroundPrefabs = Strip("Lamppost", 2, 8f, 4f, -3f);
			return theme;
		}

		/// <summary>
		/// Builds count same-sized sprites named name_0, name_1 and so on. All of them sit at x 0
		/// and at height y.
		/// </summary>
		static List<GameObject> Strip(string name, int count, float width, float height, float y)
		{
			List<GameObject> list = new List<GameObject>();
			for (int i = 0; i < count; i++) list.Add(Build.SpriteObject(name + "_" + i, Holder, width, height, 0, y).gameObject);
			return list;
		}

		/// <summary>A building: its pivot is the top centre of the roof; its child "Roof" holds the box, which reaches far down.</summary>
		static GameObject BuildingPrefab(string name, float width)
		{
			GameObject go = Build.Go(name, Holder);
			GameObject roof = Build.Go(name + "Roof", go.transform);
			// The hero's groundMask is built from this same layer, so its ground check finds these
			// roofs.
			roof.tag = "Ground";
			roof.layer = Build.GroundLayer;
			const float height = 40f;
			// The bounds are centred 20 below the pivot, so they span from the pivot down to -40.
			// For width 12 that gives x from -6 to 6 and y from -40 to 0.
			go.AddComponent<MeshRenderer>().localBounds = new Bounds(new Vector3(0, -height / 2, 0), new Vector3(width, height, 10));
			// The collider gets the same width, height and downward offset, so its top also sits
			// at the pivot. TG_BuildingCreator measures a building's length from this box.
			Build.Box(roof, width, height, false, 0, -height / 2, 10);
			go.AddComponent<TG_Building>();
			// TG_BuildingCreator compares this reference with the building's children to spot a
			// pooled building that has lost its roof.
			go.AddComponent<TG_BuildingOrganizer>().roof = roof;
			return go;
		}

		static GameObject Hero(string id, TG_Theme theme)
		{
			GameObject hero = Build.Go("Hero " + id, Holder, 0, -3.5f);
			Rigidbody rb = hero.AddComponent<Rigidbody>();
			// With these constraints the body moves only in the x–y plane and never tips over.
			rb.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
			Build.Box(hero, 0.8f, 1.6f, false);
			SpriteRenderer sprite = Build.SpriteObject("Sprite", hero.transform, 1f, 1.6f);
			sprite.gameObject.AddComponent<Animator>();
			// The detector sits at -0.8, which is half the 1.6 body height, so it marks the feet.
			// It is checked with groundDetectRadius against groundMask.
			GameObject detector = Build.Go("GroundDetector", hero.transform, 0, -0.8f);
			GameObject trigger = Build.Go("TriggerCollider", hero.transform);
			Build.Box(trigger, 1.2f, 1.8f, true);
			trigger.AddComponent<TG_CheckPickUp>();
			GameObject sensors = Build.Go("Sensors", hero.transform);
			// At x 0.5 the detector sits just beyond the body box's 0.4 half-width, so it meets a
			// blocker before the body does.
			GameObject front = Build.Go("FrontDetector", sensors.transform, 0.5f, 0.1f);
			Build.Box(front, 0.2f, 0.9f, true);
			front.AddComponent<TG_CheckFrontBlocked>();
			ParticleSystem run = Build.Particles("TrailRun", hero.transform);
			ParticleSystem bike = Build.Particles("TrailBike", hero.transform);
			ParticleSystem fire = Build.Particles("FireTrail", hero.transform);

			TG_CharacterController cc = hero.AddComponent<TG_CharacterController>();
			cc.theme = theme;
			cc.hSpeed = 0f;
			cc.hSpeedMax = 14f;
			cc.hAccelerateSpeed = 4f;
			cc.vSpeed = 16f;
			cc.groundDetectRadius = 0.15f;
			// The mask is a single bit for GroundLayer, matching the layer given to each roof.
			cc.groundMask = 1 << Build.GroundLayer;
			cc.groundDetector = detector;
			cc.triggerCollider = trigger;
			cc.particleTrailIndividual = run.gameObject;
			cc.particleTrailBike = bike.gameObject;
			hero.AddComponent<TG_PosXLimiter>();
			hero.AddComponent<TG_SpriteFlickers>();
			hero.AddComponent<AudioSource>();
			TG_GhostTrail ghost = hero.AddComponent<TG_GhostTrail>();
			ghost.spriteRenderer = sprite;
			ghost.rootTransform = sprite.transform;
			TG_FireTrail fireTrail = hero.AddComponent<TG_FireTrail>();
			fireTrail.charControl = cc;
			fireTrail.particleFireTrail = fire;
			return hero;
		}

		static GameObject SelectionCard(string id)
		{
			GameObject card = Build.Ui("Card " + id, Holder);
			TG_HeroSelection selection = card.AddComponent<TG_HeroSelection>();
			GameObject character = Build.SpriteObject("Character", card.transform, 1f, 1.6f).gameObject;
			character.AddComponent<Animator>();
			selection.character = character;
			selection.baseLocked = Build.Picture(card.transform, "BaseLocked").gameObject;
			selection.baseUnlocked = Build.Picture(card.transform, "BaseUnlocked").gameObject;
			return card;
		}

		/// <summary>
		/// The trigger box is the same size as the sprite, so it only reports overlaps and does not
		/// block.
		/// </summary>
		static GameObject Pickup(string name, string tag, float size)
		{
			GameObject go = Build.SpriteObject(name, Holder, size, size).gameObject;
			go.tag = tag;
			Build.Box(go, size, size, true);
			return go;
		}

		static GameObject Blocker(string name, string tag, float width, float height)
		{
			GameObject go = Build.SpriteObject(name, Holder, width, height).gameObject;
			go.tag = tag;
			// Unlike Pickup, this box is solid, so the hero and the front detector run into it.
			Build.Box(go, width, height, false);
			return go;
		}

		static GameObject Effect(string name)
		{
			GameObject go = Build.Particles(name, Holder).gameObject;
			// The effect returns to the pool one second after StartSaving is called.
			go.AddComponent<TG_DestroyAfterSecond>().seconds = 1f;
			return go;
		}

		static GameObject CoinLayout(string name, float[] xs, System.Func<float, float> y)
		{
			GameObject layout = Build.Go(name, Holder);
			// The width is the span of the xs plus one coin: 2.5 - (-2.5) + 1 = 6 for the line and
			// 5 for the arc. The box is disabled so it never collides; TG_CoinsController only
			// reads its size to find the group's right end.
			BoxCollider box = Build.Box(layout, xs[xs.Length - 1] - xs[0] + 1f, 1f, true);
			box.enabled = false;
			layout.AddComponent<TG_CoinsController>();
			GameObject coins = Build.Go("Coins", layout.transform);
			foreach (float x in xs)
			{
				GameObject coin = Object.Instantiate(Coin);
				// The copy takes the prefab's exact name, because pooled objects are fetched by
				// prefab name.
				coin.name = Coin.name;
				// Parenting keeps local values, so the localPosition set next is measured from
				// Coins.
				coin.transform.SetParent(coins.transform, false);
				coin.transform.localPosition = new Vector3(x, y(x), 0);
			}
			return layout;
		}
	}
}
