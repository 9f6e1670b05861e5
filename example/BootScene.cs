// The host's part: the "Boot" scene. It holds the managers that are kept across scenes and the
// transition, which fades and loads "InGame".
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Example
{
	/// <summary>
	/// Builds the objects that outlive the first scene: one "Managers" object carrying every
	/// manager component, and a full-screen "Transition" image whose fade component is pointed at
	/// "InGame". Prefabs.Create runs first because the costume list is read from it. The managers
	/// are filled with the prefab costumes, silent placeholder clips and the challenge table below.
	/// Each of the two objects gets a TG_DontDestroy component.
	/// </summary>
	static class BootScene
	{
		/// <summary>
		/// Each row is read by position as id, description, challenge type, target count and bonus
		/// coins. The last two must be plain int literals, because the unboxing casts below throw
		/// InvalidCastException for a boxed float or long.
		/// </summary>
		static readonly object[][] Challenges =
		{
			new object[] { "run100", "Run 100 m", TG_Challenge.ChallengeType.Distance, 100, 20 },
			new object[] { "coins10", "Collect 10 coins", TG_Challenge.ChallengeType.Coins, 10, 20 },
			new object[] { "jump10", "Jump 10 times", TG_Challenge.ChallengeType.Jumps, 10, 10 },
			new object[] { "punch5", "Punch 5 enemies", TG_Challenge.ChallengeType.Kills, 5, 30 },
			new object[] { "bike1", "Ride 1 motorbike", TG_Challenge.ChallengeType.PowerUps, 1, 30 },
			new object[] { "run1000", "Run 1000 m", TG_Challenge.ChallengeType.Distance, 1000, 50 },
			new object[] { "coins100", "Collect 100 coins", TG_Challenge.ChallengeType.Coins, 100, 50 },
			new object[] { "jump100", "Jump 100 times", TG_Challenge.ChallengeType.Jumps, 100, 40 },
			new object[] { "punch50", "Punch 50 enemies", TG_Challenge.ChallengeType.Kills, 50, 80 },
			new object[] { "bike10", "Ride 10 motorbikes", TG_Challenge.ChallengeType.PowerUps, 10, 80 },
		};

		public static void Build()
		{
			Prefabs.Create();

			GameObject managers = new GameObject("Managers");
			managers.AddComponent<TG_GameManager>();
			managers.AddComponent<TG_Statistic>();
			TG_CostumeManager costumes = managers.AddComponent<TG_CostumeManager>();
			costumes.allCostumes = new List<TG_Costume>(Prefabs.Costumes);
			// The first prefab costume is the default selection, so this throws if
			// Prefabs.Costumes is empty.
			costumes.selectedCostume = Prefabs.Costumes[0];
			TG_SoundManager sound = managers.AddComponent<TG_SoundManager>();
			// Each source sits on its own child object, so the two effect channels and the music
			// can each hold and play a clip independently.
			sound.sfxSource = Example.Build.Go("SFX", managers.transform).AddComponent<AudioSource>();
			sound.sfxSource2 = Example.Build.Go("SFX2", managers.transform).AddComponent<AudioSource>();
			sound.musicSource = Example.Build.Go("Music", managers.transform).AddComponent<AudioSource>();
			sound.musicSource.loop = true;
			// Each list holds one silent mono 44100 Hz clip; 60 s gives 2,646,000 samples and 0.3
			// s gives 13,230. The clip name is what Player counts and reports as a heard sound,
			// and "music" is left out of that report.
			sound.musics = Clips(60f, "music");
			sound.jumpSounds = Clips(0.3f, "jump");
			sound.jumpDoubleSounds = Clips(0.3f, "double jump");
			sound.dieSounds = Clips(0.5f, "die");
			sound.punchSounds = Clips(0.3f, "punch");
			sound.hitObstacleSounds = Clips(0.3f, "obstacle");
			sound.coinSounds = Clips(0.2f, "coin");
			sound.breakGlassSounds = Clips(0.4f, "glass");
			sound.landingSounds = Clips(0.2f, "landing");
			sound.powerUpSound = Example.Build.Clip("power-up", 0.5f);
			sound.motorSound = Example.Build.Clip("motor", 1f);
			sound.scoreCalcSound = Example.Build.Clip("score count", 0.05f);
			sound.clickSound = Example.Build.Clip("click", 0.1f);
			managers.AddComponent<TG_DataFunction>();
			TG_ChallengeManager challenges = managers.AddComponent<TG_ChallengeManager>();
			challenges.allChallenges = new List<TG_Challenge>();
			foreach (object[] c in Challenges)
				challenges.allChallenges.Add(new TG_Challenge { id = (string)c[0], description = (string)c[1], type = (TG_Challenge.ChallengeType)c[2], nextCounter = (int)c[3], bonusCoin = (int)c[4] });
			managers.AddComponent<TG_ThemeManager>();
			managers.AddComponent<TG_MobileManager>().leaderboardId = "best_distance";
			managers.AddComponent<EventSystem>();
			managers.AddComponent<TG_DontDestroy>();

			GameObject transition = Example.Build.Ui("Transition", null);
			Image image = transition.AddComponent<Image>();
			// Fully transparent black, so the transition is invisible until its fade raises the
			// alpha.
			image.color = new Color(0, 0, 0, 0);
			TG_Transition fade = transition.AddComponent<TG_Transition>();
			fade.fadeDuration = 0.5f;
			fade.sceneName = "InGame";
			transition.AddComponent<TG_DontDestroy>();
		}

		static List<AudioClip> Clips(float seconds, string name) => new List<AudioClip> { Example.Build.Clip(name, seconds) };
	}
}
