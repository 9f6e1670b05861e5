/*
 * Drives the end-of-run result screen. It shows an ad, a random title and the chosen hero. It then
 * counts up the distance, then the coins, then progress toward the current destination, with each
 * step's end handler starting the next. A new touch cuts the running count short and jumps to its
 * final values. Reaching the destination resets the progress in TG_Statistic, raises the
 * destination counter and opens the princess screen.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

using DG.Tweening;

public class TG_ResultScreen : MonoBehaviour
{
	public Button nextButton;
	public Button backButton;
	public Button heroButton;
	public Button shareButton;

	public Button settingButton;
	public Button giftButton;
	public Button adButton;
	public Button gatchaButton;


	public Image iconCage;

	public Image screenShot;
	public GameObject screenShotObject;
	public Button screenShotButton;
	public Button screenShotBackButton;
	public GameObject screenShotBlinds;
	
	public string[] arrayTitle;
			
	public Text titleText;
	public Text distanceText;
	public Text bestDistanceText;
	public Text coinsEarned;
	public Text newBest;

	public ParticleSystem particle;

	public GameObject heroPlaceHolder;


	public Slider slider;
	public Text destinationValue;
	public int destinationCurrent;
	public ParticleSystem destParticle;
	private bool destParticlePlayed;

	private Tweener destTween;

	private int distCurrent;
	private int coinCurrent;

	private Tweener distTween;
	private Tweener coinTween;

	private Texture2D snapShot;

	private float distanceLast;

	public int heroLayerOrder;

	private bool animationComplete;
	
	void Awake()
	{
		backButton.onClick.AddListener(GoToChallenge);
		nextButton.onClick.AddListener(Restart);
		heroButton.onClick.AddListener(GoToHeroSelection);
		shareButton.onClick.AddListener(ScreenCapture);
		screenShotButton.onClick.AddListener(ShareImage);
		screenShotBackButton.onClick.AddListener(HideScreenShot);

		settingButton.onClick.AddListener(ShowSetting);
		giftButton.onClick.AddListener(ShowGift);
		gatchaButton.onClick.AddListener(ShowGatcha);

		newBest.enabled = false;

		// Keeps the distance total from before this run, then adds this run's distance to
		// TG_Statistic. The slider therefore starts at the old total, and StartAnimatingSlider
		// moves it to the new one. Example: 300 before, 150 this run and a destination of 1000
		// give "300/1000" and a slider at 0.3, later tweened to 450.
		this.distanceLast = TG_Statistic.instance.distanceLast;
		TG_Statistic.instance.distanceLast += TG_Statistic.instance.distanceCurrent;

		SetSliderPercentage (distanceLast, TG_Statistic.instance.distanceLast, TG_Statistic.instance.destinationCurrent);

	}

	private void ShowSetting()
	{
		TG_StaticVars.instance.settingScreen.Show ();
	}

	private void ShowGift()
	{
		TG_StaticVars.instance.giftScreen.Show ();
	}

	private void ShowGatcha()
	{
		TG_StaticVars.instance.gatchaScreen.Show ();
	}

	/// <summary>
	/// Called once the total reaches the destination. Progress starts again from zero toward a
	/// newly calculated destination, and the text and slider show that fresh start.
	/// </summary>
	private void ShowPrincess()
	{
		Vector3 icc = iconCage.gameObject.transform.localScale;
		icc.Set (1f, 1f, 1f);
		iconCage.gameObject.transform.localScale = icc;

		TG_Statistic.instance.distanceLast = 0;
		TG_Statistic.instance.destinationCounter += 1;
		TG_Statistic.instance.CalculateCurrentDestination ();
		destinationValue.text = string.Empty + Mathf.Floor (0) + "/" + Mathf.Floor(TG_Statistic.instance.destinationCurrent);
		slider.value = 0.0f;

		TG_StaticVars.instance.princessScreen.Show ();
	}

	/// <summary>
	/// Only valueInitial and valueEnd are used: the text shows both floored, and the slider shows
	/// their ratio.
	/// </summary>
	public void SetSliderPercentage(float valueInitial, float valueStart, float valueEnd)
	{
		destinationValue.text = string.Empty + Mathf.Floor (valueInitial) + "/" + Mathf.Floor(valueEnd);

		float percent = valueInitial/valueEnd;
		
		slider.value = percent;
	}


	public void StartAnimatingSlider()
	{
		destParticlePlayed = false;
		
		int distCurrentGoTo = Mathf.FloorToInt (TG_Statistic.instance.distanceLast);
		
		destinationCurrent = Mathf.FloorToInt (this.distanceLast);
		
		// Counts destinationCurrent up from the old floored total to the new one over 1.5 seconds,
		// refreshing the text and slider on each update.
		this.destTween = DOTween.To (() => {return destinationCurrent;}, x => destinationCurrent = x, distCurrentGoTo, 1.5f)
			.OnUpdate(UpdateDestinationText)
				.OnComplete(EndOfAnimatingDestination);
	}

	void UpdateDestinationText()
	{
		// A new touch or an already finished sequence stops the count. Kill(false) does not run
		// OnComplete, so the end handler is called directly.
		if (!isTouching () && !animationComplete) {
			destinationValue.text = string.Empty + Mathf.Floor (destinationCurrent) + "/" + Mathf.Floor(TG_Statistic.instance.destinationCurrent);
			
			float percent = destinationCurrent/TG_Statistic.instance.destinationCurrent;
			
			slider.value = percent;

			if(slider.value >= 1.0f && !destParticlePlayed)
			{
				destParticlePlayed = true;
				destParticle.Play();
			}

			TG_SoundManager.instance.playScoreCalcSound ();
		}
		else {
			this.destTween.Kill (false);
			EndOfAnimatingDestination ();
		}
	}
	
	/// <summary>
	/// Sets the final progress values whether the tween finished or was cut short. It opens the
	/// princess screen if the destination was reached, then marks the whole sequence complete and
	/// plays the second set of fade-in tweens.
	/// </summary>
	void EndOfAnimatingDestination()
	{
		destinationValue.text = string.Empty + Mathf.FloorToInt (TG_Statistic.instance.distanceLast) + "/" + Mathf.Floor(TG_Statistic.instance.destinationCurrent);
		
		float percent = TG_Statistic.instance.distanceLast/TG_Statistic.instance.destinationCurrent;
		
		slider.value = percent;

		if(TG_Statistic.instance.distanceLast >= TG_Statistic.instance.destinationCurrent)
		{
			if(!destParticlePlayed)
			{
				destParticlePlayed = true;
				destParticle.Play();
			}

			ShowPrincess();
		}

		this.animationComplete = true;
		gameObject.GetComponent<TG_UIAnimations>().FadeIn2();
	}

	public IEnumerator TakeSnapShot(int width, int height)
	{
		Debug.Log ("Take SnapShot 1");
		// ReadPixels reads from the screen, so the capture waits until the frame has been
		// rendered.
		yield return new WaitForEndOfFrame();

		Debug.Log ("Take SnapShot 2");
		Texture2D texture = new Texture2D(width, height, TextureFormat.RGB24, false);
		texture.ReadPixels(new Rect(0, 0, width, height), 0, 0);
		texture.Apply();

		// The previous snapshot texture is destroyed so that repeated captures do not keep old
		// textures in memory.
		if(this.snapShot != null)
		{
			Destroy(this.snapShot);
			this.snapShot = null;
		}

		this.snapShot = texture;

		Sprite sprite = Sprite.Create(texture, new Rect(0, 0, width, height), new Vector2(0.5f, 0.5f), 1.0f);

		screenShot.sprite = sprite;

		screenShotObject.GetComponent<DOTweenAnimation> ().DORestartById ("getIn");

		screenShotBlinds.SetActive (true);
		screenShotBlinds.GetComponent<TG_Blinds> ().FadeIn ();
	}

	/// <summary>
	/// Shares the latest snapshot; it is null until a capture has run.
	/// </summary>
	void ShareImage()
	{
		UM_ShareUtility.ShareMedia ("Help Hero", "Try it out here : ", snapShot);
	}

	void ScreenCapture()
	{
		Debug.Log ("screen capture");
	
		StartCoroutine (TakeSnapShot (Screen.width, Screen.height));
	}

	void HideScreenShot()
	{
		screenShotObject.GetComponent<DOTweenAnimation> ().DORestartById ("fadeOut");
		screenShotBlinds.GetComponent<TG_Blinds> ().FadeOut ();
	}

	void GoToChallenge()
	{
		FadeOut ();
		TG_StaticVars.instance.challengesScreen.FadeIn ();
	}

	void GoToHeroSelection()
	{
		TG_Transition.instance.sceneName = "SelectHeroScene";
		TG_Transition.instance.FadeIn ();
	}
	
	void Restart()
	{
		TG_Transition.instance.sceneName = TG_GameManager.instance.inGameScene;
		TG_Transition.instance.FadeIn ();
	}
	
	public void FadeIn()
	{
		// Random.value lies in [0, 1], so each ad provider is chosen about half the time. The
		// chosen one shows an ad and then loads the next.
		if(Random.value <= 0.5f)
		{
			UM_AdManager.ShowInterstitialAd();
			UM_AdManager.LoadInterstitialAd();
		}
		else {
			// STARTAPP AD
			StartApp.StartAppWrapper.showAd();
			StartApp.StartAppWrapper.loadAd();
		}

		GetRandomTitle ();

		ChangeToCurrentHero ();

		PutTextValues ();

		gameObject.GetComponent<TG_UIAnimations> ().FadeIn ();
	}
	
	/// <summary>
	/// Passing zero makes TG_UIAnimations.FadeOut run at once instead of after a delay.
	/// </summary>
	public void FadeOut()
	{
		gameObject.GetComponent<TG_UIAnimations> ().FadeOut (0f);
		gameObject.GetComponent<TG_UIAnimations> ().FadeOut2 ();
	}

	/// <summary>
	/// Starts the counting chain; a touch beginning in this frame skips straight to the final
	/// distance.
	/// </summary>
	public void StartAnimating()
	{
		int distCurrentGoTo = Mathf.FloorToInt (TG_Statistic.instance.distanceCurrent);

		if (!isTouching()) {
				this.distTween = DOTween.To (() => {return distCurrent;}, x => distCurrent = x, distCurrentGoTo, 1.0f)
						.OnUpdate(UpdateDistanceText)
								.OnComplete(EndOfAnimatingDistance);
		}
		else {
			EndOfAnimatingDistance ();
		}
	}

	void UpdateDistanceText()
	{
		if (!isTouching ()&& !animationComplete) {
			if (distanceText != null) {
			distanceText.text = string.Empty + distCurrent + " m";
			}
		} else {
			this.distTween.Kill (false);
			EndOfAnimatingDistance ();
		}

		TG_SoundManager.instance.playScoreCalcSound ();
	}

	/// <summary>
	/// When distanceText is null, nothing further happens here, so the coin and slider steps do not
	/// start.
	/// </summary>
	void EndOfAnimatingDistance()
	{
		if (distanceText != null) {
						distanceText.text = string.Empty + Mathf.FloorToInt (TG_Statistic.instance.distanceCurrent) + " m";

						Debug.Log("AA");

						TG_MobileManager.instance.ShowAchievements();

						// A new best updates both the best-distance text and distanceBest in
						// TG_Statistic before the coins are counted.
						if (TG_Statistic.instance.distanceCurrent > TG_Statistic.instance.distanceBest) {
								newBest.enabled = true;
								particle.Play ();
								bestDistanceText.text = distanceText.text;
								TG_Statistic.instance.distanceBest = TG_Statistic.instance.distanceCurrent;
						}

						StartAnimatingCoin ();
				}
	}

	public void StartAnimatingCoin()
	{
		int coinCurrentGoTo = Mathf.FloorToInt (TG_Statistic.instance.coinCurrent);
		if (!isTouching () && !animationComplete) {
			// Zero coins skip the tween and go straight to the end handler.
			if (coinCurrentGoTo > 0) {
					this.coinTween = DOTween.To (() => {return coinCurrent;}, x => coinCurrent = x, coinCurrentGoTo, 1.0f)
						.OnUpdate(UpdateCoinText)
								.OnComplete(EndOfAnimatingCoin);
			} else {
					EndOfAnimatingCoin ();
			}
		}else {
			EndOfAnimatingCoin ();
		}
	}

	void UpdateCoinText()
	{
		if (!isTouching ()) {
			coinsEarned.text = string.Empty + coinCurrent;
		}
		else {
			this.coinTween.Kill(false);
			EndOfAnimatingCoin();
		}

		TG_SoundManager.instance.playScoreCalcSound ();
	}

	void EndOfAnimatingCoin()
	{
		coinsEarned.text = string.Empty + TG_Statistic.instance.coinCurrent;

		// start animating
		StartAnimatingSlider ();
	}

	/// <summary>
	/// Kill(true) completes a running distance or coin tween, which runs its OnComplete, so one tap
	/// advances to the next step.
	/// </summary>
	void CheckInput()
	{
		for (int i = 0; i < Input.touchCount; i++)
		{
			if (Input.GetTouch(i).phase == TouchPhase.Began) 
			{
				if (this.distTween != null) {
				this.distTween.Kill(true);
				}
				if (this.coinTween != null) {
				this.coinTween.Kill(true);
				}
			}
		}
	}
	
	void PutTextValues()
	{
		distanceText.text = 0 + " m";
		bestDistanceText.text = Mathf.FloorToInt (TG_Statistic.instance.distanceBest) + " m";
		coinsEarned.text = string.Empty + 0;
	}
	
	void GetRandomTitle()
	{
		int maxValueTitle = arrayTitle.Length;
		int minValueTitle = 0;
		
		// Random.Range with integers excludes the upper bound, so the index runs from 0 to Length
		// - 1. An empty arrayTitle makes the lookup throw.
		int value = Random.Range (minValueTitle, maxValueTitle);
		
		titleText.text = arrayTitle [value];
	}
	
	/// <summary>
	/// Swaps the placeholder's first child for an instance of the selected costume's selection
	/// prefab. The new instance keeps the same anchored position, uses scale 1 and is drawn with
	/// heroLayerOrder.
	/// </summary>
	void ChangeToCurrentHero()
	{
		Transform child = heroPlaceHolder.transform.GetChild (0);
		Vector2 pos = child.GetComponent<RectTransform> ().anchoredPosition;

		Destroy (child.gameObject);

		GameObject go = Instantiate (TG_CostumeManager.instance.selectedCostume.costumeSelectionPrefab);

		Vector3 scale = go.transform.localScale;
		scale.Set(1,1,1);
		go.transform.localScale = scale;

		TG_HeroSelection ts = go.GetComponent<TG_HeroSelection> ();
		ts.ForResultScreen ();

		ts.character.GetComponent<SpriteRenderer> ().sortingOrder = this.heroLayerOrder;
		

		// Parenting with worldPositionStays false keeps the local values, so the anchored position
		// set next is relative to the placeholder.
		go.transform.SetParent (heroPlaceHolder.transform, false);
		go.GetComponent<RectTransform> ().anchoredPosition = pos;
	}
	
	// Use this for initialization
	void Start()
	{
	}
	

	
	// Update is called once per frame
	void Update()
	{
		CheckInput();
	}

	// HELP FUNCTION

	bool isTouching()
	{
		// True only in the frame a touch begins; a finger that is held down does not count.
		for (int i = 0; i < Input.touchCount; i++) 
		{
			if (Input.GetTouch (i).phase == TouchPhase.Began) {
				return true;
			}
		}

		return false;
	}
}
