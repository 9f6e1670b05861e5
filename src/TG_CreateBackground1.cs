using UnityEngine;

/// <summary>
/// Parallax layer using the theme's building1 artwork.
/// </summary>
public class TG_CreateBackground1 : TG_CreateAnotherOnTheEnd
{
	// Use this for initialization
	void Start()
	{
		prefabs = TG_ThemeManager.instance.currentTheme.building1ParallaxPrefab;
		Init();
	}

	// Update is called once per frame
	void LateUpdate()
	{
		base.LateUpdate();
	}
}
