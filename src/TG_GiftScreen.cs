/*
 * Plays a reward reveal on a UI panel: the background flashes yellow and a white overlay flashes.
 * Under the flash the gift is swapped for a coin that pops in with particles, and then the play
 * and next buttons appear. DOTween OnComplete callbacks chain the steps: RunGift, ShowWhite,
 * DelayWhite, ScaleCoin, HideWhite. Each step starts only when the previous tween ends.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class TG_GiftScreen : MonoBehaviour {
	public RectTransform gift;
	public GameObject white;
	public Image checkerBG;

	public RectTransform coinObject;

	public Button play, next;
	Image whiteImage;

	public Text coin;
	
	public ParticleSystem particle;
	bool gotBonus;

	public int heroLayerOrder;
	/// <summary>
	/// Wires the buttons: play reloads the in-game scene through the transition, and next only
	/// deactivates this panel.
	/// </summary>
	void Start () {
		whiteImage = white.GetComponent<Image>();

		play.onClick.AddListener(Restart);
		next.onClick.AddListener(Hide);

	}

	void Restart() {
		Debug.Log("restart");
		TG_Transition.instance.sceneName = TG_GameManager.instance.inGameScene;
		TG_Transition.instance.FadeIn();
	}

	public void Show() {
		gotBonus = false;
		gameObject.SetActive(true);
		RunGift();
	}

	public void Hide() {
		Debug.Log("hide");
		gameObject.SetActive(false);
	}

	void Update () {
	
	}

	public void RunGift() {
		play.gameObject.SetActive(false);
		next.gameObject.SetActive(false);
		white.SetActive(false);
		gift.gameObject.SetActive(true);
		coinObject.gameObject.SetActive(false);

		// Ten yoyo loops of 0.15 s give 1.5 s of flashing, and an even loop count ends the
		// background back on its starting color.
		checkerBG.DOColor(new Color(1,1,0), 0.15f).SetLoops(10, LoopType.Yoyo).OnComplete(ShowWhite);
	}

	void ShowWhite() {
		Color a = whiteImage.color;
		a.a = 0;
		whiteImage.color = a;

		white.SetActive(true);

		whiteImage.DOFade(1, 0.2f).OnComplete(DelayWhite);
	}

	void DelayWhite() {
		whiteImage.DOFade(0, 0.2f).OnComplete(ScaleCoin);
		gift.gameObject.SetActive(false);

		Color b = new Color(1,1,1,1);
		checkerBG.color = b;
	}

	void ScaleCoin() {
		gotBonus = true;
		coinObject.localScale = new Vector3(0.01f, 0.01f, 1);
		coinObject.gameObject.SetActive(true);
		coinObject.DOScale(2.5f, 0.5f).SetEase(Ease.OutBack);

		particle.Play();

		// This fade's completion is what deactivates the white overlay after the coin appears.
		whiteImage.DOFade(0, 0.2f).OnComplete(HideWhite);
		next.gameObject.SetActive(true);
		play.gameObject.SetActive(true);
	}

	void ShowName() {
		
	}

	void HideWhite() {
		white.SetActive(false);
	}
}
