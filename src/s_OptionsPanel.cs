/*
 * Links sound and music toggles to the sound singleton. Start shows the saved mute states, and
 * each toggle change passes its new value to the matching mute call.
 */
using UnityEngine;
using UnityEngine.UI;

public class s_OptionsPanel : MonoBehaviour {

    public Toggle soundToggle;
    public Toggle musicToggle;

    s_SoundScript soundScript;

    private void Start() {
        soundScript = s_SoundScript.instance;
        soundToggle.isOn = PlayerData.current.GetSFXMuteState();
        musicToggle.isOn = PlayerData.current.GetMusicMuteState();
    }

    public void MuteSound(bool value) {
        soundScript.MuteSound(value);
    }

    public void MuteMusic(bool value) {
        soundScript.MuteMusic(value);
    }

}
