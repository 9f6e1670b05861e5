/*
 * Spawns clouds at a random scale, height and speed instead of chaining them edge to edge. Init
 * scatters minCount clouds across viewport x 0 to 1.5. Each later cloud starts just past the right
 * edge of the main camera's view. Every LateUpdate checks all clouds, pools any that have left the
 * view and spawns one replacement for each, then scrolls the layer as the base class does. Each
 * cloud's TG_Cloud component gets its own speed here.
 */
using UnityEngine;

public class TG_CreateClouds : TG_CreateAnotherOnTheEnd
{
	// Use this for initialization
	void Start()
	{
		prefabs = TG_ThemeManager.instance.currentTheme.cloudPrefabs;
		Init();
	}

	// Update is called once per frame
	void LateUpdate()
	{
		base.LateUpdate();
	}

	protected override void Init()
	{
		player = TG_StaticVars.instance.player;
		playerRigidBody = player.GetComponent<Rigidbody>();

		int i;
		// This replaces the base Init rather than calling it, so the player fields must be set
		// here; MoveBackground reads playerRigidBody.
		for (i = 0; i < minCount; ++i)
		{
			GameObject gO = GetRandomPrefab();
			string gOName = gO.name;
			GameObject bg = TG_ObjectPooler.instance.GetGameObject(gOName);
			if (bg == null)
			{
				bg = GameObject.Instantiate(gO);
			}
			bg.name = gOName;
			Vector3 lScale = bg.transform.localScale;
			// One factor for x and y keeps the aspect ratio; float Random.Range can return any
			// value from 0.5 to 1.1 inclusive.
			float randScale = Random.Range(0.5f, 1.1f);
			lScale.Set(randScale, randScale, 1f);
			bg.transform.localScale = lScale;
			bg.transform.SetParent(transform, false);

			Vector3 newPos = bg.transform.position;

			// Viewport x above 1 is right of the view, so some of the first clouds start off
			// screen and drift in.
			float randX = Random.Range(0f, 1.5f);
			Vector3 vPos = new Vector3(randX, 0f, bg.transform.position.z);
			float tmpX = Camera.main.ViewportToWorldPoint(vPos).x;
			float randY = Random.Range(TG_StaticVars.instance.cloudYMin, TG_StaticVars.instance.cloudYMax);
			newPos.x = tmpX;
			newPos.y = randY;
			bg.transform.position = newPos;

			bg.GetComponent<TG_Cloud>().speed = Random.Range(TG_StaticVars.instance.cloudSpeedMin, TG_StaticVars.instance.cloudSpeedMax);
		}
	}

	protected override void CreateNext()
	{
		//create new cloud,,initial position is random
		GameObject gO = GetRandomPrefab();
		string gOName = gO.name;
		GameObject newCloud = TG_ObjectPooler.instance.GetGameObject(gOName);
		if (newCloud == null)
		{
			newCloud = GameObject.Instantiate(gO);
		}
		else
		{
			Debug.Log("got " + newCloud.name);
		}
		newCloud.name = gOName;
		newCloud.transform.SetParent(transform, false);
		Vector3 lScale = newCloud.transform.localScale;
		float randScale = Random.Range(0.5f, 1.1f);
		lScale.Set(randScale, randScale, 1f);
		newCloud.transform.localScale = lScale;

		float newCloudWidth = newCloud.GetComponent<SpriteRenderer>().bounds.size.x;
		float tmpX = Camera.main.ViewportToWorldPoint(new Vector3(1f, 0f, newCloud.transform.position.z)).x;
		float randY = Random.Range(TG_StaticVars.instance.cloudYMin, TG_StaticVars.instance.cloudYMax);
		Vector3 newPos = newCloud.transform.position;
		// Adding half the width places the cloud's left side at the view's right edge for a
		// centred pivot.
		newPos.x = tmpX + newCloudWidth * 0.5f;
		newPos.y = randY;
		newCloud.transform.position = newPos;

		//set cloud speed
		newCloud.GetComponent<TG_Cloud>().speed = Random.Range(TG_StaticVars.instance.cloudSpeedMin, TG_StaticVars.instance.cloudSpeedMax);
	}

	protected override void UpdateBackground()
	{
		int n = transform.childCount;
		// Every cloud is tested, not only the first, because clouds move at their own speeds and
		// need not leave in child order.
		for (int i = n - 1; i >= 0; i--)
		{
			Transform child = transform.GetChild(i);
			float tmpObjWidth = child.gameObject.GetComponent<SpriteRenderer>().bounds.size.x;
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
}
