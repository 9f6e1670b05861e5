/*
 * Chains foreground pieces like the base strip, but each appended piece is shown only three times
 * in ten. Hidden pieces still advance the chain as spacers. The first piece keeps whatever active
 * state it arrives with.
 */
using UnityEngine;

public class TG_CreateForeground : TG_CreateAnotherOnTheEnd
{
	// Use this for initialization
	void Start()
	{
		prefabs = TG_ThemeManager.instance.currentTheme.foregroundPrefabs;
		Init();
	}

	protected override void CreateNext()
	{
		if (transform.childCount > 0)
		{
			GameObject tmpObj = transform.GetChild(transform.childCount - 1).gameObject;
			// The sprite's own width, as a hidden piece's renderer has empty bounds.
			float tmpObjWidth = tmpObj.GetComponent<SpriteRenderer>().sprite.bounds.size.x * tmpObj.transform.lossyScale.x;
			Vector3 newPos = tmpObj.transform.position;
			newPos.x += tmpObjWidth;

			GameObject gO = GetRandomPrefab();
			string gOName = gO.name;
			GameObject bg = TG_ObjectPooler.instance.GetGameObject(gOName);
			if (bg == null)
			{
				bg = GameObject.Instantiate(gO);
			}
			bg.name = gOName;
			bg.transform.SetParent(transform, false);

			newPos.y = bg.transform.position.y;
			bg.transform.position = newPos;
			// Integer Random.Range excludes the upper bound, so rand is 0–9 and values 0–2 give
			// the 30% chance of an active piece.
			int rand = Random.Range(0, 10);
			if (rand < 3)
			{
				bg.SetActive(true);
			}
			else
			{
				bg.SetActive(false);
			}
		}
		else
		{
			GameObject gO = GetRandomPrefab();
			string gOName = gO.name;
			GameObject bg = TG_ObjectPooler.instance.GetGameObject(gOName);
			if (bg == null)
			{
				bg = GameObject.Instantiate(gO);
			}
			bg.name = gOName;
			bg.transform.SetParent(transform, false);
		}
	}

	// Update is called once per frame
	void LateUpdate()
	{
		base.LateUpdate();
	}
}
