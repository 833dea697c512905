/*
 * Keeps a static handle to itself and a flag, read from PlayerData at Start and on
 * SetActiveStatus, saying whether premium double scrap is on.
 */
using UnityEngine;

public class s_PremiumPowerUp_DoubleScrap : MonoBehaviour {

	public static s_PremiumPowerUp_DoubleScrap instance;

	public bool active;
	public float multiplierBonus;

	void Awake(){
		instance = this;
	}

	void Start(){
		SetActiveStatus();
	}

	public bool IsDoubleScrapActive(){
		return active;
	}

	public void SetActiveStatus(){
        active = PlayerData.current.IsPremiumDoubleScrapActive();
    }
}
