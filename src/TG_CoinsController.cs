using UnityEngine;

/// <summary>
/// Upkeep of a coin group (a connecting arc or a coin layout): once the group is half a screen past
/// the left of the view, its coins go back to the pool and the group is destroyed.
/// </summary>
public class TG_CoinsController : MonoBehaviour {
	void Update() {
		// An arc's parent sits at its right end; a layout's disabled collider gives its width.
		Vector3 end = transform.position;
		BoxCollider box = GetComponent<BoxCollider>();
		if (box != null) {
			end.x += box.size.x * 0.5f * transform.lossyScale.x;
		}
		if (Camera.main.WorldToViewportPoint(end).x < -0.5f) {
			Transform[] all = GetComponentsInChildren<Transform>(true);
			for (int i = 0; i < all.Length; i++) {
				if (all[i].tag == "Coin") {
					TG_ObjectPooler.instance.SaveGameObject(all[i].gameObject);
				}
			}
			Destroy(gameObject);
		}
	}
}
