/*
 * Drives the animator of a hero model shown in menus: pose mode, a run started two seconds after
 * ForResultScreen, and an attack trigger that re-invokes itself every 5 seconds.
 */
using UnityEngine;

public class TG_HeroSelection : MonoBehaviour {
	public GameObject character, baseLocked, baseUnlocked;

	Animator animator;

	void Awake() {
		animator = GetComponentInChildren<Animator>();
	}

	void SetAnimator() {
		// Fetches the animator here if Awake has not set it, so callers need not depend on Awake
		// having run.
		if (animator == null) {
			animator = GetComponentInChildren<Animator>();
		}
	}

	public void ForResultScreen() {
		baseLocked.SetActive(false);
		baseUnlocked.SetActive(false);
		Invoke("MakeItRun", 2);
		
	}

	public void PoseMode() {
		SetAnimator();

		animator.SetBool("poseMode", true);
	}

	void MakeItRun() {
		SetAnimator();

		animator.SetFloat("hSpeed", 5);
		animator.SetBool("ground", true);
	}

	void AttackEveryXSec() {
		SetAnimator();

		animator.SetTrigger("attack");

		Invoke("AttackEveryXSec", 5);
	}

	void Update () {
	
	}
}
