/*
 * Binds the settings toggle to the player's choice about non-rewarded ads. It shows the saved
 * state with an On/Off label, and on change it saves the choice and tells the ad manager.
 */
using UnityEngine;
using UnityEngine.UI;

public class s_AdToggle : MonoBehaviour {

    public Toggle adToggle;
    public Text adStatus;

    void Start()
    {
        adToggle.isOn = PlayerData.current.adsEnabled;
        UpdateText();
    }

    public void EnableAds()
    {
        // The choice is saved before the manager is told, so it persists for the next launch, when
        // the manager reads the flag again in Awake.
        PlayerData.current.ChangeAdStatus(adToggle.isOn);
        SaveLoadData.Save();
        UpdateText();
        s_AdManager.adManager.SetAdActiveStatus(adToggle.isOn);
    }
    
    private void UpdateText()
    {
        if (adToggle.isOn)
        {
            adStatus.text = "On";
        }
        else
        {
            adStatus.text = "Off";
        }
    }
}
