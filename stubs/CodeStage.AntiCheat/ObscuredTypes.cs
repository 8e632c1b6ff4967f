// Stand-in for CodeStage Anti-Cheat Toolkit (outside code): only what the game's scripts call.
// ObscuredInt / ObscuredFloat / ObscuredBool keep their value xor-ed with a key of their own, so it is not
// plainly in memory, and otherwise behave as the plain value (default is 0 / 0f / false; numbers format as theirs).
// ObscuredPrefs stores plainly through PlayerPrefs under the same key (bools as int 0/1).
using System;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    /// <summary>
    /// Each Obscured value pairs a fresh key from Next, between 1 and int.MaxValue - 1, with its
    /// value xor-ed by that key, and reading xors it back. Every ++ or -- builds a new value with a
    /// new key, and Equals, hashing and formatting all go through the plain value.
    /// </summary>
    static class ObscuredKey
    {
        internal static int Next() { return System.Random.Shared.Next(1, int.MaxValue); }
    }

    public struct ObscuredInt : IFormattable
    {
        readonly int key, hidden;

        ObscuredInt(int value) { key = ObscuredKey.Next(); hidden = value ^ key; }

        int Value { get { return hidden ^ key; } }

        public static implicit operator ObscuredInt(int value) { return new ObscuredInt(value); }
        public static implicit operator int(ObscuredInt value) { return value.Value; }
        public static ObscuredInt operator ++(ObscuredInt value) { return new ObscuredInt(value.Value + 1); }
        public static ObscuredInt operator --(ObscuredInt value) { return new ObscuredInt(value.Value - 1); }

        public override bool Equals(object obj)
        {
            if (obj is ObscuredInt) return Value == ((ObscuredInt)obj).Value;
            return Value.Equals(obj);
        }
        public override int GetHashCode() { return Value.GetHashCode(); }
        public override string ToString() { return Value.ToString(); }
        public string ToString(string format, IFormatProvider provider) { return Value.ToString(format, provider); }
    }

    public struct ObscuredFloat : IFormattable
    {
        readonly int key, hidden;

        ObscuredFloat(float value) { key = ObscuredKey.Next(); hidden = BitConverter.SingleToInt32Bits(value) ^ key; }

        float Value { get { return BitConverter.Int32BitsToSingle(hidden ^ key); } }

        public static implicit operator ObscuredFloat(float value) { return new ObscuredFloat(value); }
        public static implicit operator float(ObscuredFloat value) { return value.Value; }

        public override bool Equals(object obj)
        {
            if (obj is ObscuredFloat) return Value.Equals(((ObscuredFloat)obj).Value);
            return Value.Equals(obj);
        }
        public override int GetHashCode() { return Value.GetHashCode(); }
        public override string ToString() { return Value.ToString(); }
        public string ToString(string format, IFormatProvider provider) { return Value.ToString(format, provider); }
    }

    public struct ObscuredBool
    {
        readonly int key, hidden;

        ObscuredBool(bool value) { key = ObscuredKey.Next(); hidden = (value ? 1 : 0) ^ key; }

        bool Value { get { return (hidden ^ key) != 0; } }

        public static implicit operator ObscuredBool(bool value) { return new ObscuredBool(value); }
        public static implicit operator bool(ObscuredBool value) { return value.Value; }

        public override bool Equals(object obj)
        {
            if (obj is ObscuredBool) return Value == ((ObscuredBool)obj).Value;
            return Value.Equals(obj);
        }
        public override int GetHashCode() { return Value.GetHashCode(); }
        public override string ToString() { return Value.ToString(); }
    }

    public static class ObscuredPrefs
    {
        public static int GetInt(string key, int defaultValue) { return PlayerPrefs.GetInt(key, defaultValue); }
        public static void SetInt(string key, int value) { PlayerPrefs.SetInt(key, value); }
        public static float GetFloat(string key, float defaultValue) { return PlayerPrefs.GetFloat(key, defaultValue); }
        public static void SetFloat(string key, float value) { PlayerPrefs.SetFloat(key, value); }
        public static bool GetBool(string key, bool defaultValue) { return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0; }
        public static void SetBool(string key, bool value) { PlayerPrefs.SetInt(key, value ? 1 : 0); }
    }
}
