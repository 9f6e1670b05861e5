/*
 * Acts as a trigger on a child of the character: touching a Ground-tagged collider stops forward
 * motion and plays a crash effect there. For a follower, it also lifts the character to 0.1 units
 * plus half its sprite height above that building's roof.
 */
using UnityEngine;

public class TG_CheckFrontBlocked : MonoBehaviour {
	void OnTriggerEnter(Collider other){
		if(other.tag=="Ground"){
			TG_CharacterController cc=transform.parent.GetComponentInParent<TG_CharacterController>();
			if(cc!=null){
				cc.isMoving=false;
				TG_StaticVars.instance.PlayCrashParticleSystem(other.transform.position);
			}
			//check if is follower, change its y
			if(cc!=null&&!cc.leader&&other.transform!=null&&other.transform.parent!=null){
				TG_BuildingOrganizer bo =other.transform.parent.GetComponentInParent<TG_BuildingOrganizer>();
				if(bo!=null&&bo.roof!=null){
					GameObject roof=bo.roof;
					Transform trans=transform.parent.transform.parent.transform;
					Vector3 pos=trans.position;
					pos.y=roof.transform.position.y+0.1f+trans.GetComponentInChildren<SpriteRenderer>().bounds.size.y*0.5f;
					trans.position=pos;
				}
			}
		}
	}
	void OnTriggerExit(Collider other){
		if(other.tag=="Ground"){
		}
	}
}
