using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// What TG_BuildingCreator placed: the roof's top-left and top-right corners and the items standing
/// on it.
/// </summary>
public class TG_Building : MonoBehaviour {
	public Vector3 posStart;
	public Vector3 posEnd;
	public bool insideBuilding;
	public List<GameObject> enemies = new List<GameObject>();
	public List<GameObject> obstacles = new List<GameObject>();
}
