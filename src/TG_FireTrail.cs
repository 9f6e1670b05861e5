using UnityEngine;

public class TG_FireTrail : MonoBehaviour
{
	public TG_CharacterController charControl;
	public ParticleSystem particleFireTrail;

	// Update is called once per frame
	void Update () {
		// Runs every frame, so the trail plays only while the character is grounded.
		if (charControl.grounded)
			particleFireTrail.Play ();
		else
			particleFireTrail.Stop ();
	}

}
