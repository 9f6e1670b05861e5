/*
 * Checks game rules by setting state directly on singletons, running frames, and comparing exact
 * results. The rules covered are difficulty growth with distance, screen scaling, pooling,
 * succession after the leader dies, challenge saving and replacement, destination progress, and
 * carousel snapping. Each test boots a new world through TestGame first. Restart tests pass
 * TestGame.DataDir so the second Boot reads the folder the first one saved into.
 */
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class RuleTests
	{
		/// <summary>
		/// Used with Select to turn each entry of allPlayers into its controller.
		/// </summary>
		static TG_CharacterController C(GameObject g) => g.GetComponent<TG_CharacterController>();

		[Fact]
		public void Difficulty_StepsWithDistanceWithinCapsAndFloors()
		{
			TestGame.InGame(1);
			TG_StaticVars v = TG_StaticVars.instance;
			// Wider than the heights allow, so the height minimum hits its floor of 0.
			v.diffHeightDiffRangeMax = 4;
			Player.Tap();
			// Values are rounded to three decimals so float noise does not break the exact array
			// comparisons.
			double[] R() => new double[] { v.difficulty, v.groundGapRangeMin, v.groundGapRangeMax, v.groundHeightDiffMin, v.groundHeightDiffMax,
				v.groundDistanceMin, v.groundDistanceMax, v.insideBuildingAppearsEveryMin, v.insideBuildingAppearsEveryMax }.Select(x => System.Math.Round(x, 3)).ToArray();
			// Each Wait(1) lets the game recompute from the new distance. The two expected rows
			// trace distance 150 and distance 5000 through the same nine values.
			TG_Statistic.instance.distanceCurrent = 150;
			Player.Wait(1);
			Assert.Equal(new[] { 2, 3.2, 6.2, 0, 1.6, 24, 44, 19, 29 }, R());
			TG_Statistic.instance.distanceCurrent = 5000;
			Player.Wait(1);
			Assert.Equal(new double[] { 51, 6, 9, 0, 2.5, 15, 25, 10, 15 }, R());
			Assert.Empty(Host.Errors);
		}

		/// <summary>
		/// In both rows scale equals the smaller of scaleX and scaleY: 3.375 for 1920 by 1080 and
		/// 2.5 for 1200 by 1200. The rounded values drop the fraction, so 3.75 gives 3.
		/// </summary>
		[Theory]
		[InlineData(1920, 1080, 3.375, 4, 3.375, 3, 4, 3)]
		[InlineData(1200, 1200, 2.5, 2.5, 3.75, 2, 2, 3)]
		public void CalculateRatio_FitsReferenceScreenInside(int w, int h, double s, double sx, double sy, int r, int rx, int ry)
		{
			Host.ScreenWidth = w;
			Host.ScreenHeight = h;
			try
			{
				TestGame.Boot(1);
				TG_GameManager g = TG_GameManager.instance;
				Assert.Equal(new[] { s, sx, sy }, new double[] { g.scale, g.scaleX, g.scaleY });
				Assert.Equal(new[] { r, rx, ry }, new[] { g.scaleRounded, g.scaleXRounded, g.scaleYRounded });
			}
			finally
			{
				// The default 960 by 640 is restored even on failure, because the Host size stays
				// set for later tests.
				Host.ScreenWidth = 960;
				Host.ScreenHeight = 640;
			}
		}

		[Fact]
		public void ObjectPooler_ReturnsByNameOldestFirstAndDestroysWhenFull()
		{
			TestGame.InGame(1);
			TG_ObjectPooler pool = TG_ObjectPooler.instance;
			// With maxSize 2 the third save is refused. The refused object is gone after the next
			// frame, so c then compares equal to null.
			pool.maxSize = 2;
			GameObject a = new GameObject("Pooled"), b = new GameObject("Pooled"), c = new GameObject("Pooled");
			Assert.True(pool.SaveGameObject(a));
			Assert.True(pool.SaveGameObject(b));
			Assert.False(pool.SaveGameObject(c));
			// A saved object is deactivated and reparented under poolerParent.
			Assert.False(a.activeSelf);
			Assert.Same(pool.poolerParent.transform, a.transform.parent);
			Host.RunFrame();
			Assert.True(c == null);
			// Get returns the oldest object with that name first and reactivates it. It returns
			// null once that name is used up or was never saved.
			Assert.Same(a, pool.GetGameObject("Pooled"));
			Assert.True(a.activeSelf);
			Assert.Same(b, pool.GetGameObject("Pooled"));
			Assert.Null(pool.GetGameObject("Pooled"));
			Assert.Null(pool.GetGameObject("Unknown"));
		}

		[Fact]
		public void ChangeRole_NextHeroLeadsAndEachFollowsTheOneBefore()
		{
			TestGame.InGame(1);
			Player.Tap();
			TestGame.AutoRun(1);
			TG_PlayerManager pm = TG_PlayerManager.instance;
			// Three heroes are added, one per second of auto-running, so four are alive before the
			// crate.
			for (int i = 0; i < 3; i++)
			{
				pm.PickRandomCostume();
				TG_StaticVars.instance.CreateNewHero();
				TestGame.AutoRun(1);
			}
			TG_CharacterController old = TestGame.Leader;
			// A crate 1.5 units ahead and slightly raised kills the leader within 0.1 seconds.
			GameObject crate = Object.Instantiate(Host.FindAll<TG_ObstacleCreator>()[0].obstaclePrefabs[0]);
			crate.transform.position = old.transform.position + new Vector3(1.5f, 0.2f, 0);
			Host.RunSeconds(0.1f);
			Assert.True(old.dead);
			TG_CharacterController[] h = pm.allPlayers.Select(C).ToArray();
			Assert.Equal(3, h.Length);
			// The new leader is invincible, keeps the trigger collider and is the camera target.
			// Each hero after it follows the one before and has no trigger collider.
			Assert.True(h[0].leader && h[0].invincible && h[0].triggerCollider.activeSelf);
			Assert.Same(h[0].gameObject, TG_CameraFollowTarget.instance.target);
			for (int i = 1; i < 3; i++)
			{
				Assert.False(h[i].leader || h[i].triggerCollider.activeSelf);
				Assert.Same(h[i - 1].gameObject, h[i].whoToFollow);
			}
			TestGame.AutoRun(1);
			// After a second the third hero trails the second by 1.5 units in x, to two decimals.
			Assert.Equal(h[1].transform.position.x - 1.5f, h[2].transform.position.x, 2);
			// Once the dead leader is gone, the scrolling layers go on moving with the new leader.
			TestGame.AutoRun(5);
			Assert.True(old == null);
			// After the old leader is destroyed, all five layers must still move left by more than
			// 0.1 in one second.
			TG_CreateAnotherOnTheEnd[] layers = Host.FindAll<TG_CreateAnotherOnTheEnd>().ToArray();
			float[] layerX = layers.Select(l => l.transform.position.x).ToArray();
			TestGame.AutoRun(1);
			Assert.Equal(5, layers.Length);
			Assert.All(layers.Select((l, i) => l.transform.position.x - layerX[i]), dx => Assert.True(dx < -0.1f));
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void SaveLoad_RestoresKnownChallengesAndRefillsUnknownSlot()
		{
			TestGame.InGame(1);
			TG_ChallengeManager cm = TG_ChallengeManager.instance;
			TG_Challenge bike = cm.FindChallengeByID("bike1");
			bike.completed = true;
			bike.currentCounter = 1;
			cm.FindChallengeByID("jump10").currentCounter = 7;
			// currentChallenges is changed in place: slot 2 becomes punch5, slots 0 and 1 swap,
			// and the new slot 0 gets an id that is unknown after the restart.
			TG_Challenge[] cur = cm.currentChallenges;
			cur[2] = cm.FindChallengeByID("punch5");
			(cur[0], cur[1]) = (cur[1], cur[0]);
			// An id that the next start no longer knows.
			cur[0].id = "coins10old";
			// The state is saved before Boot so the restart reads it back from DataDir.
			TG_SaveLoad.Save();
			TestGame.Boot(1, TestGame.DataDir);
			Player.Wait(0.1f);
			cm = TG_ChallengeManager.instance;
			cur = cm.currentChallenges;
			Assert.Equal(new[] { "run100", "punch5" }, new[] { cur[1].id, cur[2].id });
			Assert.Equal(7, cm.FindChallengeByID("jump10").currentCounter);
			Assert.True(cm.FindChallengeByID("bike1").completed);
			Assert.Equal(1, cm.FindChallengeByID("bike1").currentCounter);
			// The slot with the unknown id is refilled with a different, uncompleted challenge,
			// while the known counters and completion flags come back unchanged.
			Assert.False(cur[0].completed);
			Assert.DoesNotContain(cur[0].id, new[] { "run100", "punch5", "coins10old" });
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void Challenges_CountThisRunCompleteAndReplace()
		{
			TestGame.InGame(1);
			TG_ChallengeManager cm = TG_ChallengeManager.instance;
			// This run's counts are added to the stored ones. jump10 shows 3 + 4 = 7/10, and 12
			// coins complete coins10 with its counter held at 10.
			cm.FindChallengeByID("jump10").currentCounter = 3;
			TG_Statistic.instance.coinCurrent = 12;
			TG_Statistic.instance.jumpTimesCurrent = 4;
			TG_StaticVars.instance.challengesScreen.FadeIn();
			Player.Wait(6);
			Assert.Contains("\"Run 100 m\" \"0/100\" \"Punch 5 enemies\" \"0/5\" \"Jump 10 times\" \"7/10\"  buttons: Next", Player.Look());
			TG_Challenge coins = cm.FindChallengeByID("coins10");
			Assert.True(coins.completed);
			Assert.Equal(10, coins.currentCounter);
			TG_Challenge run = cm.currentChallenges[0];
			// Passing an uncompleted challenge leaves its slot as it is. Once run is completed,
			// passing it replaces it, which puts bike1 in slot 0.
			cm.ReassignCounter(cm.currentChallenges[2]);
			run.completed = true;
			cm.ReassignCounter(run);
			Assert.Equal(new[] { "bike1", "punch5", "jump10" }, cm.currentChallenges.Select(c => c.id));
			Assert.Empty(Host.Errors);
		}

		/// <summary>
		/// Counter 2 with 250 last reaches the destination: it shows 0/250, distanceLast resets to
		/// 0, the counter becomes 3 and the princess screen opens. Counter 0 with 40 shows 40/100
		/// and changes nothing.
		/// </summary>
		[Theory]
		[InlineData(2, 250, "0/250", true)]
		[InlineData(0, 40, "40/100", false)]
		public void ResultScreen_DestinationProgress(int counter, float last, string shown, bool reached)
		{
			TestGame.Boot(1);
			TG_Statistic st = TG_Statistic.instance;
			st.destinationCounter = counter;
			Player.Wait(2);
			st.distanceLast = last;
			TG_StaticVars.instance.resultScreen.FadeIn();
			Player.Wait(5);
			Assert.Equal(shown, TG_StaticVars.instance.resultScreen.destinationValue.text);
			Assert.Equal(reached ? 0 : last, st.distanceLast);
			Assert.Equal(reached ? counter + 1 : counter, st.destinationCounter);
			Assert.Equal(reached, TG_StaticVars.instance.princessScreen.gameObject.activeSelf);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void HeroCarousel_SnapsToNearestCardAndStopsAtEnds()
		{
			TestGame.InGame(1);
			Assert.True(Player.Click("Hero"));
			Player.Wait(2);
			TG_ContentScroll cards = Host.FindAll<TG_ContentScroll>()[0];
			// Card i counts as centred when its x is 0 to one decimal and the page reads i+1 of 6.
			void Centred(int i)
			{
				Assert.Equal(0, cards.transform.GetChild(i).position.x, 1);
				Assert.Equal((i + 1) + "/6", cards.pageNumberText.text);
			}
			Player.Drag(-200);
			Player.Wait(3);
			Centred(1);
			// A small drag that leaves the same card nearest snaps it back to the centre.
			Player.Drag(-20);
			Player.Wait(3);
			Centred(1);
			// Large drags either way stop at the first or last card, checked without a wait.
			Player.Drag(3000);
			Centred(0);
			Player.Drag(-30000);
			Centred(5);
			Assert.Empty(Host.Errors);
		}
	}
}
