/*
 * Keeps the list of hero characters, in which index 0 is the leader that the camera, ground
 * generator and static vars follow, and each later hero follows the one before it. Creating a
 * player instantiates a costume prefab, appends it and reruns ChangeRole, which reassigns roles
 * across the whole list. A timed power-up doubles the leader's maximum speed, and Update drains a
 * fuel slider over powerUpTime seconds before PutPowerUpOff restores the saved speed. Init must
 * run first because it builds the list that the other methods index.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;

public class TG_PlayerManager : MonoBehaviour {

	public static TG_PlayerManager instance;
	public int maxHeroes = 5;
	public GameObject mainPlayer;
	public TG_CharacterController mainCharControl;
	public List<GameObject> allPlayers;
	/// <summary>
	/// Holds the leader's maximum speed from before the power-up, so PutPowerUpOff can put it back.
	/// </summary>
	private float saveMaxSpeed;
	public bool powerUpOn;
	public int powerUpType;
	public float powerUpTimeCounter;
	public float powerUpTime = 10;
	public TG_Costume lastCostumePicked;

	void Awake()
	{
		// Destroy here removes only the older component, not its game object, and the newest
		// manager becomes the instance.
		if (instance != null)
			Destroy(instance);
		instance = this;
	}

	// Update is called once per frame
	void Update () {
		if(powerUpOn)
		{
			// Only types 0 and 2 are timed, so any other type is never switched off by this
			// method.
			if (powerUpType == 0 || powerUpType == 2)
			{
				powerUpTimeCounter += Time.deltaTime;
				// With powerUpTime 10 and the counter at 2.5, per is 0.75. The clamp is needed
				// because the last frame can push the counter past powerUpTime.
				float per = 1f - (powerUpTimeCounter) / (powerUpTime);
				if (per < 0)
					per = 0;
				TG_StaticVars.instance.inGameMenuBar.sliderFuel.value = per;
				if (powerUpTimeCounter >= powerUpTime)
				{
					// GivePowerUp does not reset the counter, so this reset is what lets the next
					// power-up start with a full bar.
					powerUpTimeCounter = 0;
					PutPowerUpOff();
				}
			}
		}
	}

	public void GivePowerUp(int type)
	{
		mainCharControl.animator.SetBool("bike", true);
		// The current maximum is stored so PutPowerUpOff can restore it; granting again while one
		// is active keeps the stored value and the doubled speed.
		if (!powerUpOn)
		{
			saveMaxSpeed = mainCharControl.hSpeedMax;
			mainCharControl.hSpeedMax = mainCharControl.hSpeedMax * 2;
		}
		mainCharControl.hSpeed = mainCharControl.hSpeedMax;
		powerUpOn = true;
		DOTweenAnimation doTweenAni = TG_StaticVars.instance.inGameMenuBar.sliderFuelObject.GetComponent<DOTweenAnimation>();
		doTweenAni.DORestartById("fadeIn");
		TG_StaticVars.instance.inGameMenuBar.sliderFuel.value = 1;
		TG_SoundManager.instance.playMotorSound();
	}

	public void CreateHeroInFrontOfLeader()
	{
		GameObject newCharacter = CreatePlayer(lastCostumePicked);
		Transform newCharacterTransform = newCharacter.transform;
		Transform leaderTransform = allPlayers[0].transform;

		Vector3 newCharPos = leaderTransform.position;
		// Starts 15 units right of the leader and casts 200 units straight down against the ground
		// layer. It then steps right by 15 up to 100 more times, and if no ground is found the
		// last position tried is used anyway.
		newCharPos.x += 15;
		Vector3 newCharPosE = newCharPos;
		newCharPosE.y -= 200;
		bool found = Physics.Linecast(newCharPos, newCharPosE, TG_StaticVars.instance.layerMaskGround);
		int safeCount = 0;
		while (safeCount < 100 && found == false)
		{
			safeCount++;
			newCharPos.x += 15;
			newCharPosE = newCharPos;
			newCharPosE.y -= 200;
			found = Physics.Linecast(newCharPos, newCharPosE, TG_StaticVars.instance.layerMaskGround);
		}
		// The new hero keeps the leader's height, because only x was searched.
		newCharacterTransform.position = newCharPos;
		//neue Figur auf dem Boden positionieren--//
		TG_StaticVars.instance.PlayPuffParticleSystem(newCharPos);
	}

	public void PutPowerUpOff()
	{
		int count = allPlayers.Count;
		for (int i = 0; i < count; i++)
		{
			TG_CharacterController charC = allPlayers[i].GetComponent<TG_CharacterController>();
			charC.MakeInvincible();
		}
		mainCharControl.animator.SetBool("bike", false);
		// Restores the speed that GivePowerUp saved and snaps the current speed to it, which ends
		// the doubled speed at once.
		mainCharControl.hSpeedMax = saveMaxSpeed;
		mainCharControl.hSpeed = mainCharControl.hSpeedMax;
		TG_StaticVars.instance.PlayBoomParticleSystem(mainCharControl.transform.position);
		powerUpOn = false;
		DOTweenAnimation doTweenAni = TG_StaticVars.instance.inGameMenuBar.sliderFuelObject.GetComponent<DOTweenAnimation>();
		doTweenAni.DORestartById("fadeOut");
		TG_SoundManager.instance.stopMotorSound();
	}

	GameObject CreatePlayer (TG_Costume costume) {
		GameObject newChar = Instantiate (costume.costumePrefab);
		allPlayers.Add(newChar);
		TG_CharacterController charController = newChar.GetComponent<TG_CharacterController> ();
		charController.costume = costume;
		// ChangeRole re-inits every hero in the list, not just the new one, so existing followers
		// are re-chained as well.
		ChangeRole ();
		lastCostumePicked = costume;
		return newChar;
	}

	public bool IsCostumeBeingUsed(TG_Costume costume)
	{
		int count = allPlayers.Count ;
		for (int i = 0; i < count; i++) {
			GameObject go = allPlayers [i];
			TG_CharacterController ch = go.GetComponent<TG_CharacterController> ();
			// Costumes are matched by id, so two different costume objects with the same id count
			// as the same costume.
			if (ch.costume.id == costume.id)
				return true;
		}
		return false;
	}

	int CreateRandomPlayer()
	{
		List<TG_Costume> freeToUseCostumes = new List<TG_Costume>();
		int count = TG_CostumeManager.instance.unlockedCostumes.Count;
		for (int i = 0; i < count; ++i)
		{
			TG_Costume costume = TG_CostumeManager.instance.unlockedCostumes[i];

			if (IsCostumeBeingUsed(costume) == false)
				freeToUseCostumes.Add(costume);
		}

		count = freeToUseCostumes.Count;

		// The int overload of Random.Range excludes its upper bound, giving an index from 0 to
		// count-1. The returned index refers to the free list, not to unlockedCostumes.
		int randomCostumeIndex = Random.Range(0, count);
		TG_Costume randomCostume = freeToUseCostumes[randomCostumeIndex];
		CreatePlayer(randomCostume);
		return randomCostumeIndex;
	}

	public void PickRandomCostume()
	{
		List<TG_Costume> freeToUseCostumes = new List<TG_Costume>();
		int count = TG_CostumeManager.instance.unlockedCostumes.Count;
		for (int i = 0; i < count; ++i)
		{
			TG_Costume costume = TG_CostumeManager.instance.unlockedCostumes[i];

			if (IsCostumeBeingUsed(costume) == false)
				freeToUseCostumes.Add(costume);
		}

		count = freeToUseCostumes.Count;

		int randomCostumeIndex = Random.Range(0, count);
		lastCostumePicked = freeToUseCostumes[randomCostumeIndex];
	}

	public void Init() {
		allPlayers = new List<GameObject>();
		CreatePlayer(TG_CostumeManager.instance.selectedCostume);
		CalculateEnemyNeededToBeKilledToGetNewHero(0);
	}

	/// <summary>
	/// Aktuelle Anzahl der Spielfiguren merken, um bei Erhöhung eine neue Figur anzubauen
	/// </summary>
	public void CalculateEnemyNeededToBeKilledToGetNewHero(int offset = 0)
	{
		TG_Statistic.instance.enemyKilledCountToGetNewHero = 0;
		// For example, with 3 heroes and offset 0 the next hero needs 15 kills; the kill counter
		// restarts at 0 each time.
		TG_Statistic.instance.enemyNeededToBeKilledToGetNewHero = 5 * (allPlayers.Count + offset);
		Debug.Log ("allPlayers.Count = " + allPlayers.Count );
	}
	
	//the player 1 becomes the leader (the one to be controlled)
	public void ChangeRole () {
		int index = 0;
		int count = allPlayers.Count;
		for (int i = 0; i< count; i++) {
			GameObject go = allPlayers[i];
			TG_CharacterController charController = go.GetComponent<TG_CharacterController> ();
			TG_PosXLimiter posLimiter =  go.GetComponent<TG_PosXLimiter> ();
			posLimiter.Renew();
			if (index == 0) {
				charController.Init();
				charController.leader = true;
				// On the first call mainPlayer is still null, so only a leader that replaces a
				// different earlier leader is made invincible.
				if (mainPlayer != go && mainPlayer != null)
					charController.MakeInvincible();
				posLimiter.enabled = true;

				charController.triggerCollider.SetActive(true);
				// Every system that tracks the player is pointed at the new leader, so they all
				// follow whoever sits at index 0.
				mainPlayer = go;
				Camera.main.GetComponent<TG_CameraFollowTarget> ().target = go;
				TG_StaticVars.instance.player = mainPlayer;
				TG_StaticVars.instance.GroundParent.GetComponent<TG_CreateGrounds>().player = mainPlayer;
				mainCharControl = charController;
			} else {
				charController.Init();
				charController.leader = false;
				// Each follower targets the hero directly ahead of it in the list, which forms a
				// single chain behind the leader.
				charController.whoToFollow = allPlayers [index - 1];
				charController.whoToFollowController = charController.whoToFollow.GetComponent<TG_CharacterController>();
				posLimiter.enabled = false;
				charController.triggerCollider.SetActive(false);
			}
			index ++;
		}
	}
}
