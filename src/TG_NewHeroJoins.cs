/*
 * Replaces the hero model in the placeholder with the last picked costume's prefab, reusing the
 * old model's anchored position.
 */
using UnityEngine;

public class TG_NewHeroJoins : MonoBehaviour {
	public TG_UIAnimations uiAnimation;
	public GameObject heroPlaceHolder;

	public void ChangeHero() {
		Transform oldHero = heroPlaceHolder.transform.GetChild(0);
		Vector3 pos = oldHero.GetComponent<RectTransform>().anchoredPosition;

		//Delete old hero
		Destroy(oldHero.gameObject);

		//Instantiate
		GameObject a = Instantiate(TG_PlayerManager.instance.lastCostumePicked.costumeSelectionPrefab);
		// The prefab is scaled 200 times on x and y for display on the UI canvas.
		Vector3 aScale = a.transform.localScale;
		aScale.Set(200, 200, 1);
		a.transform.localScale = aScale;

		//Set new hero in UI
		TG_HeroSelection h = a.GetComponent<TG_HeroSelection>();
		h.ForResultScreen();
		h.baseLocked.SetActive(false);
		h.baseUnlocked.SetActive(false);
		h.PoseMode();

		// Passing false keeps the local scale and position as set rather than recomputing them
		// against the parent.
		a.transform.SetParent(heroPlaceHolder.transform, false);
		a.GetComponent<RectTransform>().anchoredPosition = pos;
	}
}
