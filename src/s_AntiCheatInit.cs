using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class s_AntiCheatInit : MonoBehaviour {
    string stringKey = "PlaKeyNeStrToidIng";
    byte byteKey = 124;
    int intKey = 38578397;
    int floatKey = 230895036;
    ObscuredString key = "pl4v1toidf245";

    private void Start() {
        //Create Player preferences for the first time
        PlayerData.current.SetPlayerPrefs();

        //Setting new encryption keys for Obscured types
        ObscuredString.SetNewCryptoKey(stringKey);
        ObscuredBool.SetNewCryptoKey(byteKey);
        ObscuredInt.SetNewCryptoKey(intKey);
        ObscuredFloat.SetNewCryptoKey(floatKey);
    }
}
