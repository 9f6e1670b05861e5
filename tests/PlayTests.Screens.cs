/*
 * Boots the game through TestGame, drives it with Player's taps, clicks, drags and key presses,
 * and advances time through Host, then checks screens, sounds, saved data and effects through the
 * game's singleton instances. Each test starts from InGame or Boot, so it begins with a new world.
 * Most tests end by asserting that Host recorded no errors. The static helpers here are shared by
 * the tests in this partial class: they bound a wait to a frame count, read the last matching
 * label, and place prefabs relative to the leader.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Example.Player;

namespace Tests
{
	public partial class PlayTests
	{
		/// <summary>
		/// This is evaluated on each access rather than cached, so it returns whatever
		/// TG_StaticVars.instance holds at that moment; the reward test checks that Play leaves a
		/// different instance there.
		/// </summary>
		static TG_StaticVars Vars => TG_StaticVars.instance;

		/// <summary>
		/// Runs at most 1200 frames and stops as soon as done returns true. It does not fail when
		/// the condition never holds, so the assertions that follow must catch that case.
		/// </summary>
		static void RunUntil(System.Func<bool> done)
		{
			for (int i = 0; i < 1200 && !done(); i++) Host.RunFrame();
		}

		/// <summary>
		/// activeInHierarchy is false when the object or any parent is inactive, so this tells
		/// whether the whole screen is open, not just the component's own flag.
		/// </summary>
		static bool Shown(Component c) => c.gameObject.activeInHierarchy;

		/// <summary>
		/// Takes the last Text with that name in FindAll's order. Last throws when there is none,
		/// which fails the test.
		/// </summary>
		static string Label(string name) => Host.FindAll<Text>().Last(t => t.name == name).text;

		/// <summary>Starts, lets the leader fall into the first gap and waits for the challenges' Next.</summary>
		static void RunToChallengesNext()
		{
			Tap();
			// Both conditions are needed: the screen must be active and its Next button visible,
			// so a Click("Next") right after this finds the button.
			RunUntil(() => Shown(Vars.challengesScreen) && Visible(Vars.challengesScreen.nextButton.gameObject));
		}

		/// <summary>
		/// A long drag left stops the carousel on its last card, which the carousel test shows is
		/// the locked astronaut.
		/// </summary>
		static void UnlockLastHero()
		{
			Assert.True(Click("Hero"));
			Wait(2f);
			Drag(-3000);
			Wait(2f);
			Assert.True(Click("Unlock"));
		}

		/// <summary>
		/// The offset is from the leader's current position, so the object lands in its path
		/// however far it has run; dy shifts it vertically.
		/// </summary>
		static GameObject Ahead(GameObject prefab, float dx, float dy = 0)
		{
			return Object.Instantiate(prefab, TestGame.Leader.transform.position + new Vector3(dx, dy, 0), Quaternion.identity);
		}

		[Fact]
		public void RewardScreens_PrincessGiftGatchaAndPlayStartsNewRun()
		{
			TestGame.InGame(1);
			RunToChallengesNext();
			// This run's distance takes the destination progress past its first goal.
			TG_Statistic.instance.distanceLast = TG_Statistic.instance.destinationCurrent;
			Click("Next");
			TG_PrincessScreen princess = Vars.princessScreen;
			RunUntil(() => Shown(princess));
			// The cage shows first and is gone after 2.5 seconds, with the hero revealed in its
			// place.
			Assert.True(Shown(princess.cage));
			Wait(2.5f);
			Assert.False(Shown(princess.cage));
			Assert.True(Shown(princess.hero));
			// Each Next moves the princess screen one step: from the hero to the bonus coin, then
			// closed.
			Assert.True(Click("Next"));
			Wait(1f);
			Assert.True(Shown(princess.bonusCoin));
			Assert.False(Shown(princess.hero));
			Assert.True(Click("Next"));
			Assert.False(Shown(princess));

			Assert.True(Click("Gift"));
			// The gift coin is hidden at first and appears after the wait.
			Assert.False(Shown(Vars.giftScreen.coinObject));
			Wait(2.5f);
			Assert.True(Shown(Vars.giftScreen.coinObject));
			Assert.True(Click("Next"));
			Assert.False(Shown(Vars.giftScreen));

			TG_GatchaScreen gatcha = Vars.gatchaScreen;
			Assert.True(Click("Gatcha"));
			// More starts the draw: the phone booth shows and More is hidden, and 2.5 seconds
			// later the hero replaces the booth.
			Assert.True(Click("More"));
			Assert.True(Shown(gatcha.phoneBooth));
			Assert.False(Visible(gatcha.more.gameObject));
			Wait(2.5f);
			Assert.True(Shown(gatcha.hero));
			Assert.False(Shown(gatcha.phoneBooth));
			// The old instance is kept to prove that Play reloads InGame with new objects, a
			// single player and no leftover result screen.
			TG_StaticVars before = Vars;
			Assert.True(Click("Play"));
			Wait(2f);
			Assert.Equal("InGame", Host.CurrentScene);
			Assert.NotSame(before, Vars);
			Assert.False(Shown(Vars.resultScreen));
			Assert.Single(TG_PlayerManager.instance.allPlayers);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void Settings_SoundOffSilencesAndCreditsScroll()
		{
			TestGame.InGame(1);
			Assert.True(Click("Settings"));
			// A tap on the open screen does not reach the game beneath it.
			Tap();
			Assert.False(Vars.gameStarted);
			Assert.True(Click("Credits"));
			Transform list = Vars.creditScreen.objectScroll.transform;
			// Credits start near y = -154 and rise by 39 to 41 units in the first second. After 14
			// more seconds they rest exactly at endY, and reopening the screen puts them back at
			// the start.
			Assert.InRange(list.localPosition.y, -155f, -153f);
			Wait(1f);
			Assert.InRange(list.localPosition.y, -155f + 39f, -153f + 41f);
			Wait(14f);
			Assert.Equal(Vars.creditScreen.endY, list.localPosition.y);
			Assert.True(Click("Back"));
			Assert.True(Click("Credits"));
			Assert.InRange(list.localPosition.y, -155f, -153f);
			Assert.True(Click("Back"));

			List<string> heard = new List<string>();
			// Only clips from unmuted sources are recorded, so a sound played while muted counts
			// as silence.
			System.Action<AudioSource> listen = s => { if (!s.mute) heard.Add(s.clip.name); };
			Host.SoundPlayed += listen;
			AudioSource music = TG_SoundManager.instance.musicSource;
			// Here the SoundOn button turns sound off: after it a jump adds nothing and the music
			// is muted. SoundOff turns sound back on.
			Assert.True(Click("SoundOn"));
			Assert.True(Click("Jump"));
			Assert.Empty(heard);
			Assert.True(music.mute);
			Assert.True(Click("SoundOff"));
			Assert.True(Click("Jump"));
			Host.SoundPlayed -= listen;
			// The second jump is heard as a double jump because the first, muted click had already
			// left the ground.
			Assert.Equal(new[] { "double jump" }, heard);
			Assert.True(music.isPlaying && !music.mute);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void HeroSelection_CarouselSwipeUnlockAndPlay()
		{
			TestGame.InGame(1);
			Assert.True(Click("Hero"));
			Wait(2f);
			Assert.Equal("SelectHeroScene", Host.CurrentScene);
			// The first TG_ContentScroll is the carousel: six cards, with the first one, Ninja,
			// unlocked.
			TG_ContentScroll carousel = Host.FindAll<TG_ContentScroll>()[0];
			Assert.Equal(6, carousel.transform.childCount);
			Assert.Equal("Ninja", Label("HeroName"));
			Assert.Equal("1/6", Label("Page"));
			Assert.False(carousel.transform.GetChild(0).GetComponent<TG_HeroSelection>().baseLocked.activeSelf);

			// A short drag moves at least one card. The page number then picks the costume at
			// index page - 1, and that card sits within one unit of x = 0.
			Drag(-300);
			Wait(2f);
			int page = int.Parse(Label("Page").Split('/')[0]);
			Assert.True(page > 1);
			Assert.Equal(TG_CostumeManager.instance.allCostumes[page - 1].name, Label("HeroName"));
			Assert.InRange(carousel.transform.GetChild(page - 1).position.x, -1f, 1f);

			// A long drag stops at the last card, 6/6, which is locked and hides Play until it is
			// unlocked.
			Drag(-3000);
			Wait(2f);
			Assert.Equal("6/6", Label("Page"));
			TG_HeroSelection card = carousel.transform.GetChild(5).GetComponent<TG_HeroSelection>();
			Assert.True(card.baseLocked.activeSelf);
			Assert.False(Visible(carousel.playButton.gameObject));
			Assert.True(Click("Unlock"));
			Assert.False(card.baseLocked.activeSelf);
			Assert.True(card.baseUnlocked.activeSelf);
			// Unlocking writes data.tg into this test's data folder and records astronaut among
			// the unlocked ids.
			Assert.True(File.Exists(Path.Combine(TestGame.DataDir, "data.tg")));
			Assert.Contains("astronaut", TG_DataFunction.instance.gameData.unlockedCustomIds);

			Assert.True(Click("Play"));
			Wait(2f);
			Assert.Equal("InGame", Host.CurrentScene);
			Assert.Equal("astronaut", TestGame.Leader.costume.id);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void SaveLoad_UnlockedHeroAndChallengesSurviveRestart()
		{
			TestGame.InGame(1);
			UnlockLastHero();
			Assert.True(Click("Play"));
			Wait(2f);
			RunToChallengesNext();
			Assert.True(Click("Next"));
			// run100 counts the distance of the run just finished, so it must be above zero.
			int run = TG_ChallengeManager.instance.FindChallengeByID("run100").currentCounter;
			Assert.True(run > 0);

			// Passing the same DataDir restarts from the saved folder instead of a new one, so
			// these values must come back from data.tg.
			TestGame.Boot(1, TestGame.DataDir);
			Wait(2f);
			Assert.Contains(TG_CostumeManager.instance.unlockedCostumes, c => c.id == "astronaut");
			Assert.Equal(run, TG_ChallengeManager.instance.FindChallengeByID("run100").currentCounter);
			Assert.Equal(1, TG_ChallengeManager.instance.FindChallengeByID("jump10").currentCounter);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void Sound_MusicAndEffectsThroughPlay()
		{
			// A set is used because only which clips played matters, not how often.
			HashSet<string> heard = new HashSet<string>();
			System.Action<AudioSource> listen = s => { if (!s.mute) heard.Add(s.clip.name); };
			Host.SoundPlayed += listen;
			// The finally block removes the listener even when an assertion fails, so later tests
			// do not record into this set.
			try
			{
				TestGame.InGame(1);
				Assert.True(TG_SoundManager.instance.musicSource.isPlaying);
				// Two taps 0.2 seconds apart give a jump and a double jump.
				Tap();
				Wait(0.2f);
				Tap();
				TestGame.AutoRun(1.5f);
				// A coin and then a power-up are placed two units ahead so they are collected; the
				// power-up enables Ride.
				Ahead(Vars.coinPrefab, 2);
				TestGame.AutoRun(0.5f);
				Ahead(Vars.powerupPrefab, 2);
				TestGame.AutoRun(0.5f);
				Assert.True(Click("Ride"));
				// sfxSource2 plays the looping motor while riding and has stopped once no players
				// remain.
				AudioSource motor = TG_SoundManager.instance.sfxSource2;
				Assert.True(motor.isPlaying && motor.loop);
				// An enemy four units ahead, then an obstacle slightly lower, give the punch and
				// obstacle sounds.
				Ahead(Vars.GroundParent.GetComponent<TG_EnemyCreator>().enemyPrefabs[0], 4);
				TestGame.AutoRun(0.5f);
				Ahead(Vars.GroundParent.GetComponent<TG_ObstacleCreator>().obstaclePrefabs[0], 4, -0.3f);
				TestGame.AutoRun(0.5f);
				// No more jumps: the leader falls into the next gap.
				RunUntil(() => TG_PlayerManager.instance.allPlayers.Count == 0);
				Assert.False(motor.isPlaying);
				Wait(2f);
			}
			finally { Host.SoundPlayed -= listen; }
			// Every listed clip must be in heard; other clips may have played as well.
			Assert.Subset(heard, new HashSet<string> { "music", "jump", "double jump", "coin", "power-up", "motor", "punch", "obstacle", "die", "score count" });
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void BackKey_ClosesShowingAdElseQuits()
		{
			TestGame.InGame(1);
			StartApp.StartAppWrapper.showAd();
			// The first Escape closes the showing ad without quitting. The second, with no ad
			// open, requests quit.
			Key(KeyCode.Escape);
			Assert.False(StartApp.StartAppWrapper.AdShowing);
			Assert.False(Host.QuitRequested);
			Key(KeyCode.Escape);
			Assert.True(Host.QuitRequested);
		}

		[Fact]
		public void JumpAndAttackButtons_JumpOncePerPressAndAttack()
		{
			TestGame.InGame(1);
			TG_CharacterController leader = TestGame.Leader;
			// Each click jumps at most once. The first leaves the ground, the second sets
			// doubleJump, and a third in the air leaves the count at 2.
			Assert.True(Click("Jump"));
			Assert.Equal(1, TG_Statistic.instance.jumpTimesCurrent);
			Assert.True(leader.rigidBody.velocity.y > 0 && !leader.grounded);
			Assert.True(Click("Jump"));
			Assert.Equal(2, TG_Statistic.instance.jumpTimesCurrent);
			Assert.True(leader.animator.IsTriggerSet("doubleJump"));
			Assert.True(Click("Jump"));
			Assert.Equal(2, TG_Statistic.instance.jumpTimesCurrent);
			Assert.False(leader.animator.IsTriggerSet("attack"));
			Assert.True(Click("Attack"));
			Assert.True(leader.animator.IsTriggerSet("attack"));
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void Effects_GhostTrailFireTrailFillScreenAndRatio()
		{
			TestGame.InGame(1);
			// At the host's default 960 by 640 screen the scale is 2.
			Assert.Equal(2f, TG_GameManager.instance.scale);
			Wait(2f);
			// Passing true includes inactive sprites, so 15 to 25 is the whole trail. Alphas of
			// the active ones span below 0.2 to above 0.8.
			List<SpriteRenderer> ghosts = Vars.ObjectParent.GetComponentsInChildren<SpriteRenderer>(true).Where(s => s.name == "ShadowTrail").ToList();
			Assert.InRange(ghosts.Count, 15, 25);
			List<float> alphas = ghosts.Where(s => s.gameObject.activeSelf).Select(s => s.color.a).ToList();
			Assert.True(alphas.Min() < 0.2f && alphas.Max() > 0.8f);

			TG_CharacterController leader = TestGame.Leader;
			ParticleSystem fire = leader.GetComponent<TG_FireTrail>().particleFireTrail;
			// The fire trail plays only on the ground. A tap lifts the leader, and within 0.1
			// seconds it has stopped.
			Assert.True(leader.grounded && fire.isPlaying);
			Tap();
			Wait(0.1f);
			Assert.False(leader.grounded || fire.isPlaying);
			TestGame.AutoRun(2f);

			Camera cam = Camera.main;
			Transform plane = Host.FindAll<TG_FillScreen>()[0].transform;
			// The fill plane sits 0.01 beyond the near clip plane, facing the camera. Its scale
			// times 10 matches the viewport's world width and height there, because Unity's
			// built-in plane mesh is 10 units across.
			float d = cam.nearClipPlane + 0.01f;
			Assert.True(Vector3.Distance(cam.transform.position + cam.transform.forward * d, plane.position) < 1e-3f);
			Assert.True(Vector3.Distance(-cam.transform.forward, plane.up) < 1e-3f);
			Vector3 low = cam.ViewportToWorldPoint(new Vector3(0, 0, d)), high = cam.ViewportToWorldPoint(new Vector3(1, 1, d));
			Assert.Equal(high.x - low.x, plane.localScale.x * 10f, 3);
			Assert.Equal(high.y - low.y, plane.localScale.z * 10f, 3);
			Assert.Empty(Host.Errors);
		}
	}
}
