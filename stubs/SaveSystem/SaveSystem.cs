// Stand-in for the save-system asset that Example.cs demonstrates: typed values per slot file in the data folder, written at each Set and read back by each Get.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// Keeps each slot as a JSON file in Engine.DataPath, mapping each key to its value's own JSON
/// text. Every Set reads the whole slot, replaces one key and rewrites the file, and every Get
/// reads the file again and deserializes only that key. When the file or the key is missing, a Get
/// gives zero, false, an empty string, zero vectors, transparent black, or an empty list or array,
/// and GetTransform leaves the transform unchanged. Vectors, colours and transforms are stored as
/// float arrays; a transform takes ten floats, for position, rotation and scale.
/// </summary>
public static class SaveSystem
{
	// A slot file is one JSON object: key -> the value's own JSON text.
	static string SlotPath(string fileName) { return Path.Combine(Engine.DataPath, fileName + ".save"); }

	static Dictionary<string, string> ReadSlot(string fileName)
	{
		string path = SlotPath(fileName);
		if (!File.Exists(path)) return new Dictionary<string, string>();
		return JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path));
	}

	static void Set<T>(string key, T value, string fileName)
	{
		Dictionary<string, string> slot = ReadSlot(fileName);
		slot[key] = JsonSerializer.Serialize(value);
		Directory.CreateDirectory(Engine.DataPath);
		File.WriteAllText(SlotPath(fileName), JsonSerializer.Serialize(slot));
	}

	static T Get<T>(string key, string fileName, T missing)
	{
		string json;
		if (!ReadSlot(fileName).TryGetValue(key, out json)) return missing;
		return JsonSerializer.Deserialize<T>(json);
	}

	public static void SetInt(string key, int value, string fileName) { Set(key, value, fileName); }
	public static void SetFloat(string key, float value, string fileName) { Set(key, value, fileName); }
	public static void SetBool(string key, bool value, string fileName) { Set(key, value, fileName); }
	public static void SetString(string key, string value, string fileName) { Set(key, value ?? string.Empty, fileName); }
	public static int GetInt(string key, string fileName) { return Get(key, fileName, 0); }
	public static float GetFloat(string key, string fileName) { return Get(key, fileName, 0f); }
	public static bool GetBool(string key, string fileName) { return Get(key, fileName, false); }
	public static string GetString(string key, string fileName) { return Get(key, fileName, string.Empty); }

	public static void SetVector2(string key, Vector2 v, string fileName) { Set(key, new[] { v.x, v.y }, fileName); }
	public static void SetVector3(string key, Vector3 v, string fileName) { Set(key, new[] { v.x, v.y, v.z }, fileName); }
	public static void SetQuaternion(string key, Quaternion q, string fileName) { Set(key, new[] { q.x, q.y, q.z, q.w }, fileName); }
	public static void SetColor(string key, Color c, string fileName) { Set(key, new[] { c.r, c.g, c.b, c.a }, fileName); }

	public static Vector2 GetVector2(string key, string fileName)
	{
		float[] f = Get<float[]>(key, fileName, null);
		return f == null ? Vector2.zero : new Vector2(f[0], f[1]);
	}

	public static Vector3 GetVector3(string key, string fileName)
	{
		float[] f = Get<float[]>(key, fileName, null);
		return f == null ? Vector3.zero : new Vector3(f[0], f[1], f[2]);
	}

	public static Color GetColor(string key, string fileName)
	{
		float[] f = Get<float[]>(key, fileName, null);
		return f == null ? new Color(0f, 0f, 0f, 0f) : new Color(f[0], f[1], f[2], f[3]);
	}

	/// <summary>Saves the transform's local position, rotation and scale.</summary>
	public static void SetTransform(string key, Transform t, string fileName)
	{
		Vector3 p = t.localPosition, s = t.localScale;
		Quaternion r = t.localRotation;
		Set(key, new[] { p.x, p.y, p.z, r.x, r.y, r.z, r.w, s.x, s.y, s.z }, fileName);
	}

	/// <summary>Writes the saved local position, rotation and scale into the given transform; leaves it as it is when the key is missing.</summary>
	public static void GetTransform(string key, Transform t, string fileName)
	{
		float[] f = Get<float[]>(key, fileName, null);
		if (f == null) return;
		t.localPosition = new Vector3(f[0], f[1], f[2]);
		t.localRotation = new Quaternion(f[3], f[4], f[5], f[6]);
		t.localScale = new Vector3(f[7], f[8], f[9]);
	}

	public static void SetIntList(string key, List<int> list, string fileName) { Set(key, list, fileName); }
	public static void SetFloatList(string key, List<float> list, string fileName) { Set(key, list, fileName); }
	public static void SetBoolList(string key, List<bool> list, string fileName) { Set(key, list, fileName); }
	public static void SetStringList(string key, List<string> list, string fileName) { Set(key, list, fileName); }
	public static List<int> GetIntList(string key, string fileName) { return Get(key, fileName, (List<int>)null) ?? new List<int>(); }
	public static List<float> GetFloatList(string key, string fileName) { return Get(key, fileName, (List<float>)null) ?? new List<float>(); }
	public static List<bool> GetBoolList(string key, string fileName) { return Get(key, fileName, (List<bool>)null) ?? new List<bool>(); }
	public static List<string> GetStringList(string key, string fileName) { return Get(key, fileName, (List<string>)null) ?? new List<string>(); }

	public static void SetIntArray(string key, int[] array, string fileName) { Set(key, array, fileName); }
	public static void SetFloatArray(string key, float[] array, string fileName) { Set(key, array, fileName); }
	public static void SetBoolArray(string key, bool[] array, string fileName) { Set(key, array, fileName); }
	public static void SetStringArray(string key, string[] array, string fileName) { Set(key, array, fileName); }
	public static int[] GetIntArray(string key, string fileName) { return Get(key, fileName, (int[])null) ?? new int[0]; }
	public static float[] GetFloatArray(string key, string fileName) { return Get(key, fileName, (float[])null) ?? new float[0]; }
	public static bool[] GetBoolArray(string key, string fileName) { return Get(key, fileName, (bool[])null) ?? new bool[0]; }
	public static string[] GetStringArray(string key, string fileName) { return Get(key, fileName, (string[])null) ?? new string[0]; }
}
