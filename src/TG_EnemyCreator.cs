/*
 * Stands between minCount and maxCount random enemies (both inclusive) on a building's roof and
 * records them in that building's enemies list.
 */
using UnityEngine;
using System.Collections.Generic;

public class TG_EnemyCreator : MonoBehaviour {
	public List<GameObject> enemyPrefabs;
	public int minCount = 0;
	public int maxCount = 2;

	public void CreateEnemies(GameObject roof, GameObject building) {
		TG_BuildingCreator.PutOnRoof(enemyPrefabs, minCount, maxCount, roof, building, building.GetComponent<TG_Building>().enemies);
	}
}
