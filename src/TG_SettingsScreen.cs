/*
 * Shows or hides the settings panel and flips TG_GameManager.soundOn. Only the button matching the
 * current state stays visible: the soundOn button shows while sound is on and turns it off when
 * pressed.
 */
using UnityEngine;
using UnityEngine.UI;

public class TG_SettingsScreen : MonoBehaviour
{
	public Button soundOn;
	public Button soundOff;
	
	public Button creditButton;
	
	public Button back;
	
	void Start()
	{
		soundOn.onClick.AddListener (MakeSoundOff);
		soundOff.onClick.AddListener (MakeSoundOn);

		creditButton.onClick.AddListener (ShowCreditScreen);
		back.onClick.AddListener (Hide);
	}

	public void Show()
	{
		gameObject.SetActive (true);
	}
	
	public void Hide()
	{
		gameObject.SetActive (false);
	}
	
	private void MakeSoundOff()
	{
		soundOff.gameObject.SetActive (true);
		soundOn.gameObject.SetActive (false);

		TG_GameManager.instance.soundOn = false;
	}
	
	private void MakeSoundOn()
	{
		soundOff.gameObject.SetActive (false);
		soundOn.gameObject.SetActive (true);

		TG_GameManager.instance.soundOn = true;
	}

	private void ShowCreditScreen()
	{
		TG_StaticVars.instance.creditScreen.Show ();
	}

	/// <summary>
	/// Only the sound-on state is applied here; when sound is off, the buttons are left as they
	/// are.
	/// </summary>
	public void Initialize()
	{
		if (TG_GameManager.instance.soundOn) {
			soundOn.gameObject.SetActive (true);
			soundOff.gameObject.SetActive (false);
		}
	}

}
