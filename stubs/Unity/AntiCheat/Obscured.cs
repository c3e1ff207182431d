// Stand-in for CodeStage Anti-Cheat's obscured types: they hold the plain value, with the conversions and operators
// the game uses; ObscuredPrefs keeps plain values in PlayerPrefs.
using System;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public struct ObscuredInt : IEquatable<ObscuredInt>, IComparable<ObscuredInt>
    {
        /// <summary>
        /// The value is held once, with no hidden copy to check against, so a changed value never
        /// trips Anti-Cheat's cheating detector.
        /// </summary>
        readonly int value;
        ObscuredInt(int value) { this.value = value; }
        public static implicit operator ObscuredInt(int v) { return new ObscuredInt(v); }
        public static implicit operator int(ObscuredInt v) { return v.value; }
        public static ObscuredInt operator ++(ObscuredInt v) { return new ObscuredInt(v.value + 1); }
        public static ObscuredInt operator --(ObscuredInt v) { return new ObscuredInt(v.value - 1); }
        public bool Equals(ObscuredInt other) { return value == other.value; }
        public int CompareTo(ObscuredInt other) { return value.CompareTo(other.value); }
        public override bool Equals(object obj) { return obj is ObscuredInt o && o.value == value || obj is int i && i == value; }
        public override int GetHashCode() { return value.GetHashCode(); }
        public override string ToString() { return value.ToString(); }
        public string ToString(string format) { return value.ToString(format); }
    }

    public struct ObscuredFloat : IEquatable<ObscuredFloat>, IComparable<ObscuredFloat>
    {
        readonly float value;
        ObscuredFloat(float value) { this.value = value; }
        public static implicit operator ObscuredFloat(float v) { return new ObscuredFloat(v); }
        public static implicit operator float(ObscuredFloat v) { return v.value; }
        public static ObscuredFloat operator ++(ObscuredFloat v) { return new ObscuredFloat(v.value + 1); }
        public static ObscuredFloat operator --(ObscuredFloat v) { return new ObscuredFloat(v.value - 1); }
        public bool Equals(ObscuredFloat other) { return value.Equals(other.value); }
        public int CompareTo(ObscuredFloat other) { return value.CompareTo(other.value); }
        public override bool Equals(object obj) { return obj is ObscuredFloat o && o.value.Equals(value); }
        public override int GetHashCode() { return value.GetHashCode(); }
        public override string ToString() { return value.ToString(); }
        public string ToString(string format) { return value.ToString(format); }
    }

    public struct ObscuredBool : IEquatable<ObscuredBool>
    {
        readonly bool value;
        ObscuredBool(bool value) { this.value = value; }
        public static implicit operator ObscuredBool(bool v) { return new ObscuredBool(v); }
        public static implicit operator bool(ObscuredBool v) { return v.value; }
        public bool Equals(ObscuredBool other) { return value == other.value; }
        public override bool Equals(object obj) { return obj is ObscuredBool o && o.value == value; }
        public override int GetHashCode() { return value.GetHashCode(); }
        public override string ToString() { return value.ToString(); }
    }

    public sealed class ObscuredString : IEquatable<ObscuredString>
    {
        readonly string value;
        ObscuredString(string value) { this.value = value; }
        public static implicit operator ObscuredString(string v) { return v == null ? null : new ObscuredString(v); }
        public static implicit operator string(ObscuredString v) { return v?.value; }
        public bool Equals(ObscuredString other) { return other != null && value == other.value; }
        public override bool Equals(object obj) { return obj is ObscuredString o && o.value == value; }
        public override int GetHashCode() { return value.GetHashCode(); }
        public override string ToString() { return value; }
    }

    /// <summary>
    /// A bool is stored as the int 1 or 0 under the key as given, so PlayerPrefs.GetInt on that key
    /// reads it back, and any other stored number reads as false; Anti-Cheat's ObscuredPrefs
    /// encrypts the key and the value, so its entries can't be read through PlayerPrefs like this.
    /// </summary>
    public static class ObscuredPrefs
    {
        public static int GetInt(string key) { return PlayerPrefs.GetInt(key); }
        public static int GetInt(string key, int defaultValue) { return PlayerPrefs.GetInt(key, defaultValue); }
        public static void SetInt(string key, int value) { PlayerPrefs.SetInt(key, value); }
        public static bool GetBool(string key) { return PlayerPrefs.GetInt(key) == 1; }
        public static bool GetBool(string key, bool defaultValue) { return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1; }
        public static void SetBool(string key, bool value) { PlayerPrefs.SetInt(key, value ? 1 : 0); }
        public static string GetString(string key) { return PlayerPrefs.GetString(key); }
        public static string GetString(string key, string defaultValue) { return PlayerPrefs.GetString(key, defaultValue); }
        public static void SetString(string key, string value) { PlayerPrefs.SetString(key, value); }
        public static bool HasKey(string key) { return PlayerPrefs.HasKey(key); }
    }
}
