/*
 * Holds global settings (sound flag, in-game scene name, reference resolution) and computes the
 * screen scale factors once in Awake. Jump and Attack pass UI input on to the main character's
 * controller.
 */
using UnityEngine;

public class TG_GameManager : MonoBehaviour
{
	public bool mainMenuPlayed;
	
	public static TG_GameManager instance;
	
	// USED FOR RATIO CALCULATION
	[HideInInspector]
	public float scale = 1;
	[HideInInspector]
	public float scaleX = 1;
	[HideInInspector]
	public float scaleY = 1;
	[HideInInspector]
	public int scaleRounded = 1;
	[HideInInspector]
	public int scaleXRounded = 1;
	[HideInInspector]
	public int scaleYRounded = 1;
	
	public int normalScreenWidth = 480;
	public int normalScreenHeight = 320;

	public bool soundOn = true;

	public string inGameScene = "InGame";
	
	void Awake()
	{
		if (instance != null) {
			Destroy(instance);
		}
		
		instance = this;
		
		CalculateRatio ();
	}

	void Start()
	{
	}
	
	/// <summary>
	/// scale fits the 480x320 reference inside the screen without overflow. Example at 1920x1080:
	/// the width gives 4, but 320*4 = 1280 exceeds 1080, so scale becomes 1080/320 = 3.375. scaleX
	/// is 4, scaleY is 3.375, and the floored values are 3, 4 and 3.
	/// </summary>
	void CalculateRatio()
	{
		float tempScale = (float)Screen.width / normalScreenWidth;
		
		float viewportHeight = normalScreenHeight * tempScale;
		
		if (viewportHeight > Screen.height) 
		{
			tempScale = (float)Screen.height / normalScreenHeight;
		}
		
		scale = tempScale;
		
		scaleX = (float)Screen.width / normalScreenWidth;
		scaleY = (float)Screen.height / normalScreenHeight;
		
		scaleRounded = Mathf.FloorToInt (scale);
		scaleXRounded = Mathf.FloorToInt (scaleX);
		scaleYRounded = Mathf.FloorToInt (scaleY);
	}
	
	public void Jump()
	{
		TG_CharacterController controller = TG_PlayerManager.instance.mainCharControl;
		controller.JumpUI ();
		
	}
	
	public void Attack()
	{
		TG_CharacterController controller = TG_PlayerManager.instance.mainCharControl;
		controller.Attack ();
	}
	
	// Update is called once per frame
	void Update()
	{
		
	}
}
