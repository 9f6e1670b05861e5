using UnityEngine;

/// <summary>
/// Sends a pooled effect back to the pool once it has played.
/// </summary>
public class TG_DestroyAfterSecond : MonoBehaviour {
	public float seconds = 1f;

	public void StartSaving() {
		Invoke("Save", seconds);
	}

	void Save() {
		TG_ObjectPooler.instance.SaveGameObject(gameObject);
	}
}
