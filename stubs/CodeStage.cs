// Stand-in for the anti-cheat library (CodeStage.AntiCheat.ObscuredTypes): the Obscured* types hold plain values
// and ObscuredPrefs stores through UnityEngine.PlayerPrefs. Nothing is encrypted or decoded; crypto keys are ignored.
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public struct ObscuredString
    {
        private readonly string value;

        private ObscuredString(string value)
        {
            this.value = value;
        }

        public static void SetNewCryptoKey(string newKey)
        {
        }

        public static implicit operator ObscuredString(string value) { return new ObscuredString(value); }
        public static implicit operator string(ObscuredString value) { return value.value; }

        public override string ToString() { return value; }
    }

    public struct ObscuredInt
    {
        private readonly int value;

        private ObscuredInt(int value)
        {
            this.value = value;
        }

        public static void SetNewCryptoKey(int newKey)
        {
        }

        public static implicit operator ObscuredInt(int value) { return new ObscuredInt(value); }
        public static implicit operator int(ObscuredInt value) { return value.value; }

        public override string ToString() { return value.ToString(); }
    }

    public struct ObscuredFloat
    {
        private readonly float value;

        private ObscuredFloat(float value)
        {
            this.value = value;
        }

        public static void SetNewCryptoKey(int newKey)
        {
        }

        public static implicit operator ObscuredFloat(float value) { return new ObscuredFloat(value); }
        public static implicit operator float(ObscuredFloat value) { return value.value; }

        public override string ToString() { return value.ToString(); }
    }

    public struct ObscuredBool
    {
        private readonly bool value;

        private ObscuredBool(bool value)
        {
            this.value = value;
        }

        public static void SetNewCryptoKey(byte newKey)
        {
        }

        public static implicit operator ObscuredBool(bool value) { return new ObscuredBool(value); }
        public static implicit operator bool(ObscuredBool value) { return value.value; }

        public override string ToString() { return value.ToString(); }
    }

    // A bool is kept as the string "1" or "0" under the same key in PlayerPrefs.
    public static class ObscuredPrefs
    {
        public static void SetBool(string key, bool value)
        {
            PlayerPrefs.SetString(key, value ? "1" : "0");
        }

        public static bool GetBool(string key)
        {
            return PlayerPrefs.GetString(key, "0") == "1";
        }

        public static bool HasKey(string key)
        {
            return PlayerPrefs.HasKey(key);
        }

        public static void DeleteAll()
        {
            PlayerPrefs.DeleteAll();
        }

        public static void Save()
        {
            PlayerPrefs.Save();
        }
    }
}
