using UnityEngine;

/// <summary>
/// From Start onward this object survives scene loads, so it is not kept if the scene changes
/// before its first frame.
/// </summary>
public class TG_DontDestroy : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{
		DontDestroyOnLoad(gameObject);
	}

	// Update is called once per frame
	void Update()
	{

	}
}
