/*
 * Play tests that drive the whole game frame by frame through the host: boot and save/load, the
 * title screen, running and jumping, level building, hazards, pickups, joining heroes, the
 * challenges screen and the result screen. TestGame boots a seed or enters play, Player taps,
 * waits, clicks buttons by label and reads the printed screen, and Host.RunFrame advances a single
 * frame. The tests read and overwrite the game's singletons and Vars statics directly to set up a
 * case quickly. Every test ends by asserting that Host.Errors is empty.
 */
using System.Collections.Generic;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	public partial class PlayTests
	{
		static TG_Statistic Stats => TG_Statistic.instance;
		/// <summary>
		/// A live list: its count drops when a hero dies and grows when one joins, so indexes such
		/// as Heroes[2] depend on the calls made before them.
		/// </summary>
		static List<GameObject> Heroes => TG_PlayerManager.instance.allPlayers;

		/// <summary>
		/// Adds one hero straight away, without killing enemies, by making these three game calls
		/// in this order.
		/// </summary>
		static void NewHero()
		{
			TG_PlayerManager.instance.PickRandomCostume();
			Vars.CreateNewHero();
			TG_PlayerManager.instance.CalculateEnemyNeededToBeKilledToGetNewHero();
		}

		// Seed 2's hero dies after about 15 m; the challenges screen follows.
		static void PlayUntilDeath()
		{
			// The tap starts the run; 30 s is far past the death, so the challenges screen has
			// already begun.
			TestGame.InGame(2);
			Player.Tap();
			TestGame.AutoRun(30f);
		}

		[Fact]
		public void Boot_LoadsSaveAndKeepsManagers()
		{
			TestGame.Boot(1);
			Host.RunFrame();
			// Marks the first challenge so the reloaded value can be compared after the second
			// boot.
			TG_ChallengeManager.instance.currentChallenges[0].currentCounter = 42;
			TG_SaveLoad.Save();
			// The second boot is given TestGame.DataDir, so the value saved just above is loaded
			// again.
			TestGame.Boot(1, TestGame.DataDir);
			Host.RunFrame();
			Assert.Equal(42, TG_ChallengeManager.instance.currentChallenges[0].currentCounter);
			// Collected before the scene change; the Unity null check in the All below then fails
			// for any of them destroyed by the load.
			Component[] kept = { TG_GameManager.instance, TG_SoundManager.instance, TG_CostumeManager.instance, TG_DataFunction.instance,
				TG_Statistic.instance, TG_ChallengeManager.instance, TG_ThemeManager.instance, TG_MobileManager.instance, TG_Transition.instance };
			Image fade = TG_Transition.instance.GetComponent<Image>();
			Player.Wait(0.3f);
			Assert.Equal("Boot", Host.CurrentScene);
			// At 0.3 s the scene is still Boot and the transition image is still mostly opaque.
			Assert.True(fade.color.a > 0.4f);
			Player.Wait(1f);
			Assert.Equal("InGame", Host.CurrentScene);
			Assert.All(kept, c => Assert.True(c != null));
			// Once the transition is over its image is switched off.
			Assert.False(fade.enabled);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void GameStart_CreatesHeroLevelAndMainMenu()
		{
			TestGame.Boot(1);
			Host.RunFrame();
			// Chosen before the 2 s wait, so the first hero created already wears this costume.
			TG_Costume robot = TG_CostumeManager.instance.allCostumes[2];
			TG_CostumeManager.instance.selectedCostume = robot;
			Player.Wait(2f);
			Assert.Same(robot, Assert.Single(Heroes).GetComponent<TG_CharacterController>().costume);
			Assert.Equal("BackgroundCity(Clone)", Vars.CanvasBackgroundParent.transform.GetChild(0).name);
			foreach (GameObject layer in new[] { Vars.Background0Parent, Vars.Background1Parent, Vars.Background2Parent, Vars.CloudParent, Vars.ForegroundParent, Vars.GroundParent })
				Assert.True(layer.transform.childCount > 0, layer.name);
			Assert.Contains("[MainMenu] \"ROOFTOP HEROES\" \"TOUCH TO START\"  buttons: Hero, Settings", Player.Look());
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void Run_TapJumpsDoubleJumpsAcceleratesAndHudFollows()
		{
			// The first tap starts the run and jumps; the second, made while airborne, is the
			// double jump heard in the look.
			TestGame.InGame(5);
			Player.Tap();
			Player.Wait(0.1f);
			Assert.False(TestGame.Leader.grounded);
			Player.Tap();
			Player.Wait(0.3f);
			string look = Player.Look();
			Assert.Contains("sounds since last look: jump, double jump", look);
			Assert.DoesNotContain("TOUCH TO START", look);
			// After 9 s of play the hero has reached full speed and the HUD shows the whole metres
			// run; the camera stays 8 units ahead of the hero, compared to three decimals.
			TestGame.AutoRun(9f);
			TG_CharacterController cc = TestGame.Leader;
			Assert.Equal(cc.hSpeedMax, cc.hSpeed);
			Assert.True(Stats.distanceCurrent > 100f);
			Assert.Equal((int)Stats.distanceCurrent + " m", Vars.inGameMenuBar.distanceValue.text);
			Assert.Equal("0/5", Vars.inGameMenuBar.enemyValue.text);
			Assert.Equal(cc.transform.position.x + 8f, Camera.main.transform.position.x, 3);
			Assert.Equal(2, Vars.difficulty);
			Assert.Equal(3.2f, Vars.groundGapRangeMin, 3);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void Level_BuildingsMadeAheadRecycledDecoratedAndIndoor()
		{
			TestGame.Boot(13);
			while (Host.CurrentScene != "InGame") Host.RunFrame();
			// Before TG_CreateGrounds.Start reads it: an indoor level every 3 s.
			Vars.insideBuildingAppearsEveryMin = Vars.insideBuildingAppearsEveryMax = 3f;
			Player.Wait(2f);
			Transform grounds = Vars.GroundParent.transform, sky = Vars.Background0Parent.transform;
			Transform firstSky = sky.GetChild(0);
			Player.Tap();
			HashSet<GameObject> made = new HashSet<GameObject>();
			HashSet<string> placed = new HashSet<string>();
			bool indoor = false, enemy = false, obstacle = false;
			// Twenty samples 0.5 s apart; each sample records each building object and its start
			// x, so one object seen at two positions counts twice in placed.
			for (int i = 0; i < 20; i++)
			{
				TestGame.AutoRun(0.5f);
				foreach (Transform t in grounds)
				{
					TG_Building b = t.GetComponent<TG_Building>();
					made.Add(t.gameObject);
					placed.Add(t.GetInstanceID() + "@" + (int)b.posStart.x);
					indoor |= b.insideBuilding;
					enemy |= b.enemies.Count > 0;
					obstacle |= b.obstacles.Count > 0;
				}
			}
			// More positions than objects means some building was moved forward rather than made
			// new.
			Assert.True(placed.Count > made.Count);
			// The newest building ends more than 25 units ahead of the leader.
			Assert.True(grounds.GetChild(grounds.childCount - 1).GetComponent<TG_Building>().posEnd.x > TestGame.Leader.transform.position.x + 25f);
			Assert.True(indoor && enemy && obstacle);
			Assert.NotNull(Vars.ObjectParent.GetComponentInChildren<TG_CoinsController>());
			// The sky piece first in line at the start is no longer first.
			Assert.NotSame(firstSky, sky.GetChild(0));
			// Each foreground piece, shown or hidden, starts one width after the one before it.
			Transform fore = Vars.ForegroundParent.transform;
			for (int i = 1; i < fore.childCount; i++)
				Assert.Equal(fore.GetChild(i - 1).position.x + 8f, fore.GetChild(i).position.x, 3);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void Hazards_ObstacleWallAndFallKillOrShieldHeroes()
		{
			TestGame.InGame(5);
			NewHero();
			NewHero();
			Player.Tap();
			TestGame.AutoRun(6f);
			GameObject crate = Vars.GroundParent.GetComponent<TG_ObstacleCreator>().obstaclePrefabs[0];
			TG_CharacterController last = Heroes[2].GetComponent<TG_CharacterController>(), first = TestGame.Leader;
			// A crate right in front of the last, newly joined hero leaves it alive and
			// invincible, so all three heroes remain.
			Object.Instantiate(crate, last.transform.position + new Vector3(0.5f, 0, 0), Quaternion.identity);
			Player.Wait(0.1f);
			Assert.True(last.invincible && !last.dead && Heroes.Count == 3);
			// A crate ahead of the leader kills it; the next hero takes the lead and is
			// invincible.
			Ahead(crate, 1f);
			Player.Wait(0.1f);
			Assert.True(first.dead && Heroes.Count == 2);
			Assert.True(TestGame.Leader != first && TestGame.Leader.invincible);
			bool hidden = false;
			// The new leader blinks: in 20 frames its sprite is hidden at least once.
			for (int i = 0; i < 20; i++, Host.RunFrame()) hidden |= !TestGame.Leader.GetComponentInChildren<SpriteRenderer>().enabled;
			Assert.True(hidden);
			TG_GameManager.instance.Jump();
			Player.Wait(0.1f);
			// A roof placed ahead as a wall stops the leader, within 30 frames, left of its edge.
			Bounds wall = Ahead(TG_ThemeManager.instance.currentTheme.groundPrefabs[0].roof, 6.5f, 4f).GetComponentInChildren<Collider>().bounds;
			bool stopped = false;
			for (int i = 0; i < 30; i++, Host.RunFrame()) stopped |= !TestGame.Leader.isMoving;
			Assert.True(stopped && TestGame.Leader.transform.position.x < wall.min.x);
			// With the leader on the roof, the follower drawn after it into the wall is lifted onto the roof.
			Transform follower = Heroes[1].transform;
			TestGame.Leader.transform.position = new Vector3(wall.min.x + 2f, wall.max.y + 1f, 0);
			Player.Wait(0.1f);
			Assert.True(follower.position.y > wall.max.y);
			// Each frame the leader drops 100 units until no hero is left, and the challenges
			// screen follows.
			while (Heroes.Count > 0)
			{
				TestGame.Leader.transform.position += new Vector3(0, -100, 0);
				Host.RunFrame();
			}
			Player.Wait(0.5f);
			Assert.Contains("[Challenges]", Player.Look());
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void Pickups_CoinCountsAndMotorbikeRunsItsCourse()
		{
			TestGame.InGame(1);
			Player.Tap();
			TestGame.AutoRun(4f);
			NewHero();
			// A coin ahead is taken at once: run and total counts become 1 and the HUD shows it.
			Ahead(Vars.coinPrefab, 1f);
			Player.Wait(0.1f);
			Assert.True(Stats.coinCurrent == 1 && Stats.coinTotal == 1 && Vars.inGameMenuBar.coinValue.text == "1");
			// The power-up pauses the game and shows the Ride prompt.
			Ahead(Vars.powerupPrefab, 1f);
			Player.Wait(0.4f);
			Assert.Contains("(paused)", Player.Look());
			// A second press while the prompt fades out does not double the speed again.
			Assert.True(Player.Click("Ride") && Player.Click("Ride"));
			TG_CharacterController cc = TestGame.Leader;
			// Riding sets the speed to 28 and the animator's bike flag.
			Assert.True(cc.hSpeed == 28f && cc.animator.GetBool("bike"));
			TestGame.AutoRun(4f);
			// After 4 s on the bike the fuel slider is down to about 0.6.
			Assert.InRange(Vars.inGameMenuBar.sliderFuel.value, 0.55f, 0.65f);
			int kills = Stats.enemyKilledCurrent;
			TG_EnemyController enemy = Ahead(Vars.GroundParent.GetComponent<TG_EnemyCreator>().enemyPrefabs[0], 1.2f).GetComponent<TG_EnemyController>();
			Player.Wait(0.1f);
			// On the bike an enemy ahead is knocked out: it can no longer hit and the kill count
			// rises.
			Assert.True(!enemy.canHit && Stats.enemyKilledCurrent > kills);
			// Steps one frame at a time, for at most 600 frames, until the power-up ends.
			for (int i = 0; i < 600 && TG_PlayerManager.instance.powerUpOn; i++) TestGame.AutoRun(Host.FrameTime);
			// Afterwards the top speed is 14 again, every hero is invincible and a ParticleBoom
			// plays.
			Assert.True(cc.hSpeedMax == 14f && !cc.animator.GetBool("bike"));
			Assert.All(Heroes, h => Assert.True(h.GetComponent<TG_CharacterController>().invincible));
			Assert.Contains(Vars.ObjectParent.GetComponentsInChildren<ParticleSystem>(), p => p.name == "ParticleBoom" && p.isPlaying);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void NewHero_JoinsAheadFollowsAndMaxes()
		{
			TestGame.InGame(5);
			Player.Tap();
			TestGame.AutoRun(2f);
			Vars.GivePlayerPowerUp();
			// Lowered so that the one enemy placed ahead brings up the join prompt, as the next
			// asserts check.
			Stats.enemyKilledCountToGetNewHero = 4;
			Ahead(Vars.GroundParent.GetComponent<TG_EnemyCreator>().enemyPrefabs[0], 1.2f);
			Player.Wait(0.4f);
			Assert.Contains("(paused)", Player.Look());
			Assert.Contains("A NEW HERO JOINS!", Player.Look());
			TG_Costume picked = TG_PlayerManager.instance.lastCostumePicked;
			Assert.NotSame(TestGame.Leader.costume, picked);
			Assert.True(Player.Click("Join"));
			TG_CharacterController hero = Heroes[1].GetComponent<TG_CharacterController>();
			Assert.Same(picked, hero.costume);
			// The new hero appears more than 14 units ahead of the leader, then after 2 s trails
			// it by 1.5.
			Assert.True(hero.transform.position.x > TestGame.Leader.transform.position.x + 14f);
			TestGame.AutoRun(2f);
			Assert.Equal(TestGame.Leader.transform.position.x - 1.5f, hero.transform.position.x, 3);
			float jumpX = TestGame.Leader.transform.position.x;
			TG_GameManager.instance.Jump();
			Player.Wait(0.3f);
			// The follower records the leader's jump x to jump at the same spot.
			Assert.Contains(jumpX, hero.jumpPosX);
			// Three more heroes make five, and the HUD shows HEROES MAXED instead of a kill count.
			NewHero();
			NewHero();
			NewHero();
			Player.Wait(0.1f);
			Assert.Equal("HEROES MAXED", Vars.inGameMenuBar.enemyValue.text);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void Challenges_CountUpCompleteReplaceAndGoToResult()
		{
			PlayUntilDeath();
			// Progress from earlier runs: one jump short of "Jump 10 times".
			TG_Challenge jumps = TG_ChallengeManager.instance.currentChallenges[2];
			jumps.currentCounter = 9;
			TG_ChallengesScreen screen = Vars.challengesScreen;
			HashSet<string> counted = new HashSet<string>();
			bool check = false, bonus = false;
			// Up to 900 frames until Next shows; frames before the three challenge rows exist are
			// skipped, the rest collect the first row's counting text, whether the jump row gets
			// its check and whether the bonus text appears.
			for (int i = 0; i < 900 && !Player.Visible(screen.nextButton.gameObject); i++, Host.RunFrame())
			{
				if (screen.challengeScriptsCurrent == null || screen.challengeScriptsCurrent.Count < 3) continue;
				counted.Add(screen.challengeScriptsCurrent[0].currentProgress.text);
				check |= screen.challengeScriptsCurrent[2].checkedBox.activeInHierarchy;
				bonus |= Player.Look().Contains("\"+" + jumps.bonusCoin + "\"");
			}
			int d = (int)Stats.distanceCurrent;
			Assert.True(counted.Count > 3 && check && bonus && jumps.completed);
			Assert.Contains($"\"Run 100 m\" \"{d}/100\"", Player.Look());
			Assert.Contains("\"Punch 5 enemies\" \"0/5\"", Player.Look());
			// The total coins include the completed challenge's bonus.
			Assert.Equal(Stats.coinCurrent + jumps.bonusCoin, Stats.coinTotal);
			// The run's whole metres go to the best_distance leaderboard.
			Assert.Equal(d, UM_GameServices.LastScores["best_distance"]);
			Assert.True(Player.Click("Next"));
			Assert.Contains("[Result]", Player.Look());
			// Going to the result screen leaves a save file in the data folder.
			Assert.True(System.IO.File.Exists(System.IO.Path.Combine(TestGame.DataDir, "data.tg")));
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void Result_CountsUpBestAndDestinationThenPrincess()
		{
			PlayUntilDeath();
			for (int i = 0; i < 900 && !Player.Visible(Vars.challengesScreen.nextButton.gameObject); i++) Host.RunFrame();
			// Set before Next; the result screen then shows a new best equal to this run.
			Stats.distanceLast = 90;
			Assert.True(Player.Click("Next"));
			TG_ResultScreen r = Vars.resultScreen;
			// Exactly one ad is asked for: either an interstitial request or a StartApp ad
			// showing.
			Assert.Equal(1, UM_AdManager.ShowRequests + (StartApp.StartAppWrapper.AdShowing ? 1 : 0));
			Assert.Contains(r.titleText.text, r.arrayTitle);
			HashSet<string> counted = new HashSet<string>();
			// Collects the counting distance text until the princess screen opens, at most 300
			// frames.
			for (int i = 0; i < 300 && !Vars.princessScreen.gameObject.activeSelf; i++, Host.RunFrame()) counted.Add(r.distanceText.text);
			int d = (int)Stats.distanceCurrent;
			Assert.True(counted.Count > 3 && r.newBest.enabled);
			Assert.Equal(d + " m", r.bestDistanceText.text);
			Assert.Equal("" + Stats.coinCurrent, r.coinsEarned.text);
			Assert.Equal("0/150", r.destinationValue.text);
			// After 2.5 s the full button row and the princess message are on screen.
			Player.Wait(2.5f);
			string look = Player.Look();
			Assert.Contains("buttons: Next, Back, Hero, Share, Settings, Gift, Ad, Gatcha", look);
			Assert.Contains("[Princess] \"YOU SAVED THE PRINCESS!\"", look);
			Assert.Empty(Host.Errors);
		}
	}
}
