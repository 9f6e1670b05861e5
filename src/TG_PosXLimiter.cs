using UnityEngine;

/// <summary>
/// Enabled on the leader only: keeps it from being pushed back, its x never drops below the
/// furthest x it reached since Renew.
/// </summary>
public class TG_PosXLimiter : MonoBehaviour {
	float minX;

	public void Renew() {
		minX = transform.position.x;
	}

	void LateUpdate() {
		Vector3 pos = transform.position;
		if (pos.x < minX) {
			pos.x = minX;
			transform.position = pos;
		}
		else {
			minX = pos.x;
		}
	}
}
