/*
 * Shows the challenge list after a run and animates its three slots one after another. Start
 * collects the item scripts from both row lists and fills the visible rows. For each slot,
 * CheckChallengeCurrent counts the slot's progress up with a tween, and EndOfAnimatingChallenge
 * either passes a completed slot to its item or moves on through CheckNextChallenge. The shared
 * fields currentScript, currentChallenge and currentCounter hold the slot being animated, so one
 * slot's animation must end before the next starts. After FadeOut, no further slot is checked.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;

public class TG_ChallengesScreen : MonoBehaviour {

	public Button nextButton;
	public List<GameObject> challengeObjectsCurrent;
	public List<GameObject> challengeObjectsNext;
	public TG_CoinChallengeBonus coinChallengeBonus;

	[HideInInspector]
	public List<TG_ChallengeItem> challengeScriptsCurrent;
	[HideInInspector]
	public List<TG_ChallengeItem> challengeScriptsNext;
	[HideInInspector]
	public Tweener[] challengeTweens;
	[HideInInspector]
	public int currentIndex;

	private int currentCounter;
	private TG_ChallengeItem currentScript;
	private TG_Challenge currentChallenge;
	private bool animationComplete;

	//INITIALIZING METHODS

	// Use this for initialization
	void Awake () {
		nextButton.onClick.AddListener (GoToResult);
		// Submits the run distance, rounded down to an int, as soon as the screen wakes.
		TG_MobileManager.instance.SubmitScore (Mathf.FloorToInt (TG_Statistic.instance.distanceCurrent));

	}

	void GoToResult(){
		FadeOut ();
		TG_StaticVars.instance.resultScreen.FadeIn ();
		TG_SaveLoad.Save ();
	}

	public void FadeIn(){
		gameObject.GetComponent<TG_UIAnimations> ().FadeIn ();
	}

	public void FadeOut(){
		// This flag stops CheckChallengeCurrent from starting any further slot once the screen is
		// left.
		animationComplete = true;
		gameObject.GetComponent<TG_UIAnimations> ().FadeOut (0f);
	}
	
	void Start () {
		challengeScriptsCurrent = new List<TG_ChallengeItem> ();
		challengeScriptsNext = new List<TG_ChallengeItem> ();
		challengeTweens = new Tweener[3];
		currentIndex = 0;

		int i;
		int count;

		count = challengeObjectsCurrent.Count;
		for (i = 0; i < count; i++) {
			TG_ChallengeItem item = challengeObjectsCurrent [i].GetComponent<TG_ChallengeItem> ();
			item.Restart ();
			challengeScriptsCurrent.Add (item);
		}

		count = challengeObjectsNext.Count;
		for (i = 0; i < count; i++) {
			TG_ChallengeItem item = challengeObjectsNext [i].GetComponent<TG_ChallengeItem> ();
			item.Restart ();
			challengeScriptsNext.Add (item);
		}

		GetChallenges ();
	}

	public void GetChallenges(){
		GetChallengeCurrent (0);
		GetChallengeCurrent (1);
		GetChallengeCurrent (2);
	}

	public void CheckChallengeCurrent(int index){
		if (animationComplete == false) {
			currentScript = challengeScriptsCurrent [index];
			// Asks the manager to evaluate this slot and keeps the returned challenge for the
			// tween callbacks.
			currentChallenge = TG_ChallengeManager.instance.CheckChallengeCompleted (index);
			StartAnimatingChallenge (index);
		}
	}

	public void StartAnimatingChallenge(int index){
		currentCounter = currentScript.currentCounter;
		// A tween runs only when the stored counter is positive and differs from what the row last
		// showed. For example, a row showing 2 with a challenge at 5 counts from 2 to 5 over 1 s.
		// Equal values, a zero counter or a touch that has just begun all jump straight to the
		// final values.
		if (currentChallenge.currentCounter != currentScript.currentCounter && currentChallenge.currentCounter > 0) {
			if (isTouching () == false) {
				// The tween drives the private currentCounter field, which UpdateChallengeText
				// reads on every step.
				challengeTweens [index] = DOTween.To (() => { return currentCounter; }, (x) => {
					currentCounter = x;
				}, currentChallenge.currentCounter, 1f).OnUpdate (UpdateChallengeText).OnComplete (EndOfAnimatingChallenge);
			} else {
				EndOfAnimatingChallenge ();
			}
		} else {
			EndOfAnimatingChallenge ();
		}
	}

	void UpdateChallengeText(){
		if (isTouching () == false) {
			TG_SoundManager.instance.playScoreCalcSound ();
			currentScript.currentProgress.text = string.Empty + currentCounter + "/" + currentChallenge.nextCounter;
			currentScript.slider.value = ((float)currentCounter / (float)currentChallenge.nextCounter);
			// Kill(false) stops the tween without firing its OnComplete, so
			// EndOfAnimatingChallenge runs once, not twice.
			if(currentCounter >= currentChallenge.currentCounter){
				challengeTweens [currentIndex].Kill (false);
				EndOfAnimatingChallenge ();
			}
		} else {
			challengeTweens [currentIndex].Kill (false);
			EndOfAnimatingChallenge ();
		}
	}

	void EndOfAnimatingChallenge(){
		// Writes the exact target, since a tween that was cut short can leave an intermediate
		// count on screen.
		currentScript.currentProgress.text = string.Empty + currentChallenge.currentCounter + "/" + currentChallenge.nextCounter;
		currentScript.slider.value = ((float)currentChallenge.currentCounter / (float)currentChallenge.nextCounter);

		if (currentChallenge.completed == true) {
			// The index does not advance here; PositionBack2 calls CheckNextChallenge.
			currentScript.CompleteAnimation ();
			currentChallenge.SubmitAchievementComplete ();
		} else {
			CheckNextChallenge ();
		}
	}

	public void CheckNextChallenge(){
		currentIndex += 1;
		Debug.Log ("check next challenge = " + currentIndex);
		// After slots 0, 1 and 2, the index reaches 3 and the next button fades in.
		if (currentIndex < 3) {
			CheckChallengeCurrent (currentIndex);
		} else {
			nextButton.GetComponent<DOTweenAnimation> ().DOPlayById ("fadeIn");
		}
	}

	/// <summary>
	/// Only a touch in its Began phase counts, so holding a finger down does not keep skipping.
	/// </summary>
	bool isTouching(){
		for (int i = 0; i < Input.touchCount; ++i) {
			if (Input.GetTouch(i).phase == TouchPhase.Began) {
				return true;
			}
		}
		return false;
	}

	public void GetChallengeCurrent(int index){
		TG_ChallengeItem item = challengeScriptsCurrent [index];
		TG_Challenge challenge = TG_ChallengeManager.instance.GetChallengeInfo (index);

		item.title.text = challenge.description;
		// The text is written before the zero guard, so a nextCounter of 0 still shows, for
		// example, "3/0".
		item.currentProgress.text = string.Empty + challenge.currentCounter + "/" + challenge.nextCounter;

		if (challenge.nextCounter <= 0) {
			// Avoids dividing by zero by changing nextCounter on the returned challenge; 3 of 10
			// gives a slider value of 0.3.
			challenge.nextCounter = 1;
		}

		item.slider.value = ((float)challenge.currentCounter / (float)challenge.nextCounter);
		item.currentCounter = challenge.currentCounter;
		item.checkedBox.SetActive (false);
		item.uncheckedBox.SetActive (true);
	}

	public void GetChallengeNext(int index){
		Debug.Log ("index = " + index);
		TG_ChallengeItem item = challengeScriptsNext [index];
		// When called from TG_ChallengeItem.ChangeChallenge, this reads the slot right after the
		// manager's GetChallenge.
		TG_Challenge challenge = TG_ChallengeManager.instance.GetChallengeInfo (index);

		item.title.text = challenge.description;
		item.currentProgress.text = string.Empty + challenge.currentCounter + "/" + challenge.nextCounter;

		if (challenge.nextCounter <= 0) {
			challenge.nextCounter = 1;
		}

		item.slider.value = ((float)challenge.currentCounter / (float)challenge.nextCounter);
		item.currentCounter = challenge.currentCounter;
		item.checkedBox.SetActive (false);
		item.uncheckedBox.SetActive (true);
	}

	public void ChangeChallenge(int index){
		TG_ChallengeItem currentScript = challengeScriptsCurrent [index];
		TG_ChallengeItem nextScript = challengeScriptsNext [index];

		// The current row plays its "headOut" animation while the next row plays "headIn".
		currentScript.GetComponent<DOTweenAnimation> ().DOPlayById ("headOut");
		nextScript.GetComponent<DOTweenAnimation> ().DOPlayById ("headIn");
	}

	public void PositionBack1(int index){
		GetChallengeCurrent (index);
		TG_ChallengeItem currentScript = challengeScriptsCurrent [index];
		Vector3 backIn = currentScript.transform.localPosition;
		backIn.x = 0;
		currentScript.transform.localPosition = backIn;
	}

	public void PositionBack2(int index){
		// Refills the current row rather than the next one, then puts the next row at x 500 and
		// moves on to the following slot.
		GetChallengeCurrent (index);
		TG_ChallengeItem nextScript = challengeScriptsNext [index];
		Vector3 backIn = nextScript.transform.localPosition;
		backIn.x = 500;
		nextScript.transform.localPosition = backIn;
		CheckNextChallenge ();
	}
}
