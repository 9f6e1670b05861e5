using UnityEngine;

/// <summary>
/// Shared by enemies and obstacles: once hit it stops blocking and flies off the roof under gravity
/// with a little spin. It is pooled, so every OnEnable makes it ready again.
/// </summary>
public class TG_Knockable : MonoBehaviour {
	public bool canHit = true;
	bool flying;
	Vector3 velocity;
	float spin;

	// Protected, so the engine finds these messages on the subclasses too.
	protected void OnEnable() {
		canHit = true;
		flying = false;
		SetCollidersOn(true);
	}

	public virtual void GotHit() {
		canHit = false;
		flying = true;
		SetCollidersOn(false);
		velocity = new Vector3(Random.Range(5f, 10f), Random.Range(10f, 15f), 0f);
		spin = Random.Range(-360f, 360f);
	}

	protected void Update() {
		if (flying) {
			velocity += Physics.gravity * Time.deltaTime;
			Vector3 pos = transform.position;
			pos += velocity * Time.deltaTime;
			transform.position = pos;
			transform.Rotate(0f, 0f, spin * Time.deltaTime);
		}
	}

	void SetCollidersOn(bool on) {
		Collider[] colliders = GetComponentsInChildren<Collider>(true);
		for (int i = 0; i < colliders.Length; i++) {
			colliders[i].enabled = on;
		}
	}
}
