// Stand-in for CodeStage Anti-Cheat Toolkit: ObscuredInt/ObscuredFloat/ObscuredBool as plain value wrappers, ObscuredPrefs over PlayerPrefs.
using System;
using System.Globalization;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    // An int kept in a wrapper. Exactly one implicit conversion to an integral type (int) and none to
    // long/float, so switch, arithmetic and comparisons all go through int; no == operator on purpose.
    [Serializable]
    public struct ObscuredInt : IEquatable<ObscuredInt>, IFormattable
    {
        /// <summary>
        /// The value sits here as a plain int, so it can be read directly from memory. The
        /// Anti-Cheat Toolkit's ObscuredInt instead keeps its value encrypted with a key.
        /// </summary>
        readonly int FValue;
        ObscuredInt(int value) { FValue = value; }

        public static implicit operator ObscuredInt(int value) { return new ObscuredInt(value); }
        public static implicit operator int(ObscuredInt value) { return value.FValue; }
        public static ObscuredInt operator ++(ObscuredInt value) { return new ObscuredInt(value.FValue + 1); }
        public static ObscuredInt operator --(ObscuredInt value) { return new ObscuredInt(value.FValue - 1); }

        public bool Equals(ObscuredInt other) { return FValue == other.FValue; }
        public override bool Equals(object obj) { return obj is ObscuredInt o ? o.FValue == FValue : obj is int i && i == FValue; }
        public override int GetHashCode() { return FValue.GetHashCode(); }
        public override string ToString() { return FValue.ToString(); }
        public string ToString(string format, IFormatProvider provider) { return FValue.ToString(format, provider); }
    }

    [Serializable]
    public struct ObscuredFloat : IEquatable<ObscuredFloat>, IFormattable
    {
        /// <summary>
        /// The float is likewise held unencrypted, unlike the toolkit's ObscuredFloat.
        /// </summary>
        readonly float FValue;
        ObscuredFloat(float value) { FValue = value; }

        public static implicit operator ObscuredFloat(float value) { return new ObscuredFloat(value); }
        public static implicit operator float(ObscuredFloat value) { return value.FValue; }
        public static ObscuredFloat operator ++(ObscuredFloat value) { return new ObscuredFloat(value.FValue + 1); }
        public static ObscuredFloat operator --(ObscuredFloat value) { return new ObscuredFloat(value.FValue - 1); }

        public bool Equals(ObscuredFloat other) { return FValue.Equals(other.FValue); }
        public override bool Equals(object obj) { return obj is ObscuredFloat o ? o.FValue.Equals(FValue) : obj is float f && f.Equals(FValue); }
        public override int GetHashCode() { return FValue.GetHashCode(); }
        public override string ToString() { return FValue.ToString(); }
        public string ToString(string format, IFormatProvider provider) { return FValue.ToString(format, provider); }
    }

    [Serializable]
    public struct ObscuredBool : IEquatable<ObscuredBool>
    {
        /// <summary>
        /// The bool is likewise held unencrypted, unlike the toolkit's ObscuredBool.
        /// </summary>
        readonly bool FValue;
        ObscuredBool(bool value) { FValue = value; }

        public static implicit operator ObscuredBool(bool value) { return new ObscuredBool(value); }
        public static implicit operator bool(ObscuredBool value) { return value.FValue; }

        public bool Equals(ObscuredBool other) { return FValue == other.FValue; }
        public override bool Equals(object obj) { return obj is ObscuredBool o ? o.FValue == FValue : obj is bool b && b == FValue; }
        public override int GetHashCode() { return FValue.GetHashCode(); }
        public override string ToString() { return FValue.ToString(); }
    }

    // The prefs store; values go to UnityEngine.PlayerPrefs under the same keys (kept readable here).
    public static class ObscuredPrefs
    {
        public static bool HasKey(string key) { return PlayerPrefs.HasKey(key); }
        public static void DeleteKey(string key) { PlayerPrefs.DeleteKey(key); }

        public static int GetInt(string key, int defaultValue = 0) { return PlayerPrefs.GetInt(key, defaultValue); }
        public static void SetInt(string key, int value) { PlayerPrefs.SetInt(key, value); }

        public static float GetFloat(string key, float defaultValue = 0f) { return PlayerPrefs.GetFloat(key, defaultValue); }
        public static void SetFloat(string key, float value) { PlayerPrefs.SetFloat(key, value); }

        public static string GetString(string key, string defaultValue = "") { return PlayerPrefs.GetString(key, defaultValue); }
        public static void SetString(string key, string value) { PlayerPrefs.SetString(key, value); }
    }
}
