using UnityEngine;

/// <summary>
/// Parallax layer using the theme's building2 artwork.
/// </summary>
public class TG_CreateBackground2 : TG_CreateAnotherOnTheEnd
{
	// Use this for initialization
	void Start()
	{
		prefabs = TG_ThemeManager.instance.currentTheme.building2ParallaxPrefab;
		Init();
	}

	// Update is called once per frame
	void LateUpdate()
	{
		base.LateUpdate();
	}
}
