/*
 * Keeps per-run and lifetime counters, reached through a static instance. Each frame it adds the
 * player's X movement since the previous frame to the run distance while the game has started, and
 * resets it to zero otherwise. InitCurrent zeroes the run counters and recomputes the run's
 * destination target.
 */
using UnityEngine;
using UnityEngine.UI;

public class TG_Statistic : MonoBehaviour {
    public static TG_Statistic instance;

    public float destinationInitial = 100.0f;

    [HideInInspector]
    public int jumpTimes;
    public int jumpTimesCurrent;

	[HideInInspector]
	public float distanceCurrent;

    [HideInInspector]
    public float distanceLast;

    [HideInInspector]
    public float distanceTotal;

    public float distanceBest;

    public float destinationCurrent;
    [HideInInspector]
    public float destinationCounter = 0;

    public int coinCurrent;
    public int coinTotal;

    public int enemyKilledTotal;
    public int enemyKilledCurrent;

    public int getPowerUpTotal;
    public int getPowerUpCurrent;

    public int enemyKilledCountToGetNewHero = 0;
    public int enemyNeededToBeKilledToGetNewHero = 0;
    void Awake()
    {
        if (instance != null)
        {
            Destroy(instance);
        }

        instance = this;
 
    }

    public void InitCurrent()
    {
        distanceCurrent = 0;
        coinCurrent = 0;
        enemyKilledCurrent = 0;
        jumpTimesCurrent = 0;
        getPowerUpCurrent = 0;

        CalculateCurrentDestination();

    }

    public void CalculateCurrentDestination()
    {
        // Each destinationCounter step adds half the initial target: with 100, counter 0 gives
        // 100, 1 gives 150, 2 gives 200.
        destinationCurrent = destinationInitial + destinationCounter * destinationInitial * 0.5f;
    }

	void UpdateDistanceCurrent(){		
		
		if(TG_StaticVars.instance == null || TG_StaticVars.instance.player == null){
			return;
		}

        if (TG_StaticVars.instance.gameStarted)
        {
            // prevPlayerPos is stored in TG_StaticVars.LateUpdate, so this is the X moved since
            // last frame; moving left subtracts.
            float diffX = TG_StaticVars.instance.player.transform.position.x - TG_StaticVars.instance.prevPlayerPos.x;
            distanceCurrent += diffX;
        }
        else
        {
            distanceCurrent = 0;
        }
		
	}
	
	void Start () {
	
	}
	
	void Update () {

		UpdateDistanceCurrent();
	}
	
}
