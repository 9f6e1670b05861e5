/*
 * Fades a full-screen image to opaque, loads sceneName, then fades the image back out and disables
 * it. Start runs this once, and callers such as TG_ResultScreen set sceneName before calling
 * FadeIn.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TG_Transition : MonoBehaviour {

	public static TG_Transition instance;

	private Image image;
	public float fadeDuration;
	public string sceneName;

	void Awake()
	{
		if (instance != null) {
			Destroy(instance);
		}

		instance = this;

		image = GetComponent<Image>();
	}

	// Use this for initialization
	void Start () {

		FadeIn ();
	}
	
	public void FadeIn()
	{
		image.enabled = true;
		image.DOFade (1.0f, fadeDuration).OnComplete(ChangeScene);

	}

	/// <summary>
	/// Loading comes first, so the fade back out starts after the scene change is requested.
	/// </summary>
	public void ChangeScene()
	{
		LoadScene ();
		FadeOut ();
	}

	public void FadeOut()
	{
		image.enabled = true;
		image.DOFade (0.0f, fadeDuration).OnComplete(Disable);
	}

	public void Disable()
	{
		image.enabled = false;
	}

	public void LoadScene()
	{
		Application.LoadLevel (sceneName);
	}
}
