/*
 * Holds a costume's shop data: id, texts, in-game and real prices, lock state, rarity and two
 * prefabs.
 */
using UnityEngine;

public class TG_Costume : MonoBehaviour {
	public string id;
	public string name;
	public string desc;
	public int priceInGame;
	public string priceReal;
	public bool isLocked=true;
	public float rarity=0;
	public GameObject costumeSelectionPrefab;
	public GameObject costumePrefab;

	public TG_Costume ()
    {
    }

    void Start()
    {
    }
    void Update()
    {
    }
}
