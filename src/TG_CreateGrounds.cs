/*
 * Streams the level's buildings. At start, the building creator builds every building once, and
 * those buildings and their contents go back to the object pooler. Buildings are then added until
 * the newest is at least groundCreateMinDistanceFromPlayer from the player. After the game starts,
 * each building gets enemies, obstacles, overlap culling and coins, and sometimes birds and a
 * power-up. Once a random delay has elapsed, one inside building replaces a normal one. Every
 * frame, the leftmost building is pooled when it leaves the view, the chain is topped up and this
 * object is recentred.
 */
using System.Collections.Generic;
using UnityEngine;

public class TG_CreateGrounds : MonoBehaviour
{
	TG_Theme theme;
	/// <summary>
	/// Horizontal distance from the player to the newest building, measured again after each
	/// building is added.
	/// </summary>
	float distCounter;
	public GameObject player;
	TG_BuildingCreator buildingCreator;
	GameObject currBuilding;
	/// <summary>
	/// Seconds counted since the last inside building; the count runs only while gameStarted is
	/// true and no inside building is pending.
	/// </summary>
	float delayCounter;
	/// <summary>
	/// The inspector value is replaced in Start by a random value between the inside-building min
	/// and max.
	/// </summary>
	public float delayBeforeCreateInsideBuilding = 10f;
	/// <summary>
	/// Set by Update when the delay elapses and cleared by CreateNext when used, so at most one
	/// inside building is queued.
	/// </summary>
	bool ableToCreateInsideBuilding;
	TG_EnemyCreator enemyCreator;
	TG_ObstacleCreator obstacleCreator;

	// Use this for initialization
	void Start()
	{
		theme = TG_ThemeManager.instance.currentTheme;
		// Cleared before the first buildings are made, so Start's buildings come with no enemies,
		// obstacles, birds or coins.
		TG_StaticVars.instance.gameStarted = false;
		player = TG_StaticVars.instance.player;

		enemyCreator = GetComponent<TG_EnemyCreator>();
		obstacleCreator = GetComponent<TG_ObstacleCreator>();

		buildingCreator = GetComponent<TG_BuildingCreator>();
		delayBeforeCreateInsideBuilding = Random.Range(TG_StaticVars.instance.insideBuildingAppearsEveryMin, TG_StaticVars.instance.insideBuildingAppearsEveryMax);

		// Must come before the distance check: once it returns this object has no children, so
		// distCounter starts at 0.
		InitPooler();
		CheckDistanceAndCreateGrounds();
	}

	protected void InitPooler()
	{
		//create all needed buildings
		buildingCreator.CreateAll();

		// This always reads child 0, so the loop ends only when SaveGameObject takes each building
		// out of this object.
		while (transform.childCount > 0)
		{
			Transform child = transform.GetChild(0);
			int n = child.transform.childCount - 1;
			//save building objects that were placed to ObjectParent
			//enemies,obstacles,levels,coins
			for (int i = n; i >= 0; --i)
			{
				Transform objTransform = child.transform.GetChild(i);
				TG_ObjectPooler.instance.SaveGameObject(objTransform.gameObject);
			}
			TG_ObjectPooler.instance.SaveGameObject(child.gameObject);
		}
	}

	protected void CreateNext()
	{

		if (!TG_StaticVars.instance.gameStarted)
		{
			//game hasn't started yet;spawn first level at start
			currBuilding = buildingCreator.CreateBuilding(-1, true, true, true, false);
		}
		else
		{
			if (ableToCreateInsideBuilding)
			{
				//create an inside building for this build
				currBuilding = buildingCreator.CreateInsideBuilding();
				// Cleared at once so the next building is normal and Update starts counting the
				// delay again.
				ableToCreateInsideBuilding = false;
				//check if this inside building has any ogstacles or enemies
				enemyCreator.CreateEnemies(currBuilding.GetComponent<TG_BuildingOrganizer>().roof, currBuilding);
				obstacleCreator.CreateObstacles(currBuilding.GetComponent<TG_BuildingOrganizer>().roof, currBuilding);
			}
			else
			{
				currBuilding = buildingCreator.CreateBuilding(-1, true, true, true, false);

				//check if this building has any obstacles or enemies
				enemyCreator.CreateEnemies(currBuilding.GetComponent<TG_BuildingOrganizer>().roof, currBuilding);
				obstacleCreator.CreateObstacles(currBuilding.GetComponent<TG_BuildingOrganizer>().roof, currBuilding);

				//create birds
				int rAmount = Random.Range(0, 100);
				// Values 31–99 out of 0–99 give birds about 69% of the time.
				if (rAmount > 30)
				{
					CreateBirds();
				}
			}


			//if any of the objects overlapped,destroy thenm
			DestroyOverlappedObjects(currBuilding);

			// Coins bridge from the creator's prevBuilding to the new building, and are skipped
			// when there is no prevBuilding.
			if (buildingCreator.prevBuilding != null)
			{
				CreateConnectingCoins(buildingCreator.prevBuilding, currBuilding);
			}

			CreateLayoutCoins(currBuilding);
		}

	}

	protected void CreateLayoutCoins(GameObject building)
	{
		// Values 0–4 return early, so a layout is placed on half the buildings.
		int rmaybe = Random.Range(0, 10);
		if (rmaybe < 5)
		{
			//don't create
			return;
		}
		//coin layout
		int rCoinLayout = Random.Range(0, TG_StaticVars.instance.coinLayoutPrefabs.Count);
		TG_Building thisBuilding = building.GetComponent<TG_Building>();
		GameObject tmpCoinLayout = TG_StaticVars.instance.coinLayoutPrefabs[rCoinLayout];
		float tmpCoinLayoutWidth = tmpCoinLayout.GetComponent<BoxCollider>().size.x;
		float coinSize = TG_StaticVars.instance.coinSize;
		// Keeps the layout's centre one coin size plus half its width inside the roof; e.g. a roof
		// from x 0 to 20, coin size 1 and layout width 6 allow centres from 4 to 16.
		float coinMinX = thisBuilding.posStart.x + coinSize + tmpCoinLayoutWidth * 0.5f;
		float coinMaxX = thisBuilding.posEnd.x - coinSize - tmpCoinLayoutWidth * 0.5f;
		float coinX = Random.Range(coinMinX, coinMaxX);
		float coinY = thisBuilding.posEnd.y;
		GameObject coinLayoutObj = Instantiate(tmpCoinLayout, new Vector3(coinX, coinY, 0.0f), Quaternion.identity);
		coinLayoutObj.transform.SetParent(TG_StaticVars.instance.ObjectParent.transform, true);
		//		powerup if available
		int rAmount = Random.Range(0, 100);
		bool willCreatePowerUp = false;
		// Values 51–99 give about a 49% chance, and none while a power-up is on.
		if (rAmount > 50 && !TG_PlayerManager.instance.powerUpOn)
		{
			willCreatePowerUp = true;
		}

		if (willCreatePowerUp)
		{
			// The layout's first child holds the coins; one of them, chosen at random, is pooled
			// and the power-up takes its place.
			GameObject childCoins = coinLayoutObj.transform.GetChild(0).gameObject;
			rCoinLayout = Random.Range(0, childCoins.transform.childCount);
			Transform cCoin = childCoins.transform.GetChild(rCoinLayout);
			string gOName = TG_StaticVars.instance.powerupPrefab.name;
			GameObject powerUp = TG_ObjectPooler.instance.GetGameObject(gOName);
			if (powerUp == null)
			{
				powerUp = Instantiate(TG_StaticVars.instance.powerupPrefab, cCoin.position, Quaternion.identity);
			}
			powerUp.transform.position = cCoin.position;
			powerUp.transform.rotation = Quaternion.identity;
			powerUp.name = gOName;
			powerUp.transform.SetParent(TG_StaticVars.instance.ObjectParent.transform, true);

			TG_ObjectPooler.instance.SaveGameObject(cCoin.gameObject);

		}
	}

	protected void CreateConnectingCoins(GameObject building1, GameObject building2)
	{
		//only create if player is at certain velocity
		if (TG_PlayerManager.instance.mainCharControl.hSpeed < TG_PlayerManager.instance.mainCharControl.hSpeedMax)
		{
			return;
		}

		int rAmount = Random.Range(0, 100);
		bool willCreatePowerUp = false;
		if (rAmount > 50 && !TG_PlayerManager.instance.powerUpOn)
		{
			willCreatePowerUp = true;
		}

		TG_Building b1 = building1.GetComponent<TG_Building>();
		TG_Building b2 = building2.GetComponent<TG_Building>();

		// don't create if buildings are inside
		if (b1.insideBuilding || b2.insideBuilding)
		{
			return;
		}

		// Coins trace a jump arc from b1's end. The start velocity is (hSpeedMax−1, vSpeed−1), and
		// gravity is applied on each step until the arc falls back to b2's start height.
		float hS = TG_PlayerManager.instance.mainCharControl.hSpeedMax;
		float vS = TG_PlayerManager.instance.mainCharControl.vSpeed;
		float grav = Physics.gravity.y;
		Vector2 posHor = new Vector2(hS - 1, 0.0f);
		Vector2 posVert = new Vector2(0.0f, vS - 1);
		Vector2 posB1 = posHor + posVert;
		Vector2 normalB1 = new Vector2(posB1.x, posB1.y);
		normalB1.Normalize();
		float magnitude = posB1.magnitude;
		Vector2 moveTo = b1.posEnd;
		Vector2 bend2 = b2.posStart;
		bool minus = false;
		// deltTime = 2/magnitude, so each step moves the point 2 units; e.g. velocity (9,11) has
		// magnitude ≈14.2 and deltTime ≈0.14.
		float timeAccum = 2.0f; //delta time step
		float deltTime;
		// Highest y reached so far; once y drops below it, minus marks the descent.
		float yBtw = -10000f;

		bool reset = false;
		bool hitMid = false;

		// The parent is placed at b2's start, and coins are attached keeping their world
		// positions, so they stay on the arc.
		GameObject coinParent = new GameObject();
		coinParent.name = "coinParent";
		coinParent.AddComponent<TG_CoinsController>();
		coinParent.transform.SetParent(TG_StaticVars.instance.ObjectParent.transform, false);
		coinParent.transform.position = bend2;

		float coinDist = TG_StaticVars.instance.coinSize;

		while (true)
		{
			deltTime = timeAccum / magnitude;
			bool instCoin = true;
			moveTo.x += normalB1.x * magnitude * deltTime;
			moveTo.y += normalB1.y * magnitude * deltTime;
			if (yBtw < moveTo.y)
			{
				yBtw = moveTo.y;
			}
			else if (yBtw > moveTo.y)
			{
				minus = true;
			}

			if (minus)
			{
				//check how many coins horizontally would fit onto the way down but only if player didn't reach mid point yet
				if (b2.posStart.y - b1.posEnd.y >= 3f && !reset)
				{
					reset = true;
					hitMid = true;
				}
				else if (!reset)
				{
					reset = true;
					if (Random.Range(0, 5) <= 1)
					{
						hitMid = true;
					}
					else
					{
						hitMid = false;
					}

					if (b1.posEnd.y >= 4f)
					{
						hitMid = false;
					}
				}

				//hit the mid point
				if (hitMid)
				{
					// Undoes the last step and relaunches from the previous point with the smaller
					// velocity (hS−2, vS−2). No coin is placed on this step, and because reset
					// stays set, this happens at most once per arc.
					minus = false;
					moveTo.x -= normalB1.x * magnitude * deltTime;
					moveTo.y -= normalB1.y * magnitude * deltTime;
					posHor.Set(hS - 2, 0.0f);
					posVert.Set(0.0f, vS - 2);
					posB1 = posHor + posVert;
					normalB1.Set(posB1.x, posB1.y);
					normalB1.Normalize();
					magnitude = posB1.magnitude;
				}
				// The arc ends when the falling point reaches b2's start height.
				if (moveTo.y <= bend2.y && minus)
				{
					//created enough coins; end cycle
					break;
				}
			}
			if (!hitMid)
			{
				// Negative gravity bends the velocity down a little each step; magnitude and
				// direction are recomputed so the next step is still 2 units long.
				posB1.y += grav * deltTime;
				magnitude = posB1.magnitude;
				normalB1.Set(posB1.x, posB1.y);
				normalB1.Normalize();
				// While falling, a coin is skipped when its lower edge would sit below b2's start
				// height.
				if (moveTo.y - coinDist * 0.5f < bend2.y && minus)
				{
					instCoin = false;
				}
				if (instCoin)
				{
					string gOName = TG_StaticVars.instance.coinPrefab.name;
					GameObject newCoinObj = TG_ObjectPooler.instance.GetGameObject(gOName);
					if (newCoinObj == null)
					{
						newCoinObj = Instantiate(TG_StaticVars.instance.coinPrefab, new Vector3(moveTo.x, moveTo.y, 0.0f), Quaternion.identity);
					}
					newCoinObj.name = gOName;
					newCoinObj.transform.position = new Vector3(moveTo.x, moveTo.y, 0.0f);
					newCoinObj.transform.rotation = Quaternion.Euler(0, 0, 0);
					newCoinObj.transform.SetParent(coinParent.transform, true);
				}

			}
			else
			{
				hitMid = false;
			}
		}
		// create a power up but mayne
		if (willCreatePowerUp)
		{
			int childIndex = Random.Range(0, coinParent.transform.childCount);
			Transform randCoin = coinParent.transform.GetChild(childIndex);
			string gOName = TG_StaticVars.instance.powerupPrefab.name;
			GameObject powerUp = TG_ObjectPooler.instance.GetGameObject(gOName);
			if (powerUp == null)
			{
				powerUp = Instantiate(TG_StaticVars.instance.powerupPrefab, randCoin.position, Quaternion.identity);
			}
			powerUp.transform.position = randCoin.position;
			powerUp.transform.rotation = Quaternion.identity;
			powerUp.name = gOName;
			powerUp.transform.SetParent(TG_StaticVars.instance.ObjectParent.transform, true);

			TG_ObjectPooler.instance.SaveGameObject(randCoin.gameObject);
		}
	}

	protected void DestroyOverlappedObjects(GameObject building)
	{
		TG_Building tmpBuilding = building.GetComponent<TG_Building>();

		int i;
		// Every enemy–obstacle pair within 3 units loses one side at random. Removing an obstacle
		// lets the inner loop go on; removing an enemy ends the inner loop so that enemy is not
		// compared again.
		int nEnemy = tmpBuilding.enemies.Count;
		for (i = nEnemy - 1; i >= 0; --i)
		{
			int j;
			int nObs = tmpBuilding.obstacles.Count;
			for (j = nObs - 1; j >= 0; --j)
			{
				Transform enemyTransform = tmpBuilding.enemies[i].transform;
				Transform obsTransform = tmpBuilding.obstacles[j].transform;
				float distance = Vector2.Distance(enemyTransform.position, obsTransform.position);
				float minDistance = 3f;
				if (distance <= minDistance)
				{
					//overlapped,remove one of them
					Debug.Log("overlapped objects distance = " + distance);
					int rand = Random.Range(0, 2);
					if (rand == 0)
					{
						//remove obstacle and keep enemy
						tmpBuilding.obstacles.Remove(obsTransform.gameObject);
						Destroy(obsTransform.gameObject);
						Debug.Log("obstacle removed, enemy stays");
					}
					else
					{
						//remove enemy and keep obstacle
						tmpBuilding.enemies.Remove(enemyTransform.gameObject);
						Destroy(enemyTransform.gameObject);
						Debug.Log("enemy removed, obstacle stays");
						break;
					}
				}
			}
		}
	}

	protected void CreateBirds()
	{
		if (currBuilding != null && theme.birdPrefabs != null && theme.birdPrefabs.Count > 0)
		{
			// Integer range without its top value gives 5–19 birds.
			int birdAmount = Random.Range(5, 20);
			// Width comes from the first MeshRenderer in the building; birds spread across that
			// span centred on the building's x.
			float currWidth = currBuilding.GetComponentInChildren<MeshRenderer>().bounds.size.x;
			int birdTypes = theme.birdPrefabs.Count;
			int i;
			for (i = 0; i < birdAmount; ++i)
			{
				int randIndex = Random.Range(0, birdTypes);
				string gOName = theme.birdPrefabs[randIndex].name;
				GameObject bird = TG_ObjectPooler.instance.GetGameObject(gOName);
				if (bird == null)
				{
					bird = GameObject.Instantiate<GameObject>(theme.birdPrefabs[randIndex]);
				}
				bird.name = gOName;
				Vector3 newPos = bird.transform.position;
				newPos.y = currBuilding.transform.position.y;
				// Raised by half the sprite height so the bird stands on the building's y, with z
				// varied within ±0.5.
				newPos.y += bird.GetComponent<SpriteRenderer>().bounds.size.y * 0.5f;
				newPos.z = Random.Range(-0.5f, 0.5f);

				float currMinX = currBuilding.transform.position.x - currWidth * 0.5f;
				newPos.x = Random.Range(currMinX, currMinX + currWidth);
				bird.transform.position = newPos;
				bird.transform.SetParent(TG_StaticVars.instance.ObjectParent.transform, true);
			}
		}
	}

	protected void CheckDistanceAndCreateGrounds()
	{
		if (player == null)
		{
			return;
		}

		if (transform.childCount > 0)
		{
			GameObject lastOb = transform.GetChild(transform.childCount - 1).gameObject;
			// The last child is the newest building.
			distCounter = Mathf.Abs(lastOb.transform.position.x - player.transform.position.x);
		}
		else
		{
			distCounter = 0f;
		}
		// Each pass adds a building and measures again from currBuilding, so the loop ends only
		// when the newest building is far enough out.
		while (distCounter < TG_StaticVars.instance.groundCreateMinDistanceFromPlayer)
		{
			CreateNext();
			distCounter = Mathf.Abs(currBuilding.transform.position.x - player.transform.position.x);
		}
	}

	// Update is called once per frame
	void Update()
	{
		UpdateGround();
		CheckDistanceAndCreateGrounds();
		ResetPosition();

		// The inside-building timer runs only after the game starts and while none is pending.
		if (!ableToCreateInsideBuilding && TG_StaticVars.instance.gameStarted)
		{
			//wait until the delay counter is satytsfied
			delayCounter += Time.deltaTime;
			if (delayCounter >= delayBeforeCreateInsideBuilding)
			{
				delayCounter = 0;
				ableToCreateInsideBuilding = true;
				//reset the delay
				delayBeforeCreateInsideBuilding = Random.Range(TG_StaticVars.instance.insideBuildingAppearsEveryMin, TG_StaticVars.instance.insideBuildingAppearsEveryMax);
			}
		}
	}

	protected virtual void UpdateGround()
	{
		if (transform.childCount > 0)
		{
			Transform child = transform.GetChild(0);
			float tmpObjWidth = child.gameObject.GetComponentInChildren<MeshRenderer>().bounds.size.x;
			Vector3 tmpPos = child.position;
			tmpPos.x += tmpObjWidth * 0.5f;
			Vector3 viewPos = Camera.main.WorldToViewportPoint(tmpPos);
			// A threshold of −0.5 lets the building pass half a viewport beyond the left edge
			// before it and its contents are pooled; at most one building is pooled per frame.
			if (viewPos.x < -0.5f)
			{
				//return objects inside each building to the pool
				int n = child.transform.childCount - 1;
				for (int i = n; i >= 0; --i)
				{
					Transform objTransform = child.transform.GetChild(i);
					TG_ObjectPooler.instance.SaveGameObject(objTransform.gameObject);
				}
				TG_ObjectPooler.instance.SaveGameObject(child.gameObject);
			}
		}
	}

	protected void ResetPosition()
	{
		// Same recentring as the background layers, but it triggers at 100 units.
		if (Mathf.Abs(transform.position.x) > 100f)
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

	void OnDestroy()
	{
		// The pooler is a shared instance, so it is reset when this generator is destroyed.
		TG_ObjectPooler.instance.Reset();
	}
}
