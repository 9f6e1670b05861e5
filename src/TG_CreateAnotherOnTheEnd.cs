/*
 * Keeps a horizontal strip of sprite pieces under this object and scrolls it left against the
 * player's horizontal velocity. Each new piece is chained onto the right edge of the last child. A
 * subclass fills prefabs and then calls Init, which lays down minCount pieces. After that, every
 * LateUpdate pools the leftmost piece once it leaves the main camera's view and appends one
 * replacement. It then moves the strip and recentres it when it drifts far. Pieces are taken from
 * the object pooler by prefab name, with Instantiate used when the pooler returns null.
 */
using System.Collections.Generic;
using UnityEngine;

public class TG_CreateAnotherOnTheEnd : MonoBehaviour
{
	/// <summary>
	/// Number of pieces Init lays down; afterwards each recycled piece is matched by one new piece.
	/// </summary>
	public int minCount;
	protected List<GameObject> prefabs;
	public float speed;
	protected GameObject player;
	protected Rigidbody playerRigidBody;
	protected Vector3 prevPlayerPos;

	protected virtual void Init()
	{
		player = TG_StaticVars.instance.player;
		playerRigidBody = player.GetComponent<Rigidbody>();

		int i;
		int n = minCount;
		for (i = 0; i < n; ++i)
		{
			CreateNext();
		}
	}

	protected virtual void CreateNext()
	{
		if (transform.childCount > 0)
		{
			// The newest piece is the last child because new pieces are appended by SetParent;
			// e.g. a piece at x=4 that is 8 wide puts the next one at x=12.
			GameObject tmpObj = transform.GetChild(transform.childCount - 1).gameObject;
			float tmpObjWidth = tmpObj.GetComponent<SpriteRenderer>().bounds.size.x;
			Vector3 newPos = tmpObj.transform.position;
			newPos.x += tmpObjWidth;

			GameObject gO = GetRandomPrefab();
			string gOName = gO.name;
			GameObject bg = TG_ObjectPooler.instance.GetGameObject(gOName);
			if (bg == null)
			{
				bg = GameObject.Instantiate(gO);
			}
			// The name is set back to the prefab name because the pooler is queried by that name
			// when the piece is reused.
			bg.name = gOName;
			bg.transform.SetParent(transform, false);

			// Only x follows the chain; the piece keeps the y it has after parenting.
			newPos.y = bg.transform.position.y;
			bg.transform.position = newPos;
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

	protected GameObject GetRandomPrefab()
	{
		int rindex = Random.Range(0, prefabs.Count);
		return prefabs[rindex];
	}

	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	protected void LateUpdate()
	{
		UpdateBackground();
	}

	protected virtual void UpdateBackground()
	{
		if (transform.childCount > 0)
		{
			Transform child = transform.GetChild(0);
			// Width is sprite size times world scale, so a 4-unit sprite at scale 2 counts as 8;
			// the centre plus half that is the right edge for a centred pivot, and viewport x
			// below 0 means it is left of the view.
			float tmpObjWidth = child.gameObject.GetComponent<SpriteRenderer>().sprite.bounds.size.x * child.lossyScale.x;
			Vector3 tmpPos = child.position;
			tmpPos.x += tmpObjWidth * 0.5f;
			Vector3 viewPos = Camera.main.WorldToViewportPoint(tmpPos);
			if (viewPos.x < 0f)
			{
				TG_ObjectPooler.instance.SaveGameObject(child.gameObject);
				CreateNext();
			}

		}

		MoveBackground();
		ResetPosition();
	}

	protected virtual void MoveBackground()
	{
		// Follows whichever hero leads now, since ChangeRole hands the lead on when a leader dies.
		if (TG_StaticVars.instance.player != null && player != TG_StaticVars.instance.player)
		{
			player = TG_StaticVars.instance.player;
			playerRigidBody = player.GetComponent<Rigidbody>();
		}
		if (player != null)
		{
			Vector3 tmpPos = transform.position;
			// E.g. velocity 10, speed 0.5 and a 1/60 s frame move the strip about 0.083 left.
			tmpPos.x -= playerRigidBody.velocity.x * speed * Time.deltaTime;
			transform.position = tmpPos;
		}
	}

	protected void ResetPosition()
	{
		// Past ±1000 the parent x is zeroed and the old x is added to each child, so every child
		// keeps its world position.
		if (Mathf.Abs(transform.position.x) > 1000f)
		{
			Vector3 tmpPos = transform.position;
			float tmpPosX = tmpPos.x;
			tmpPos.x = 0f;
			transform.position = tmpPos;
			int i;
			int n = transform.childCount;
			for (i = 0; i < n; ++i)
			{
				Transform child = transform.GetChild(i);
				tmpPos = child.position;
				tmpPos.x += tmpPosX;
				child.position = tmpPos;
			}
		}
	}
}
