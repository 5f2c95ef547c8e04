// Stand-in for the localization plug-in (Language, LanguageCode), written from its callers in src/: a table of texts
// for each language, read from Resources/Languages/<CODE>.json beside the program as
// {"Default": {"KEY": "text", ...}, "Credits": {"0": "line", ...}}. A key a table lacks gives "MISSING LANG:" + key.
// As the plug-in keeps the player's choice, SwitchLanguage writes the code to the file "language" under
// Application.persistentDataPath, and CurrentLanguage starts from that file when it exists.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using UnityEngine;

public enum LanguageCode
{
	DE,
	EN,
	ES,
	FR,
	IT,
	NL,
	PL,
	PT,
	RU,
	SV
}

public static class Language
{
	const string DefaultSheet = "Default";
	const string Missing = "MISSING LANG:";
	const string SavedFile = "language";

	static LanguageCode? current;
	static readonly Dictionary<LanguageCode, Dictionary<string, Dictionary<string, string>>> tables = new Dictionary<LanguageCode, Dictionary<string, Dictionary<string, string>>>();

	/// <summary>Starts from the saved choice, else the machine's language where a table exists for it, else EN.</summary>
	public static LanguageCode CurrentLanguage()
	{
		if (current == null)
		{
			string saved = Path.Combine(Application.persistentDataPath, SavedFile);
			LanguageCode code;
			current = File.Exists(saved) && Enum.TryParse(File.ReadAllText(saved).Trim(), out code) ? code : MachineLanguage();
			Debug.Log("Language: starting in " + current);
		}
		return current.Value;
	}

	public static void SwitchLanguage(LanguageCode code)
	{
		Debug.Log("Language: switching to " + code);
		current = code;
		try
		{
			File.WriteAllText(Path.Combine(Application.persistentDataPath, SavedFile), code.ToString());
		}
		catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
		{
			Debug.LogError("Language: the choice is not kept: " + e.Message);
		}
	}

	public static string Get(string key)
	{
		return Get(key, DefaultSheet);
	}

	public static string Get(string key, string sheet)
	{
		Dictionary<string, string> texts;
		string text;
		if (Table(CurrentLanguage()).TryGetValue(sheet, out texts) && texts.TryGetValue(key, out text))
		{
			return text;
		}
		return sheet == DefaultSheet ? Missing + key : Missing + key + " (sheet " + sheet + ")";
	}

	static LanguageCode MachineLanguage()
	{
		List<string> names = new List<string>();
		foreach (string variable in new[] { "LC_ALL", "LC_MESSAGES", "LANG" })
		{
			string value = Environment.GetEnvironmentVariable(variable);
			if (!string.IsNullOrEmpty(value))
			{
				names.Add(value);
			}
		}
		names.Add(CultureInfo.CurrentUICulture.Name);
		foreach (string name in names)
		{
			LanguageCode code;
			if (name.Length >= 2 && char.IsLetter(name[0]) && char.IsLetter(name[1]) && Enum.TryParse(name.Substring(0, 2), true, out code) && File.Exists(TablePath(code)))
			{
				return code;
			}
		}
		return LanguageCode.EN;
	}

	static string TablePath(LanguageCode code)
	{
		return Path.Combine(AppContext.BaseDirectory, "Resources", "Languages", code + ".json");
	}

	static Dictionary<string, Dictionary<string, string>> Table(LanguageCode code)
	{
		Dictionary<string, Dictionary<string, string>> table;
		if (tables.TryGetValue(code, out table))
		{
			return table;
		}
		table = new Dictionary<string, Dictionary<string, string>>();
		string path = TablePath(code);
		try
		{
			using (JsonDocument document = JsonDocument.Parse(File.ReadAllText(path)))
			{
				foreach (JsonProperty sheet in document.RootElement.EnumerateObject())
				{
					Dictionary<string, string> texts = new Dictionary<string, string>();
					foreach (JsonProperty entry in sheet.Value.EnumerateObject())
					{
						texts[entry.Name] = entry.Value.ValueKind == JsonValueKind.String ? entry.Value.GetString() : entry.Value.GetRawText();
					}
					table[sheet.Name] = texts;
				}
			}
		}
		catch (Exception e) when (e is IOException || e is JsonException || e is InvalidOperationException || e is UnauthorizedAccessException)
		{
			Debug.LogError("Language: no table for " + code + " at " + path + ": " + e.Message);
		}
		tables[code] = table;
		return table;
	}
}
