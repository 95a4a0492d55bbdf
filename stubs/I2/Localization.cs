// Stand-in for I2 Localization: languages and terms read from the game's language data file (Resources/I2Languages.csv);
// it starts in the language its last run kept, else in the device's language when the data has it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace I2.Loc
{
	public static class LocalizationManager
	{
		static List<string> languages;
		static Dictionary<string, string[]> terms;
		static string currentLanguage;
		const string LanguagePrefsKey = "I2 CurrentLanguage";

		public static string CurrentLanguage
		{
			get { Load(); return currentLanguage; }
			set { Load(); currentLanguage = value; UnityEngine.PlayerPrefs.SetString(LanguagePrefsKey, value); }
		}

		/// <summary>True when the data file has this language; with discardRegion, "English" also matches "English (United States)".</summary>
		public static bool HasLanguage(string language, bool discardRegion = true)
		{
			Load();
			return Match(language, discardRegion) != null;
		}

		/// <summary>The data file's name of this language, or null.</summary>
		static string Match(string language, bool discardRegion)
		{
			foreach (string l in languages)
				if (l == language || (discardRegion && StripRegion(l) == StripRegion(language))) return l;
			return null;
		}

		/// <summary>The term's text in the current language; empty when the term or its text is missing.</summary>
		internal static string GetTermTranslation(string term)
		{
			Load();
			string[] texts;
			if (term == null || !terms.TryGetValue(term, out texts)) return string.Empty;
			int column = languages.IndexOf(currentLanguage);
			if (column < 0)
				for (int i = 0; i < languages.Count && column < 0; i++)
					if (StripRegion(languages[i]) == StripRegion(currentLanguage)) column = i;
			if (column < 0 || column >= texts.Length) return string.Empty;
			return texts[column];
		}

		static string StripRegion(string language)
		{
			if (language == null) return string.Empty;
			int p = language.IndexOf(" (", StringComparison.Ordinal);
			return p < 0 ? language : language.Substring(0, p);
		}

		static void Load()
		{
			if (terms != null) return;
			languages = new List<string>();
			terms = new Dictionary<string, string[]>();
			string path = Path.Combine(AppContext.BaseDirectory, "Resources", "I2Languages.csv");
			if (File.Exists(path))
			{
				List<List<string>> rows = ParseCsv(File.ReadAllText(path, Encoding.UTF8));
				if (rows.Count > 0)
				{
					for (int i = 1; i < rows[0].Count; i++) languages.Add(rows[0][i]);
					for (int r = 1; r < rows.Count; r++)
						if (rows[r].Count > 0 && rows[r][0].Length > 0)
							terms[rows[r][0]] = rows[r].GetRange(1, rows[r].Count - 1).ToArray();
				}
			}
			if (currentLanguage == null)
				currentLanguage = Match(UnityEngine.PlayerPrefs.GetString(LanguagePrefsKey), false) ?? Match(UnityEngine.Application.systemLanguage.ToString(), true) ?? (languages.Count > 0 ? languages[0] : null);
		}

		/// <summary>RFC 4180 style: fields split by commas, quoted fields may hold commas, quotes ("") and line breaks.</summary>
		static List<List<string>> ParseCsv(string text)
		{
			List<List<string>> rows = new List<List<string>>();
			List<string> row = new List<string>();
			StringBuilder field = new StringBuilder();
			bool quoted = false;
			for (int i = 0; i < text.Length; i++)
			{
				char c = text[i];
				if (quoted)
				{
					if (c == '"' && i + 1 < text.Length && text[i + 1] == '"') { field.Append('"'); i++; }
					else if (c == '"') quoted = false;
					else field.Append(c);
				}
				else if (c == '"') quoted = true;
				else if (c == ',') { row.Add(field.ToString()); field.Length = 0; }
				else if (c == '\r') { }
				else if (c == '\n') { row.Add(field.ToString()); field.Length = 0; rows.Add(row); row = new List<string>(); }
				else field.Append(c);
			}
			if (field.Length > 0 || row.Count > 0) { row.Add(field.ToString()); rows.Add(row); }
			return rows;
		}
	}

	public static class ScriptLocalization
	{
		/// <summary>The term's text in the current language. fixForRTL matters only for right-to-left languages, which the data file has none of.</summary>
		public static string Get(string term, bool fixForRTL = false)
		{
			return LocalizationManager.GetTermTranslation(term);
		}
	}
}
