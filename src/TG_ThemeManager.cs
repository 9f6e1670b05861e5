using UnityEngine;

/// <summary>
/// Holds the theme whose artwork the creators read.
/// </summary>
public class TG_ThemeManager : MonoBehaviour {
	public static TG_ThemeManager instance;
	public TG_Theme currentTheme;

	void Awake() {
		if (instance != null) {
			Destroy(instance);
		}
		instance = this;
	}

	public void RefreshCurrentTheme(TG_Theme theme) {
		currentTheme = theme;
		theme.CreateBackground();
	}
}
