/*
 * Plays the rescue sequence: the cage rocks while the background flashes, then a white flash
 * reveals the hero with its title and description. DOTween OnComplete callbacks chain RunPrincess,
 * ShowWhite, DelayWhite, ScaleHero and HideWhite. gotBonus makes next act twice. The first press
 * flashes into a coin bonus, and the second hides the panel. Show resets the flag.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class TG_PrincessScreen : MonoBehaviour {
	public RectTransform cage;
	public GameObject white;
	public Image checkerBG;

	public RectTransform hero;
	public GameObject title;
	public GameObject desc;

	public Button play, back, next;
	Image whiteImage; 

	public Text coin, heroName, heroDesc;

	public RectTransform bonusHero, bonusCoin;

	public ParticleSystem particle;
	bool gotBonus;

	public int heroLayerOrder;
	void Start () {
		whiteImage = white.GetComponent<Image>();

		next.onClick.AddListener(OnNextButtonClicked);
		play.onClick.AddListener(Restart);
	}

	void Restart() {
		TG_Transition.instance.sceneName = TG_GameManager.instance.inGameScene;
		TG_Transition.instance.FadeIn();
	}

	public void Show() {
		gotBonus = false;
		gameObject.SetActive(true);
		RunPrincess();
	}

	public void Hide() {
		gameObject.SetActive(false);
	}

	void OnNextButtonClicked() {
		if (!gotBonus) {
			Color a = whiteImage.color;
			a.a = 0;
			whiteImage.color = a;

			white.SetActive(true);

			whiteImage.DOFade(1, 0.2f).OnComplete(GetBonus);
		}
		else {
			Hide();
		}
	}

	void GetBonus() {
		gotBonus = true;

		// The hero, title and description are cleared as the overlay fades. ShowBonusCoin then
		// starts its own fade, whose completion hides the overlay.
		whiteImage.DOFade(0, 0.2f);
		hero.gameObject.SetActive(false);

		title.SetActive(false);
		desc.SetActive(false);

		ShowBonusCoin();
	}

	void ShowBonusHero() {
		bonusHero.localScale = new Vector3(0.01f, 0.01f, 1);
		bonusHero.gameObject.SetActive(true);
		particle.Play();

		bonusHero.DOScale(2.5f, 0.5f).SetEase(Ease.OutBack);
		whiteImage.DOFade(0, 0.2f).OnComplete(HideWhite);

		title.SetActive(true);
		desc.SetActive(true);

		next.gameObject.SetActive(true);
		play.gameObject.SetActive(true);
	}

	void ShowBonusHeroName() {
	}

	void ShowBonusCoin() {
		bonusCoin.localScale = new Vector3(0.01f, 0.01f, 1);
		bonusCoin.gameObject.SetActive(true);
		particle.Play();

		bonusCoin.DOScale(2.5f, 0.5f).SetEase(Ease.OutBack).OnComplete(ShowBonusCoinName);
		whiteImage.DOFade(0, 0.2f).OnComplete(HideWhite);

		title.SetActive(false);
		desc.SetActive(false);

		next.gameObject.SetActive(true);
		// Play stays hidden during the coin bonus, so next is the only way onward.
		play.gameObject.SetActive(false);
	}

	void ShowBonusCoinName() {
	}

	public void RunPrincess() {
		play.gameObject.SetActive(false);
		back.gameObject.SetActive(false);
		next.gameObject.SetActive(false);
		title.SetActive(false);
		desc.SetActive(false);
		white.SetActive(false);
		cage.gameObject.SetActive(true);
		hero.gameObject.SetActive(false);

		// Both copies keep the cage's current x and y rotation, and only z differs. The cage
		// starts at -10 degrees and swings to +10.
		Vector3 rot1 = cage.rotation.eulerAngles;
		Vector3 rot2 = cage.rotation.eulerAngles;
		rot1.z = -10;
		rot2.z = 10;
		cage.rotation = Quaternion.Euler(rot1);

		// Five yoyo loops of 0.3 s take 1.5 s. An odd count ends both tweens at their target,
		// leaving the background yellow until DelayWhite resets it to white.
		cage.DORotate(rot2, 0.3f).SetLoops(5, LoopType.Yoyo);
		checkerBG.DOColor(new Color(1,1,0), 0.3f).SetLoops(5, LoopType.Yoyo).OnComplete(ShowWhite);
	}

	void ShowWhite() {
		Color a = whiteImage.color;
		a.a = 0;
		whiteImage.color = a;

		white.SetActive(true);

		whiteImage.DOFade(1, 0.2f).OnComplete(DelayWhite);
	}

	void DelayWhite() {
		whiteImage.DOFade(0, 0.2f).OnComplete(ScaleHero);
		// The cage is hidden while the overlay is fully opaque, so the swap to the hero happens
		// under the flash.
		cage.gameObject.SetActive(false);

		Color b = new Color(1,1,1,1);
		checkerBG.color = b;
	}

	void ScaleHero() {
		// The hero grows from 0.01 to 2.5 in 0.5 s, and OutBack overshoots past 2.5 before
		// settling.
		hero.localScale = new Vector3(0.01f, 0.01f, 1);
		hero.gameObject.SetActive(true);
		hero.DOScale(2.5f, 0.5f).SetEase(Ease.OutBack);

		particle.Play();

		whiteImage.DOFade(0, 0.2f).OnComplete(HideWhite);
		title.SetActive(true);
		desc.SetActive(true);
		next.gameObject.SetActive(true);
	}

	void ShowName() {
	}

	void HideWhite() {
		white.SetActive(false);
	}
}
