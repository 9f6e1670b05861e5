using UnityEngine;

/// <summary>
/// An enemy on a roof. Knocked away when punched (TG_Knockable); every kill counts towards a new
/// hero.
/// </summary>
public class TG_EnemyController : TG_Knockable {
	public override void GotHit() {
		base.GotHit();
		TG_StaticVars.instance.PlayPunchParticleSystem(transform.position);
		TG_Statistic stat = TG_Statistic.instance;
		stat.enemyKilledCurrent++;
		stat.enemyKilledTotal++;
		stat.enemyKilledCountToGetNewHero++;

		TG_PlayerManager pm = TG_PlayerManager.instance;
		// PickRandomCostume needs an unlocked costume that no hero wears yet.
		if (stat.enemyKilledCountToGetNewHero >= stat.enemyNeededToBeKilledToGetNewHero
			&& pm.allPlayers.Count < pm.maxHeroes
			&& TG_CostumeManager.instance.unlockedCostumes.Count > pm.allPlayers.Count) {
			ShowNewHero();
		}
	}

	/// <summary>
	/// Pauses the game on the new-hero prompt; its button calls TG_StaticVars.CreateNewHero.
	/// </summary>
	void ShowNewHero() {
		TG_PlayerManager.instance.PickRandomCostume();
		TG_NewHeroJoins newHero = TG_StaticVars.instance.newHeroJoinsUI;
		newHero.ChangeHero();
		newHero.uiAnimation.FadeIn();
		Time.timeScale = 0;
		// The hero joins only after the button, so the next target counts it already.
		TG_PlayerManager.instance.CalculateEnemyNeededToBeKilledToGetNewHero(1);
	}
}
