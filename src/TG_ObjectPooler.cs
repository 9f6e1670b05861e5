/*
 * Keeps inactive GameObjects in per-name lists under poolerParent so they can be reused instead of
 * recreated.
 */
using UnityEngine;
using System.Collections.Generic;

public class TG_ObjectPooler : MonoBehaviour {
	
	public static TG_ObjectPooler instance;
	
	public GameObject poolerParent;
	
	[HideInInspector]
	public Dictionary<string, List<GameObject >> pooler;
	public int maxSize = 500;

	void Awake()
	{
		if (instance != null) {
			Destroy(instance);
		}
		
		instance = this;
		
		pooler = new Dictionary<string, List<GameObject>> ();
		
	}

	/// <summary>
	/// Drops all lists; objects already pooled stay under poolerParent but can no longer be handed
	/// out.
	/// </summary>
	public void Reset()
	{
		pooler = new Dictionary<string, List<GameObject>> ();
	}
	
	/// <summary>
	/// Deactivates the object, moves it under poolerParent and files it under its current name.
	/// Once a list holds maxSize objects, any further object is destroyed and false is returned.
	/// </summary>
	public bool SaveGameObject(GameObject go)
	{
		go.SetActive (false);
		
		go.transform.SetParent(poolerParent.transform, false);
		
		List<GameObject> inPoolList;
		
		
		if (pooler.TryGetValue (go.name, out inPoolList)) {
			
			if(inPoolList.Count < maxSize)
			{
				inPoolList.Add (go);
			}
			else {
				Destroy(go);
				return false;
			}
		}
		else {
			inPoolList = new List<GameObject>();
			inPoolList.Add(go);
			
			pooler.Add(go.name, inPoolList);
			
		}
		
		return true;
		
	}
	
	
	
	public GameObject GetGameObject(string name)
	{
		
		List<GameObject> inPoolList;
		
		
		
		if(pooler.TryGetValue(name, out inPoolList))
		{
			if(inPoolList.Count > 0)
			{
				
				// The oldest stored object comes out first. Null means no object is stored under
				// that exact name.
				GameObject go = inPoolList[0];
				inPoolList.RemoveAt(0);
			go.SetActive(true);
				
				return go;
			}
			else {
				return null;
			}
		}
		else {
			
			return null;
		}
	}

}
