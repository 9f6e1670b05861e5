// Test helpers: start the example's scenes fresh, steer the leader like a careful player, and
// read what a player would see.
using System.IO;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	static class TestGame
	{
		public static string DataDir;

		/// <summary>A new world at "Boot" with an empty save folder (or the one given, to restart).</summary>
		public static void Boot(int seed = 1, string dataDir = null)
		{
			Random.InitState(seed);
			if (dataDir == null)
			{
				dataDir = Path.Combine(Path.GetTempPath(), "tg-tests", System.Guid.NewGuid().ToString("N"));
				TG_SaveLoad.savedGames.Clear();
			}
			DataDir = dataDir;
			Host.Output = null;
			Player.Start(dataDir);
		}

		/// <summary>Boot, then wait for "InGame" and for the main menu to finish showing.</summary>
		public static void InGame(int seed = 1)
		{
			Boot(seed);
			Player.Wait(2f);
			Assert.Equal("InGame", Host.CurrentScene);
		}

		public static TG_CharacterController Leader => TG_PlayerManager.instance.mainCharControl;

		/// <summary>
		/// Runs frames; the leader jumps (by the on-screen Jump button's call) at a roof's end or in
		/// front of an obstacle or enemy, and again at the top of the jump when the gap is wide.
		/// </summary>
		public static void AutoRun(float seconds)
		{
			int frames = Mathf.RoundToInt(seconds / Host.FrameTime);
			for (int i = 0; i < frames && TG_PlayerManager.instance.allPlayers.Count > 0; i++)
			{
				TG_CharacterController cc = Leader;
				if (cc != null && !cc.dead && NeedsJump(cc)) TG_GameManager.instance.Jump();
				Host.RunFrame();
			}
		}

		static bool NeedsJump(TG_CharacterController cc)
		{
			float x = cc.transform.position.x, speed = Mathf.Max(cc.rigidBody.velocity.x, 1f);
			float ahead = x + speed * 0.15f + 0.6f;
			foreach (Transform b in TG_StaticVars.instance.GroundParent.transform)
			{
				TG_Building building = b.GetComponent<TG_Building>();
				if (x >= building.posStart.x - 0.5f && x <= building.posEnd.x)
				{
					if (cc.grounded && ahead > building.posEnd.x) return true;
					foreach (GameObject o in building.obstacles) if (Blocks(o, x, speed) && cc.grounded) return true;
					foreach (GameObject o in building.enemies) if (!TG_PlayerManager.instance.powerUpOn && Blocks(o, x, speed) && cc.grounded) return true;
				}
				if (!cc.grounded && cc.rigidBody.velocity.y < 0 && x < building.posStart.x && x + speed * 0.5f < building.posStart.x && x > building.posStart.x - 15f) return true;
			}
			return false;
		}

		static bool Blocks(GameObject o, float x, float speed)
		{
			if (o == null || !o.activeInHierarchy || !o.GetComponent<Collider>().enabled) return false;
			float d = o.transform.position.x - x;
			return d > 0 && d < speed * 0.25f + 1.2f;
		}

		public static bool Click(string name)
		{
			return Player.Click(name);
		}
	}
}
