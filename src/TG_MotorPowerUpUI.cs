/*
 * Holds the UI animation component used by the motor power-up.
 */
using UnityEngine;

public class TG_MotorPowerUpUI : MonoBehaviour {
	public TG_UIAnimations uiAnimation;
}
