/*
 * Drives one challenge row. Restart shows the unchecked box. CompleteAnimation swaps to the
 * checked box and shrinks it into place over 0.3 s; it then plays particles and a coin bonus, and
 * 1 s later swaps in a replacement challenge for the screen's current slot.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TG_ChallengeItem : MonoBehaviour {

	public GameObject checkedBox;
	public GameObject uncheckedBox;
	public Text title;
	public Text currentProgress;
	public Slider slider;
	public Image whiteImage;
	public ParticleSystem ps;

	[HideInInspector]
	public int currentCounter;

	void Start () {
	
	}

	public void Restart(){
		uncheckedBox.SetActive(true);
		checkedBox.SetActive(false);
	}

	public void CompleteAnimation(){
		Vector3 scaleDown = new Vector3 (5f, 5f, 5f);

		uncheckedBox.SetActive (false);
		checkedBox.SetActive (true);
		checkedBox.transform.localScale = scaleDown;
		// Scales from 5 down to 1; the particle and bonus step starts only when this tween
		// finishes.
		checkedBox.transform.DOScale (new Vector3 (1f, 1f, 1f), 0.3f).OnComplete (PlayParticleSystem);
		PlayWhiteImage ();
	}

	private void PlayParticleSystem(){
		ps.Play ();

		// The slot comes from the screen's currentIndex, not from this item, for both the bonus
		// amount and the swap.
		int currentIndex = TG_StaticVars.instance.challengesScreen.currentIndex;
		TG_StaticVars.instance.challengesScreen.coinChallengeBonus.Appear (transform.position, 0.5f, TG_ChallengeManager.instance.currentChallenges[currentIndex].bonusCoin);

		Invoke ("ChangeChallenge", 1f);
	}

	private void PlayWhiteImage(){
		whiteImage.GetComponent<DOTweenAnimation> ().DOPlayById ("start");
	}

	public void ChangeChallenge(){
		Debug.Log ("change challenge");
		int currentIndex = TG_StaticVars.instance.challengesScreen.currentIndex;
		// The manager's GetChallenge runs first, so GetChallengeNext fills the incoming row from
		// the replacement.
		TG_ChallengeManager.instance.GetChallenge (currentIndex);
		TG_StaticVars.instance.challengesScreen.GetChallengeNext (currentIndex);
		TG_StaticVars.instance.challengesScreen.ChangeChallenge (currentIndex);
	}
}
