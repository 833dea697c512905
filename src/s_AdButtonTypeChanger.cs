/*
 * Retargets one ad button when the game state changes: a passed level makes it the double-scrap
 * ad, a failed level makes it the scrap-recover ad, and other states leave it as it is.
 */
using UnityEngine;

public class s_AdButtonTypeChanger : MonoBehaviour {

    public s_AdButton adButtonScript;
    
    void OnEnable()
    {
        s_GameController.OnStateChange += OnStateChange;
    }
    
    void OnDisable()
    {
        s_GameController.OnStateChange -= OnStateChange;
    }

    void OnStateChange(GameState newState)
    {
        switch (newState)
        {
            case GameState.PassedLevel:
                // ChangeAdType also re-checks the saved cooldown for the new type.
                adButtonScript.ChangeAdType(AdType.DoubleScrapAd);
                break;
            case GameState.FailedLevel:
                adButtonScript.ChangeAdType(AdType.ScrapRecoverAd);
                break;
        }
    }
}
