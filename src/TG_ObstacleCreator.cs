/*
 * Delegates obstacle placement to TG_BuildingCreator.PutOnRoof, passing its prefabs, count range,
 * the roof, the building and that building's TG_Building obstacles list.
 */
using UnityEngine;
using System.Collections.Generic;

public class TG_ObstacleCreator : MonoBehaviour {
	public List<GameObject> obstaclePrefabs;
	public int minCount = 0;
	public int maxCount = 2;

	public void CreateObstacles(GameObject roof, GameObject building) {
		TG_BuildingCreator.PutOnRoof(obstaclePrefabs, minCount, maxCount, roof, building, building.GetComponent<TG_Building>().obstacles);
	}
}
