using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Lays the theme's buildings one after another, each placed after prevBuilding. A building's pivot
/// is the top centre of its roof, and its length comes from stretching its x scale.
/// </summary>
public class TG_BuildingCreator : MonoBehaviour {
	/// <summary>
	/// The building before the one made last; TG_CreateGrounds joins the two with coins.
	/// </summary>
	[HideInInspector]
	public GameObject prevBuilding;
	public float lampSpacing = 10f;
	public float lampHeight = 4f;

	/// <summary>
	/// One copy of every ground prefab under this transform, for TG_CreateGrounds.InitPooler to pool.
	/// </summary>
	public void CreateAll() {
		List<TG_BuildingParts> parts = TG_ThemeManager.instance.currentTheme.groundPrefabs;
		for (int i = 0; i < parts.Count; i++) {
			GameObject building = Instantiate(parts[i].roof);
			building.name = parts[i].roof.name;
			building.transform.SetParent(transform, true);
		}
	}

	/// <param name="index">Index into the theme's groundPrefabs; -1 picks one at random.</param>
	/// <param name="withGap">Leaves a random gap after prevBuilding.</param>
	/// <param name="withHeightChange">Raises or lowers the roof from prevBuilding's.</param>
	/// <param name="withRandomLength">Stretches it to a random length, else keeps the prefab's.</param>
	/// <param name="inside">Marks it as an indoor level.</param>
	public GameObject CreateBuilding(int index, bool withGap, bool withHeightChange, bool withRandomLength, bool inside) {
		TG_StaticVars vars = TG_StaticVars.instance;
		List<TG_BuildingParts> parts = TG_ThemeManager.instance.currentTheme.groundPrefabs;
		if (index < 0) {
			index = Random.Range(0, parts.Count);
		}
		GameObject prefab = parts[index].roof;
		GameObject building = FromPool(prefab);
		// The pool takes a building's children back with it, its roof too, so a pooled building
		// gets a roof of its kind again.
		TG_BuildingOrganizer organizer = building.GetComponent<TG_BuildingOrganizer>();
		if (organizer.roof.transform.parent != building.transform) {
			organizer.roof = FromPool(prefab.GetComponent<TG_BuildingOrganizer>().roof);
			organizer.roof.transform.SetParent(building.transform, false);
		}
		// The newest building so far is the last child; the new one goes after it.
		prevBuilding = transform.childCount > 0 ? transform.GetChild(transform.childCount - 1).gameObject : null;
		building.transform.SetParent(transform, true);

		// Starts from the prefab's scale, since a pooled building keeps its last stretch.
		BoxCollider box = organizer.roof.GetComponent<BoxCollider>();
		Vector3 scale = prefab.transform.localScale;
		if (withRandomLength) {
			scale.x = Random.Range(vars.groundDistanceMin, vars.groundDistanceMax) / box.size.x;
		}
		building.transform.localScale = scale;

		Vector3 pos = prefab.transform.position;
		if (prevBuilding == null) {
			// The first roof starts at the left of the view, under the hero.
			pos.x = vars.worldMinXAccordingToPlayer;
			pos.y = vars.groundInitY;
		}
		else {
			TG_Building prev = prevBuilding.GetComponent<TG_Building>();
			pos.x = prev.posEnd.x;
			pos.y = prev.posEnd.y;
			if (withGap) {
				pos.x += Random.Range(vars.groundGapRangeMin, vars.groundGapRangeMax);
			}
			if (withHeightChange) {
				pos.y = ChangeHeight(pos.y);
			}
		}
		pos.x += box.bounds.size.x * 0.5f;
		building.transform.position = pos;

		Bounds bounds = box.bounds;
		TG_Building b = building.GetComponent<TG_Building>();
		b.posStart = new Vector3(bounds.min.x, bounds.max.y, pos.z);
		b.posEnd = new Vector3(bounds.max.x, bounds.max.y, pos.z);
		b.insideBuilding = inside;
		// New lists rather than Clear, so no copy can share its lists with the prefab.
		b.enemies = new List<GameObject>();
		b.obstacles = new List<GameObject>();
		return building;
	}

	/// <summary>
	/// A random rise or drop from prevY. One that would leave groundInitY +/- groundHeightDiffMax goes the
	/// other way instead, so the roofs stay in view.
	/// </summary>
	float ChangeHeight(float prevY) {
		TG_StaticVars vars = TG_StaticVars.instance;
		float diff = Random.Range(vars.groundHeightDiffMin, vars.groundHeightDiffMax);
		if (Random.Range(0, 2) == 0) {
			diff = -diff;
		}
		if (Mathf.Abs(prevY + diff - vars.groundInitY) > vars.groundHeightDiffMax) {
			diff = -diff;
		}
		return Mathf.Clamp(prevY + diff, vars.groundInitY - vars.groundHeightDiffMax, vars.groundInitY + vars.groundHeightDiffMax);
	}

	/// <summary>
	/// An indoor building: wall lamps every lampSpacing along it, lampHeight above the floor.
	/// </summary>
	public GameObject CreateInsideBuilding() {
		GameObject building = CreateBuilding(-1, true, true, true, true);
		TG_Building b = building.GetComponent<TG_Building>();
		GameObject lampPrefab = TG_StaticVars.instance.lampWallPrefab;
		for (float x = b.posStart.x + lampSpacing * 0.5f; x < b.posEnd.x; x += lampSpacing) {
			GameObject lamp = AttachToBuilding(lampPrefab, building);
			lamp.transform.position = new Vector3(x, b.posStart.y + lampHeight, lampPrefab.transform.position.z);
		}
		return building;
	}

	/// <summary>
	/// A pooled copy of prefab, or a new one, named as the prefab so the pool takes it back under
	/// that name.
	/// </summary>
	static GameObject FromPool(GameObject prefab) {
		GameObject go = TG_ObjectPooler.instance.GetGameObject(prefab.name);
		if (go == null) {
			go = Instantiate(prefab);
		}
		go.name = prefab.name;
		return go;
	}

	/// <summary>
	/// A pooled (or new) copy of prefab parented to the building. It takes the prefab's scale before
	/// parenting, so the building's stretch does not stretch it.
	/// </summary>
	public static GameObject AttachToBuilding(GameObject prefab, GameObject building) {
		GameObject item = FromPool(prefab);
		item.transform.rotation = prefab.transform.rotation;
		item.transform.localScale = prefab.transform.localScale;
		item.transform.SetParent(building.transform, true);
		return item;
	}

	/// <summary>
	/// Stands min to max random items from prefabs on the roof and lists them in into. A tenth of the
	/// roof is kept clear at each end.
	/// </summary>
	public static void PutOnRoof(List<GameObject> prefabs, int min, int max, GameObject roof, GameObject building, List<GameObject> into) {
		if (prefabs == null || prefabs.Count == 0) {
			return;
		}
		Bounds roofBounds = roof.GetComponent<Collider>().bounds;
		float margin = roofBounds.size.x * 0.1f;
		int count = Random.Range(min, max + 1);
		for (int i = 0; i < count; i++) {
			GameObject item = AttachToBuilding(prefabs[Random.Range(0, prefabs.Count)], building);
			float height = item.GetComponentInChildren<SpriteRenderer>().bounds.size.y;
			float x = Random.Range(roofBounds.min.x + margin, roofBounds.max.x - margin);
			item.transform.position = new Vector3(x, roofBounds.max.y + height * 0.5f, roof.transform.position.z);
			into.Add(item);
		}
	}
}
