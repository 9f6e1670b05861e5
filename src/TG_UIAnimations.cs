/*
 * Plays DOTween animations by id on two lists, tweens and tweens2, to fade a UI element in or out.
 * It activates the GameObject first so the tweens can run. FadeOut can be delayed, and Update
 * counts that delay in unscaled time.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class TG_UIAnimations : MonoBehaviour {
	
	public List<DOTweenAnimation> tweens;
	public List<DOTweenAnimation> tweens2;
	
	float currTime = 0;
	bool invokeUsed = false;
	float invokeDelay;
		
	void Start () {

	
	}

	public void RestartAll(List<DOTweenAnimation> doTweens)
	{
		int count = doTweens.Count;
		for (int i = 0; i < count; i++) {
			DOTweenAnimation tween = doTweens [i];
			tween.DORestart(false);
		}
	}
	
	public void ReverseAll(List<DOTweenAnimation> doTweens)
	{
		int count = doTweens.Count;
		for(int i =0; i < count; i++)
		{
			DOTweenAnimation tween = doTweens[i];
			tween.DOPlayBackwards();
		}
	}
	
	public void RestartAllByID(string id, List<DOTweenAnimation> doTweens, bool disableWhenComplete = false)
	{
		int count = doTweens.Count;
		for(int i =0; i < count; i++)
		{
			DOTweenAnimation tween = doTweens[i];
			tween.DORestartById(id);
		}
	}
	
	public void FadeIn()
	{
		gameObject.SetActive (true);
		this.RestartAllByID ("fadeIn", this.tweens);
	}
	
	public void FadeOut(float delay = 0)
	{
		// A positive delay only records the delay. Update starts the fade once that much unscaled
		// time has passed, and a new call restarts the count.
		if(delay <= 0)
		{
			gameObject.SetActive (true);
			this.RestartAllByID ("fadeOut", this.tweens);
		}
		else {
			currTime = 0;
			invokeUsed = true;
			invokeDelay = delay;
		}
	}

	void Update() {
		if (invokeUsed) {
			// Unscaled time keeps the delay running while Time.timeScale is zero. Example:
			// FadeOut(0.5f) plays the fadeOut tweens on the first frame at or after 0.5 seconds.
			currTime += Time.unscaledDeltaTime;
			
			if(currTime >= invokeDelay)
			{
				currTime = 0;
				gameObject.SetActive (true);
				RestartAllByID ("fadeOut", this.tweens, false);
				invokeUsed = false;
			}
		}
	}
	
	void FadeOutDelay()
	{
		gameObject.SetActive (true);
		RestartAllByID ("fadeOut", this.tweens);
	}
	
	public void FadeIn2()
	{
		gameObject.SetActive (true);

		this.RestartAllByID ("fadeIn", this.tweens2);
	}

	public void FadeOut2()
	{
		gameObject.SetActive (true);
		
		this.RestartAllByID ("fadeOut", this.tweens2);
	}
	
	public void DisableGameObject()
	{
		gameObject.SetActive (false);
	}
}
