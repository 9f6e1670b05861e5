/*
 * Holds shared scene references, prefabs and level-generation tuning behind a static instance, and
 * raises difficulty as the run goes on. Start stores the player position, measures how far ahead
 * grounds should be created, sets up the main menu and applies the player's theme. Init clears
 * kill counters, hands the foreground position to the camera follower and turns viewport corners
 * into world coordinates at the player's depth. Update steps the generation ranges as the run
 * distance grows, and LateUpdate saves the player position that TG_Statistic uses for the next
 * frame's distance. The particle methods reuse pooled effects by prefab name or create new ones.
 */
using UnityEngine;
using System.Collections.Generic;

public class TG_StaticVars : MonoBehaviour {
    public static TG_StaticVars instance;

    /// <summary>
    /// Distance per difficulty step: with 100, difficulty 1 rises once the run distance passes 100,
    /// difficulty 2 once it passes 200.
    /// </summary>
    public float increaseDifficultyEvery = 100;

    /// <summary>
    /// Gap range between grounds, widened and capped on each difficulty step in Update.
    /// </summary>
    public float groundGapRangeMin = 10;
    public float groundGapRangeMax = 50;
    public float diffGroundGapIncreaseBy = 0.2f;
    public float diffGroundGapMax;
    public float diffGroundGapRangeMax = 20.0f;

    public float groundHeightDiffMin;
    public float groundHeightDiffMax = 10;
    public float diffHeightDiffIncreaseBy = 0.2f;
    public float diffHeightDiffMax;
    public float diffHeightDiffRangeMax = 3.0f;

    /// <summary>
    /// Distance range between grounds, shrunk on each difficulty step in Update.
    /// </summary>
    public float groundDistanceMin = 100;
    public float groundDistanceMax = 200;
    public float diffGroundDistDecreaseBy = 1;
    public float diffGroundDistMin;
    public float diffGroundDistRangeMax = 10.0f;

    public float insideBuildingAppearsEveryMin = 20.0f;
    public float insideBuildingAppearsEveryMax = 30.0f;
    public float diffInsideBuildingAppearsDecreaseBy = 1;
    public float diffInsideBuildingAppearsMin;
    public float diffInsideBuildingAppearsRangeMax;

    /// <summary>
    /// Viewport height, 0 at the bottom and 1 at the top, that CalculateGroundInitY turns into the
    /// world Y stored in groundInitY.
    /// </summary>
    public float groundInitYViewPort;
    [HideInInspector]
    public float groundInitY;
    [HideInInspector]
    public float groundCreateMinDistanceFromPlayer = 100.0f;

    public float cloudSpeedMin;
    public float cloudSpeedMax;
    [HideInInspector]
    public GameObject layerInGame;
    [HideInInspector]
    public GameObject layerInGameTemp;
    public GameObject CanvasBackgroundParent;
    public GameObject CloudParent;
    public float cloudYMin = 39;
    public float cloudYMax = 245;

    public GameObject Background0Parent;
    public GameObject Background1Parent;
    public GameObject Background2Parent;
    public GameObject ObjectParent;
    public GameObject GroundParent;
    public GameObject ForegroundParent;

    /// <summary>
    /// The difficulty level starts at 1, so the first step comes after one increaseDifficultyEvery
    /// of distance.
    /// </summary>
    [HideInInspector]
    public int difficulty = 1;
    [HideInInspector]
    public bool isPlayerMoving = true;
    /// <summary>
    /// The player position at the end of the last frame, written in LateUpdate and first seeded in
    /// Start.
    /// </summary>
    [HideInInspector]
    public Vector3 prevPlayerPos;
    public GameObject player;
    /// <summary>
    /// These hold the world X and Y of the top-right viewport corner at the player's depth; the
    /// pair ending in 2 is the same corner on a plane 10 units nearer the camera, and the worldMin
    /// pair is the bottom-left corner.
    /// </summary>
    [HideInInspector]
    public float worldWidthAccordingToPlayer;
    [HideInInspector]
    public float worldHeightAccordingToPlayer;
    [HideInInspector]
    public float worldWidthAccordingToPlayer2;
    [HideInInspector]
    public float worldHeightAccordingToPlayer2;
    [HideInInspector]
    public float worldMinXAccordingToPlayer;
    [HideInInspector]
    public float worldMinYAccordingToPlayer;
    [HideInInspector]
    public bool gameStarted = false;

    public List<GameObject> markerPrefabs;
    public GameObject coinPrefab;
    public GameObject powerupPrefab;
    public float coinSize;

    public List<GameObject> coinLayoutPrefabs;

    public GameObject lampPlayerPrefab;
    public GameObject lampWallPrefab;
    public GameObject glassPrefab;
    public LayerMask layerMaskUI;
    public LayerMask layerMaskGround;

    // menus
    public TG_InGameMenuBar inGameMenuBar;
    public TG_MainMenuBar mainMenuBar;
    public TG_ChallengesScreen challengesScreen;
    public TG_ResultScreen resultScreen;
    public TG_PrincessScreen princessScreen;
    public TG_GiftScreen giftScreen;
    public TG_CreditScreen creditScreen;
    public TG_SettingsScreen settingScreen;
    public TG_GatchaScreen gatchaScreen;
    public TG_MotorPowerUpUI motorPowerUpUI;
    public TG_NewHeroJoins newHeroJoinsUI;

    //particle systems
    public GameObject particlePuff;
    public GameObject particleBoom;
    public List<GameObject> particlePow;
    public GameObject particleCrash;

    void Awake()
    {
        Application.targetFrameRate = 60;

        if (instance != null)
        {
            // An older instance's component is destroyed and the static reference moves to this
            // one.
            Destroy(instance);
        }

        instance = this;
    }

    public void Init()
    {
        TG_Statistic.instance.enemyKilledCurrent = 0;
        TG_Statistic.instance.enemyKilledCountToGetNewHero = 0;
        TG_CameraFollowTarget.instance.posForegroundZ = ForegroundParent.transform.position.z;
        TG_CameraFollowTarget.instance.posForegroundY = ForegroundParent.transform.position.y;
        CalculateWidthHeight();
        CalculateGroundInitY();
        // World-unit width of the coin sprite, read from its renderer bounds.
        coinSize = coinPrefab.GetComponent<SpriteRenderer>().bounds.size.x;
    }

    void CalculateGroundInitY()
    {
        // Viewport X is 0 and Z is the camera-to-player distance, so only Y counts: a
        // groundInitYViewPort of 0.5 gives the world Y of mid-screen on the player's plane.
        Vector3 posViewport = Camera.main.ViewportToWorldPoint(new Vector3(0, groundInitYViewPort,
        player.transform.position.z - Camera.main.transform.position.z));

        groundInitY = posViewport.y;
         
    }

    void CalculateWidthHeight()
    {
        Vector3 posViewport = Camera.main.ViewportToWorldPoint(new Vector3(1, 1,
        		player.transform.position.z - Camera.main.transform.position.z));

        worldWidthAccordingToPlayer = posViewport.x;
        worldHeightAccordingToPlayer = posViewport.y;


		posViewport = Camera.main.ViewportToWorldPoint(new Vector3( 0, 0,
        		player.transform.position.z - Camera.main.transform.position.z));

        worldMinXAccordingToPlayer = posViewport.x;
        worldMinYAccordingToPlayer = posViewport.y;


        posViewport = Camera.main.ViewportToWorldPoint(new Vector3(1, 1,
        		player.transform.position.z - Camera.main.transform.position.z - 10));

        worldWidthAccordingToPlayer2 = posViewport.x;
        worldHeightAccordingToPlayer2 = posViewport.y;
    }

	
	void Start () {

        // Seeding the previous position keeps the first distance delta from counting the player's
        // whole starting X.
        prevPlayerPos = player.transform.position;
        CalculateHowFarShouldWeCreateTheGrounds();

        QualitySettings.antiAliasing = 0;
        InitMenuBars();
        TG_ThemeManager.instance.RefreshCurrentTheme(player.GetComponent<TG_CharacterController>().theme);

	}

    void CalculateHowFarShouldWeCreateTheGrounds()
    {
        // Viewport X of 1.2 lies 20% of the screen width beyond the right edge; its world X
        // becomes the ground creation threshold.
        Vector3 posViewport1 = Camera.main.ViewportToWorldPoint(new Vector3(1.2f, 1,
                player.transform.position.z - Camera.main.transform.position.z));
        groundCreateMinDistanceFromPlayer = posViewport1.x;
    }

    void Update()
    {

        // At most one step per frame: with increaseDifficultyEvery 100, distance 250 at difficulty
        // 1 steps to 2 this frame and to 3 the next.
        if (TG_Statistic.instance.distanceCurrent > difficulty * increaseDifficultyEvery)
        {
            difficulty++;

            // With defaults 10 and 50 and step 0.2 the gap becomes 10.2 to 50.2; if the max is
            // then capped at 25, the 14.8 range is below 20 and the min drops to 5.
            groundGapRangeMin += diffGroundGapIncreaseBy;
            groundGapRangeMax += diffGroundGapIncreaseBy;

            if (groundGapRangeMax > diffGroundGapMax)
            {
                groundGapRangeMax = diffGroundGapMax;
            }

            if (groundGapRangeMax - groundGapRangeMin < diffGroundGapRangeMax)
            {
                groundGapRangeMin = groundGapRangeMax - (diffGroundGapRangeMax);

                if (groundGapRangeMin < 0)
                {
                    groundGapRangeMin = 0;
                }
            }

            // Defaults 0 and 10 become 0.2 and 10.2, then the same cap and minimum-width rule
            // apply with diffHeightDiffMax and diffHeightDiffRangeMax.
            groundHeightDiffMin += diffHeightDiffIncreaseBy;
            groundHeightDiffMax += diffHeightDiffIncreaseBy;

            if (groundHeightDiffMax > diffHeightDiffMax)
            {
                groundHeightDiffMax = diffHeightDiffMax;
            }

            if (groundHeightDiffMax - groundHeightDiffMin < diffHeightDiffRangeMax)
            {
                groundHeightDiffMin = groundHeightDiffMax - diffHeightDiffRangeMax;

                if (groundHeightDiffMin < 0)
                {
                    groundHeightDiffMin = 0;
                }
            }

            // Defaults 100 and 200 drop to 99 and 199; the min is floored first so the width check
            // compares against the floored value.
            groundDistanceMax -= diffGroundDistDecreaseBy;
            groundDistanceMin -= diffGroundDistDecreaseBy;

            if (groundDistanceMin < diffGroundDistMin)
            {
                groundDistanceMin = diffGroundDistMin;
            }

            if (groundDistanceMax - groundDistanceMin < diffGroundDistRangeMax)
            {
                groundDistanceMax = groundDistanceMin + diffGroundDistRangeMax;
            }

            // Defaults 20 and 30 drop to 19 and 29, with the floor applied before the width check
            // as for ground distance.
            insideBuildingAppearsEveryMax -= diffInsideBuildingAppearsDecreaseBy;
            insideBuildingAppearsEveryMin -= diffInsideBuildingAppearsDecreaseBy;

            if (insideBuildingAppearsEveryMin < diffInsideBuildingAppearsMin)
            {
                insideBuildingAppearsEveryMin = diffInsideBuildingAppearsMin;
            }

            if (insideBuildingAppearsEveryMax - insideBuildingAppearsEveryMin < diffInsideBuildingAppearsRangeMax)
            {
                insideBuildingAppearsEveryMax = insideBuildingAppearsEveryMin + diffInsideBuildingAppearsRangeMax;
            }
        }
    }

    void LateUpdate()
    {
        if (player != null)
        {
            // LateUpdate runs after all Update calls, so TG_Statistic.Update still sees the
            // previous frame's position when it computes the delta.
            prevPlayerPos = player.transform.position;
        }
    }
    void InitMenuBars()
    {
        mainMenuBar.Init();
        mainMenuBar.Show();
    }

    public void GivePlayerPowerUp()
    {
        // Time runs at normal speed again before the power-up is granted.
        Time.timeScale = 1;
        TG_PlayerManager.instance.GivePowerUp(0);
    }

    public void CreateNewHero()
    {
        Time.timeScale = 1;
        TG_PlayerManager.instance.CreateHeroInFrontOfLeader();
    }

    //////////////////// particles ////////////////////////////
    public GameObject PickRandomPunchParticleSystem()
    {
        int count = particlePow.Count;
        // Range with int bounds excludes the count, so every entry can be chosen; an empty list
        // makes the index read throw.
        int rand = Random.Range(0, count);
        return particlePow[rand];
    }

    public void PlayPunchParticleSystem(Vector3 pos)
    {
        GameObject prefab = PickRandomPunchParticleSystem();
        // Instantiate appends (Clone) to names, so the object is renamed to the prefab name that
        // serves as the pool key.
        string powName = prefab.name;
        Debug.Log("punch prefab name " + powName);
        GameObject newObject = TG_ObjectPooler.instance.GetGameObject(powName);

        if (newObject == null)
        {
            newObject = Instantiate(prefab, pos, Quaternion.identity);
        }
        else
        {
            Debug.Log("pow from pooler");
        }

        newObject.name = powName;
        newObject.transform.position = pos;
        // worldPositionStays true keeps the position just set while moving the effect under
        // ObjectParent.
        newObject.transform.SetParent(ObjectParent.transform, true);
        newObject.GetComponent<ParticleSystem>().Play(true);
        // Each reused or new effect needs a ParticleSystem and a TG_DestroyAfterSecond component,
        // or GetComponent returns null and these calls throw.
        newObject.GetComponent<TG_DestroyAfterSecond>().StartSaving();
    }

    public void PlayPuffParticleSystem(Vector3 pos)
    {
        GameObject newObject = TG_ObjectPooler.instance.GetGameObject(particlePuff.name);

        if (newObject == null)
        {
            newObject = Instantiate(particlePuff);
        }
        newObject.transform.position = pos;
        newObject.name = particlePuff.name;
        newObject.transform.SetParent(ObjectParent.transform, true);
        newObject.GetComponent<ParticleSystem>().Play(true);
        newObject.GetComponent<TG_DestroyAfterSecond>().StartSaving();
    }

    public void PlayCrashParticleSystem(Vector3 pos)
    {
        GameObject newObject = TG_ObjectPooler.instance.GetGameObject(particleCrash.name);

        if (newObject == null)
        {
            newObject = Instantiate(particleCrash);
        }
        else
        {
            Debug.Log("crash from pooler");
        }

        newObject.name = particleCrash.name;
        newObject.transform.position = pos;
        newObject.transform.SetParent(ObjectParent.transform, true);
        newObject.GetComponent<ParticleSystem>().Play(true);
        newObject.GetComponent<TG_DestroyAfterSecond>().StartSaving();
    }

    public void PlayBoomParticleSystem(Vector3 pos)
    {
        GameObject newObject = TG_ObjectPooler.instance.GetGameObject(particleBoom.name);

        if (newObject == null)
        {
            newObject = Instantiate(particleBoom);
        }
        else
        {
            Debug.Log("boom from pooler");
        }

        newObject.name = particleBoom.name;
        newObject.transform.position = pos;
        newObject.transform.SetParent(ObjectParent.transform, true);
        newObject.GetComponent<ParticleSystem>().Play(true);
        newObject.GetComponent<TG_DestroyAfterSecond>().StartSaving();
    }
}
