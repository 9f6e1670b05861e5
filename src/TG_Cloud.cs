/*
 * Moves its object left along x by speed units per second, every frame.
 */
using UnityEngine;

public class TG_Cloud : MonoBehaviour {
	public float speed;

	void Update() {
		Vector3 pos = transform.position;
		pos.x -= speed * Time.deltaTime;
		transform.position = pos;
	}
}
