/*
 * Rewrites the in-game HUD every frame from the statistic and player-manager singletons: distance,
 * coins, and kills toward the next hero.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TG_InGameMenuBar : MonoBehaviour {
	public Text distanceValue;
	public Text coinValue;
	public GameObject coinIcon;
	public Text enemyValue;
	bool heroesMaxed;

	public GameObject sliderFuelObject;
	public Slider sliderFuel;

	void Start () {
		
	}
	
	void Update () {
		// The distance is truncated to an int, so 12.8 shows as "12 m".
		distanceValue.text = string.Empty + (int)TG_Statistic.instance.distanceCurrent + " m";
		coinValue.text = string.Empty + TG_Statistic.instance.coinCurrent;

		if (TG_PlayerManager.instance.allPlayers.Count >= TG_PlayerManager.instance.maxHeroes) {
			enemyValue.text = "HEROES MAXED";
			heroesMaxed = true;
		}
		else {
			// When the hero count drops back below the cap after being maxed, the kill target is
			// recalculated once before the counter is shown again.
			if (heroesMaxed) {
				TG_PlayerManager.instance.CalculateEnemyNeededToBeKilledToGetNewHero(0);
				heroesMaxed = false;
			}

			enemyValue.text = string.Empty + TG_Statistic.instance.enemyKilledCountToGetNewHero + "/" + TG_Statistic.instance.enemyNeededToBeKilledToGetNewHero;
		}
	}
}
