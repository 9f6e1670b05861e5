using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Artwork set for a single theme; the creators read their prefab lists from the current theme.
/// </summary>
public class TG_Theme : MonoBehaviour
{
	/// <summary>
	/// The lock state: false - unlocked by default;true - needs some sort of action;buying etc.
	/// </summary>
	public bool isLocked;
	public string id;
	/// <summary>
	/// Hides Object.name on this component.
	/// </summary>
	public string name;
	public int priceInGame;
	public string priceReal;
	public float rarity;

	[HideInInspector]
	public GameObject background;
	public GameObject backgroundPrefab;
	public List<TG_BuildingParts> groundPrefabs;
	public List<GameObject> building0ParallaxPrefab;
	public List<GameObject> building1ParallaxPrefab;
	public List<GameObject> building2ParallaxPrefab;
	public List<GameObject> cloudPrefabs;
	public List<GameObject> birdPrefabs;
	public List<GameObject> fencePrefabs;
	public List<GameObject> bgObjectPrefabs;
	public List<GameObject> foregroundPrefabs;
	public bool isActive = true;

	// Use this for initialization
	void Awake()
	{
		
	}

	public void CreateBackground()
	{
		background = GameObject.Instantiate(backgroundPrefab);
		background.transform.SetParent(TG_StaticVars.instance.CanvasBackgroundParent.transform, false);
	}

	public void CreateGrounds()
	{
		
	}

	GameObject GetRandomGround()
	{
		int groundCounter = groundPrefabs.Count;
		int randIndex = Random.Range(0, groundCounter);
		// Returns only the roof part of a random ground set; an empty groundPrefabs list throws.
		return groundPrefabs[randIndex].roof;
	}

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}
}
