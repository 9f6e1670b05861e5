/*
 * Leaves fading copies of a sprite behind a moving object. Every repeatEvery seconds, Update
 * places a copy at rootTransform's position and scale showing the sprite's current frame. It then
 * lowers each copy's alpha by alphaDecrement per second. Copies that reach zero alpha are
 * deactivated and kept for reuse, and SpawnTrailPart takes from that pool before creating new
 * objects.
 */
using UnityEngine;
using System.Collections.Generic;

public class TG_GhostTrail : MonoBehaviour {
	public float repeatEvery = 0.1f;
	private List<GameObject> trailParts;
	private List<GameObject> usedTrailParts;
	public float repeatEveryCounter;
	public float alphaDecrement=0.5f;
	public SpriteRenderer spriteRenderer;
	public Transform rootTransform;
	// Use this for initialization
	void Start () {
		trailParts = new List<GameObject> ();
		usedTrailParts = new List<GameObject> ();
	}

	//It will spawn a transparent version of the sprite which lasts a few seconds
	void SpawnTrailPart () {

		GameObject newParent;
		SpriteRenderer newSprite ;
		// A reused part was retired at zero alpha, so its alpha is reset to 1.
		if (usedTrailParts.Count > 0) {

			newParent = usedTrailParts [0];
			usedTrailParts.RemoveAt (0);

			newParent.SetActive (true);


			newSprite = newParent.GetComponent<SpriteRenderer> ();

			Color c = newSprite.color;
			c.a = 1f;            
			newSprite.color = c;

		} 
		else {
			newParent=new GameObject();
			newParent.name="ShadowTrail";
            newSprite=newParent.AddComponent<SpriteRenderer>();
			newParent.transform.SetParent (TG_StaticVars.instance.ObjectParent.transform);

		}
		newSprite.sprite = spriteRenderer.sprite;
		newSprite.sortingLayerName="Ground";
		newSprite.sortingOrder=5;

		newParent.transform.position = rootTransform.position;
		newParent.transform.localScale = rootTransform.localScale;

		trailParts.Add (newParent);

	}

	// Update is called once per frame
	void Update () {

		repeatEveryCounter += Time.deltaTime;
		if (repeatEveryCounter >= repeatEvery) {
			repeatEveryCounter = 0f;
			SpawnTrailPart ();
		}
		
		int trailPartCount = trailParts.Count;
		
		// The loop runs backwards because DestroyTrail removes parts from trailParts during it; at
		// 0.5 per second, each copy lasts 2 seconds.
		for ( int i = trailPartCount-1 ; i >= 0 ; i--) {
			GameObject trailPart = trailParts [i];
			SpriteRenderer currentTrailSprite = trailPart.GetComponent<SpriteRenderer> ();

			Color c = currentTrailSprite.color;
			c.a-= alphaDecrement* Time.deltaTime;
			currentTrailSprite.color = c;


			if (c.a <= 0f) {
				DestroyTrail (trailPart);
			}
		}
	}

	void DestroyTrail(GameObject trailPart){
		trailParts.Remove (trailPart);
        trailPart.SetActive(false);
		usedTrailParts.Add (trailPart);

    }
}
