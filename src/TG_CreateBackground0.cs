using UnityEngine;

/// <summary>
/// Far parallax layer using the theme's building0 artwork.
/// </summary>
public class TG_CreateBackground0 : TG_CreateAnotherOnTheEnd
{
	// Use this for initialization
	void Start()
	{
		prefabs = TG_ThemeManager.instance.currentTheme.building0ParallaxPrefab;
		Init();
	}

	// Update is called once per frame
	void LateUpdate()
	{
		base.LateUpdate();
	}
}
