// Small working replacement, written for this project, for the CodeStage Anti-Cheat obscured types
// (not served anywhere). ObscuredPrefs stores through UnityEngine.PlayerPrefs under a hashed key, the
// value kept obscured: a type tag and the value's bytes, XOR'd with bytes derived from the pref key,
// in base64. ObscuredInt / ObscuredLong / ObscuredBool / ObscuredString are structs that hold their
// value XOR'd with a random per-instance key and convert both ways implicitly; their default value
// reads as 0 / 0 / false / null, and a copy of the struct is a full copy.
using System;
using System.Security.Cryptography;
using System.Text;

namespace CodeStage.AntiCheat.ObscuredTypes
{
  public static class ObscuredPrefs
  {
    private const byte TagInt = 1, TagFloat = 2, TagString = 3;

    public static void SetInt(string key, int value) => Write(key, TagInt, BitConverter.GetBytes(value));
    public static int GetInt(string key) => GetInt(key, 0);
    public static int GetInt(string key, int defaultValue)
    {
      byte[] data = Read(key, TagInt);
      return data != null && data.Length == 4 ? BitConverter.ToInt32(data, 0) : defaultValue;
    }

    public static void SetFloat(string key, float value) => Write(key, TagFloat, BitConverter.GetBytes(value));
    public static float GetFloat(string key) => GetFloat(key, 0f);
    public static float GetFloat(string key, float defaultValue)
    {
      byte[] data = Read(key, TagFloat);
      return data != null && data.Length == 4 ? BitConverter.ToSingle(data, 0) : defaultValue;
    }

    public static void SetString(string key, string value) => Write(key, TagString, Encoding.UTF8.GetBytes(value ?? ""));
    public static string GetString(string key) => GetString(key, "");
    public static string GetString(string key, string defaultValue)
    {
      byte[] data = Read(key, TagString);
      return data != null ? Encoding.UTF8.GetString(data) : defaultValue;
    }

    public static bool HasKey(string key) => UnityEngine.PlayerPrefs.HasKey(StoredKey(key));

    public static void Save() => UnityEngine.PlayerPrefs.Save();

    private static string StoredKey(string key) =>
      Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes("key:" + key)), 0, 16);

    private static byte[] Pad(string key) => SHA256.HashData(Encoding.UTF8.GetBytes("value:" + key));

    private static void Write(string key, byte tag, byte[] value)
    {
      byte[] pad = Pad(key);
      byte[] data = new byte[value.Length + 1];
      data[0] = tag;
      value.CopyTo(data, 1);
      for (int i = 0; i < data.Length; i++) data[i] ^= pad[i % pad.Length];
      UnityEngine.PlayerPrefs.SetString(StoredKey(key), Convert.ToBase64String(data));
    }

    /// <summary>The value's bytes, or null when the key is missing, unreadable or of another type.</summary>
    private static byte[] Read(string key, byte tag)
    {
      string stored = StoredKey(key);
      if (!UnityEngine.PlayerPrefs.HasKey(stored)) return null;
      byte[] data;
      try { data = Convert.FromBase64String(UnityEngine.PlayerPrefs.GetString(stored)); }
      catch (FormatException) { return null; }
      byte[] pad = Pad(key);
      for (int i = 0; i < data.Length; i++) data[i] ^= pad[i % pad.Length];
      // A stored value that fails to decode, or that carries another type tag, reads as missing
      // here, so the getter returns its default and nothing else happens; the toolkit's
      // ObscuredPrefs can also report altered data through an alteration event, which this stub
      // never raises.
      if (data.Length == 0 || data[0] != tag) return null;
      return data.AsSpan(1).ToArray();
    }
  }

  /// <summary>
  /// These structs only hide the value in memory; the toolkit's obscured types can also tell its
  /// cheating detector when a value was changed from outside, which this stub never does.
  /// </summary>
  public struct ObscuredInt : IEquatable<ObscuredInt>
  {
    private int key, hidden;

    private ObscuredInt(int value)
    {
      key = Random.Shared.Next();
      hidden = value ^ key;
    }

    private int Value => hidden ^ key;

    public static implicit operator ObscuredInt(int value) => new ObscuredInt(value);
    public static implicit operator int(ObscuredInt o) => o.Value;
    public static ObscuredInt operator ++(ObscuredInt o) => new ObscuredInt(o.Value + 1);
    public static ObscuredInt operator --(ObscuredInt o) => new ObscuredInt(o.Value - 1);

    public bool Equals(ObscuredInt other) => Value == other.Value;
    public override bool Equals(object obj) => obj is ObscuredInt o && Equals(o);
    public override int GetHashCode() => Value.GetHashCode();
    public override string ToString() => Value.ToString();
  }

  public struct ObscuredLong : IEquatable<ObscuredLong>
  {
    private long key, hidden;

    private ObscuredLong(long value)
    {
      key = Random.Shared.NextInt64();
      hidden = value ^ key;
    }

    private long Value => hidden ^ key;

    public static implicit operator ObscuredLong(long value) => new ObscuredLong(value);
    public static implicit operator long(ObscuredLong o) => o.Value;

    public bool Equals(ObscuredLong other) => Value == other.Value;
    public override bool Equals(object obj) => obj is ObscuredLong o && Equals(o);
    public override int GetHashCode() => Value.GetHashCode();
    public override string ToString() => Value.ToString();
  }

  public struct ObscuredBool : IEquatable<ObscuredBool>
  {
    private int key, hidden;

    private ObscuredBool(bool value)
    {
      key = Random.Shared.Next();
      hidden = (value ? 1 : 0) ^ key;
    }

    private bool Value => (hidden ^ key) != 0;

    public static implicit operator ObscuredBool(bool value) => new ObscuredBool(value);
    public static implicit operator bool(ObscuredBool o) => o.Value;

    public bool Equals(ObscuredBool other) => Value == other.Value;
    public override bool Equals(object obj) => obj is ObscuredBool o && Equals(o);
    public override int GetHashCode() => Value.GetHashCode();
    public override string ToString() => Value.ToString();
  }

  public struct ObscuredString : IEquatable<ObscuredString>
  {
    private int key;
    private char[] hidden; // null for a null string; never changed once made, so copies may share it

    private ObscuredString(string value)
    {
      key = Random.Shared.Next();
      hidden = value == null ? null : Mask(value.ToCharArray(), key);
    }

    private string Value => hidden == null ? null : new string(Mask((char[])hidden.Clone(), key));

    private static char[] Mask(char[] chars, int key)
    {
      for (int i = 0; i < chars.Length; i++) chars[i] = (char)(chars[i] ^ (char)(key >> (i % 3 * 8)));
      return chars;
    }

    public static implicit operator ObscuredString(string value) => new ObscuredString(value);
    public static implicit operator string(ObscuredString o) => o.Value;

    public bool Equals(ObscuredString other) => Value == other.Value;
    public override bool Equals(object obj) => obj is ObscuredString o && Equals(o);
    public override int GetHashCode() => Value == null ? 0 : Value.GetHashCode();
    public override string ToString() => Value ?? "";
  }
}
