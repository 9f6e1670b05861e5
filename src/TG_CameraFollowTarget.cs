using UnityEngine;

/// <summary>
/// Keeps the camera offsetX ahead of the target along x; its y and z stay.
/// </summary>
public class TG_CameraFollowTarget : MonoBehaviour {
	public static TG_CameraFollowTarget instance;
	public GameObject target;
	public float offsetX;
	public float changeDuration = 0.5f;
	[HideInInspector]
	public float leaderLastPosX;
	public bool changingTarget;
	public float posForegroundY, posForegroundZ;
	float changeTimer;

	void Awake() {
		if (instance != null) {
			Destroy(instance);
		}
		instance = this;
	}

	void LateUpdate() {
		if (target == null) {
			return;
		}
		float x = target.transform.position.x;
		// After a leader died, eases from where it was to the new leader over changeDuration.
		if (changingTarget) {
			changeTimer += Time.deltaTime;
			float t = Mathf.Min(1f, changeTimer / changeDuration);
			x = Mathf.Lerp(leaderLastPosX, x, t * t * (3f - 2f * t));
			if (t >= 1f) {
				changeTimer = 0f;
				changingTarget = false;
			}
		}
		Vector3 pos = transform.position;
		pos.x = x + offsetX;
		transform.position = pos;
	}
}
