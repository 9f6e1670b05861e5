/*
 * On Awake, initializes the player manager, the static vars and the current statistics, in that
 * order.
 */
using UnityEngine;

public class TG_Initializer : MonoBehaviour
{
	void Awake ()
	{
		TG_PlayerManager.instance.Init ();

		TG_StaticVars.instance.Init ();
		
		TG_Statistic.instance.InitCurrent ();
	}
}
