// Stand-in for the Easy Save 2 plug-in (ES2), written from SaveModule.cs: values kept for real in files under
// Application.persistentDataPath. A path is "file?tag=name" (a value inside a file) or a bare "file" / "folder/".
// Each ES2 file is one JSON object on disk, tag -> value (a path saved without a tag uses the tag "").
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine;

/// <summary>
/// Keeps each file as a JSON object that is read and rewritten whole on every save or tag delete;
/// only int, long, bool, string, float, Vector2, Vector3 and arrays of these can be saved, and any
/// other type is logged and not written, whereas Easy Save 2 also saves types such as Color and
/// Quaternion.
/// </summary>
public static class ES2
{
	const string TagSeparator = "?tag=";
	static readonly JsonSerializerOptions writeOptions = new JsonSerializerOptions { WriteIndented = true };

	public static void Save<T>(T value, string path)
	{
		string file, tag;
		Split(path, out file, out tag);
		JsonNode node = ToNode(value);
		if (node == null)
		{
			Debug.LogError("ES2: can't save a value of type " + typeof(T).Name + " to '" + path + "'");
			return;
		}
		string fullPath = FullPath(file);
		JsonObject root = ReadFile(fullPath) ?? new JsonObject();
		root[tag] = node;
		Directory.CreateDirectory(Path.GetDirectoryName(fullPath));
		File.WriteAllText(fullPath, root.ToJsonString(writeOptions));
	}

	public static T Load<T>(string path)
	{
		JsonNode node = ReadTag(path);
		return node == null ? default(T) : (T)FromNode(node, typeof(T));
	}

	public static T[] LoadArray<T>(string path)
	{
		JsonNode node = ReadTag(path);
		return node == null ? new T[0] : (T[])FromNode(node, typeof(T[]));
	}

	/// <summary>A file or folder for a bare path; a value in its file for "file?tag=name".</summary>
	public static bool Exists(string path)
	{
		string file, tag;
		bool hasTag = Split(path, out file, out tag);
		string fullPath = FullPath(file);
		if (!hasTag)
		{
			return File.Exists(fullPath) || Directory.Exists(fullPath);
		}
		JsonObject root = ReadFile(fullPath);
		return root != null && root.ContainsKey(tag);
	}

	/// <summary>Deletes a folder with everything in it, a file, or one tag of a file. Nothing there is no error.</summary>
	public static void Delete(string path)
	{
		string file, tag;
		bool hasTag = Split(path, out file, out tag);
		string fullPath = FullPath(file);
		if (hasTag)
		{
			JsonObject root = ReadFile(fullPath);
			if (root != null && root.Remove(tag))
			{
				File.WriteAllText(fullPath, root.ToJsonString(writeOptions));
			}
		}
		else if (Directory.Exists(fullPath))
		{
			Directory.Delete(fullPath, true);
		}
		else if (File.Exists(fullPath))
		{
			File.Delete(fullPath);
		}
	}

	/// <summary>Renames a file or folder; what was at the new name is replaced.</summary>
	public static void Rename(string oldPath, string newPath)
	{
		string from = FullPath(oldPath);
		string to = FullPath(newPath);
		if (Directory.Exists(from))
		{
			if (Directory.Exists(to))
			{
				Directory.Delete(to, true);
			}
			Directory.CreateDirectory(Path.GetDirectoryName(to));
			Directory.Move(from, to);
		}
		else if (File.Exists(from))
		{
			Directory.CreateDirectory(Path.GetDirectoryName(to));
			File.Move(from, to, true);
		}
		else
		{
			Debug.LogWarning("ES2: nothing to rename at '" + oldPath + "'");
		}
	}

	/// <summary>The bare names of the files in a folder, in ordinal order; none when the folder is missing.</summary>
	public static string[] GetFiles(string folder)
	{
		string fullPath = FullPath(folder);
		if (!Directory.Exists(fullPath))
		{
			return new string[0];
		}
		return Directory.GetFiles(fullPath).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal).ToArray();
	}

	static bool Split(string path, out string file, out string tag)
	{
		int at = path.IndexOf(TagSeparator, StringComparison.Ordinal);
		file = at < 0 ? path : path.Substring(0, at);
		tag = at < 0 ? "" : path.Substring(at + TagSeparator.Length);
		return at >= 0;
	}

	static string FullPath(string file)
	{
		string trimmed = file.TrimEnd('/', '\\');
		return trimmed.Length == 0 ? Application.persistentDataPath : Path.Combine(Application.persistentDataPath, trimmed);
	}

	static JsonObject ReadFile(string fullPath)
	{
		if (!File.Exists(fullPath))
		{
			return null;
		}
		try
		{
			return JsonNode.Parse(File.ReadAllText(fullPath)) as JsonObject;
		}
		catch (JsonException e)
		{
			Debug.LogError("ES2: '" + fullPath + "' is not an ES2 file: " + e.Message);
			return null;
		}
	}

	static JsonNode ReadTag(string path)
	{
		string file, tag;
		Split(path, out file, out tag);
		JsonObject root = ReadFile(FullPath(file));
		JsonNode node = null;
		if (root == null || !root.TryGetPropertyValue(tag, out node) || node == null)
		{
			Debug.LogError("ES2: nothing saved at '" + path + "'");
			return null;
		}
		return node;
	}

	static JsonNode ToNode(object value)
	{
		switch (value)
		{
			case null: return null;
			case int i: return JsonValue.Create(i);
			case long l: return JsonValue.Create(l);
			case bool b: return JsonValue.Create(b);
			case string s: return JsonValue.Create(s);
			case float f: return float.IsFinite(f) ? JsonValue.Create(f) : JsonValue.Create(f.ToString(CultureInfo.InvariantCulture));
			case Vector2 v2: return new JsonObject { ["x"] = ToNode(v2.x), ["y"] = ToNode(v2.y) };
			case Vector3 v3: return new JsonObject { ["x"] = ToNode(v3.x), ["y"] = ToNode(v3.y), ["z"] = ToNode(v3.z) };
			case Array array:
				JsonArray list = new JsonArray();
				foreach (object element in array)
				{
					JsonNode item = ToNode(element);
					if (item == null)
					{
						return null;
					}
					list.Add(item);
				}
				return list;
			default: return null;
		}
	}

	static object FromNode(JsonNode node, Type type)
	{
		if (type.IsArray)
		{
			Type elementType = type.GetElementType();
			JsonArray list = node as JsonArray ?? new JsonArray();
			Array array = Array.CreateInstance(elementType, list.Count);
			for (int i = 0; i < list.Count; i++)
			{
				array.SetValue(FromNode(list[i], elementType), i);
			}
			return array;
		}
		if (type == typeof(Vector2))
		{
			return new Vector2(ToFloat(node["x"]), ToFloat(node["y"]));
		}
		if (type == typeof(Vector3))
		{
			return new Vector3(ToFloat(node["x"]), ToFloat(node["y"]), ToFloat(node["z"]));
		}
		JsonValueKind kind = node.GetValueKind();
		if (type == typeof(string))
		{
			return kind == JsonValueKind.String ? node.GetValue<string>() : node.ToJsonString();
		}
		if (type == typeof(bool))
		{
			return kind == JsonValueKind.Number ? node.GetValue<double>() != 0 : kind == JsonValueKind.True;
		}
		if (type == typeof(float))
		{
			return ToFloat(node);
		}
		if (type == typeof(int) || type == typeof(long))
		{
			long number = kind == JsonValueKind.True ? 1 : 0;
			if (kind == JsonValueKind.Number && !node.AsValue().TryGetValue<long>(out number))
			{
				number = (long)node.GetValue<double>();
			}
			return type == typeof(int) ? (object)(int)number : number;
		}
		Debug.LogError("ES2: can't load a value of type " + type.Name);
		return type.IsValueType ? Activator.CreateInstance(type) : null;
	}

	static float ToFloat(JsonNode node)
	{
		if (node == null)
		{
			return 0f;
		}
		return node.GetValueKind() == JsonValueKind.String ? float.Parse(node.GetValue<string>(), CultureInfo.InvariantCulture) : node.GetValue<float>();
	}
}
