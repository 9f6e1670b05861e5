using UnityEngine;

/// <summary>
/// Sits on the leader's trigger collider and collects coins and the power-up.
/// </summary>
public class TG_CheckPickUp : MonoBehaviour {
	void OnTriggerEnter(Collider other){
		if(other.tag=="Coin"){
			TG_Statistic.instance.coinCurrent++;
			TG_Statistic.instance.coinTotal++;
			TG_SoundManager.instance.playCoinSound();
			TG_ObjectPooler.instance.SaveGameObject(other.gameObject);
		}
		// Left lying while a power-up runs, as the level places none then.
		else if(other.tag=="PowerUp"&&!TG_PlayerManager.instance.powerUpOn){
			TG_Statistic.instance.getPowerUpCurrent++;
			TG_Statistic.instance.getPowerUpTotal++;
			TG_SoundManager.instance.playPowerUpSound();
			TG_ObjectPooler.instance.SaveGameObject(other.gameObject);
			// Paused until the prompt's button calls TG_StaticVars.GivePlayerPowerUp.
			Time.timeScale=0;
			TG_StaticVars.instance.motorPowerUpUI.uiAnimation.FadeIn();
		}
	}
}
