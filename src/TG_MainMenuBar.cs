/*
 * Shows and hides the main menu's title, hero button, settings button and touch-to-start text by
 * playing DOTweenAnimation components by id. Init must run before Show or Hide, because it caches
 * those components and wires the settings button. The showing and hiding flags make repeat calls
 * do nothing while set. MakeShowComplete and MakeHideComplete are the only places that clear them.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class TG_MainMenuBar : MonoBehaviour {
	public GameObject title;
	public GameObject heroButton;
	public GameObject settingButton;
	public GameObject touchToStartText;

	[HideInInspector]
	public bool showComplete, showing;
	[HideInInspector]
	public bool hideComplete, hiding;

	DOTweenAnimation titleAnim;
	DOTweenAnimation heroButtonAnim;
	DOTweenAnimation settingButtonAnim;
	DOTweenAnimation touchToStartAnim;

	public void Init() {
		titleAnim = title.GetComponent<DOTweenAnimation>();
		heroButtonAnim = heroButton.GetComponent<DOTweenAnimation>();
		settingButtonAnim = settingButton.GetComponent<DOTweenAnimation>();
		touchToStartAnim = touchToStartText.GetComponent<DOTweenAnimation>();

		settingButton.GetComponent<Button>().onClick.AddListener(ShowSetting);
	}

	void ShowSetting() {
		TG_StaticVars.instance.settingScreen.Show ();

	}

	public void ChangeScene(string sceneName) {
		TG_Transition.instance.sceneName = sceneName;
		TG_Transition.instance.FadeIn();
	}

	public void MakeShowComplete() {
		showComplete = true;
		showing = false;
	}

	public void MakeHideComplete() {
		hideComplete = true;
		hiding = false;

		// Each tween is killed with completion, so every element ends in its final state before
		// the bar is deactivated.
		titleAnim.DOKill(true);
		heroButtonAnim.DOKill(true);
		settingButtonAnim.DOKill(true);
		touchToStartAnim.DOTogglePause();
		touchToStartAnim.DOKill(true);

		gameObject.SetActive(false);
	}

	public void Show() {
		if (!showing) {
			showing = true;
			showComplete = false;

			// The full "show" set, title included, plays only while the game manager's flag is
			// unset. Later calls play "show2" on the other three elements and leave the title
			// untouched.
			if (!TG_GameManager.instance.mainMenuPlayed) {
				titleAnim.DOPlayById ("show");
				heroButtonAnim.DOPlayById ("show");
				settingButtonAnim.DOPlayById ("show");
				touchToStartAnim.DOPlayById ("show");

				TG_GameManager.instance.mainMenuPlayed = true;
		  } else {
				touchToStartAnim.DOPlayById ("show2");
				heroButtonAnim.DOPlayById ("show2");
				settingButtonAnim.DOPlayById ("show2");
			}
		}
	}

	public void Hide() {
		if (!hiding) {
			hiding = true;
			hideComplete = false;

			titleAnim.DOPlayById("hide");
			heroButtonAnim.DOPlayById("hide");
			settingButtonAnim.DOPlayById("hide");
			touchToStartAnim.DOPlayById("hide");
		}
	}
}
