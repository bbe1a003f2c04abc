/*
 * Keeps the id-to-text table of one locale in static fields, read from a text resource. getText
 * loads it on first use through Init. Init reloads only when the locale stored in PlayerPrefs
 * differs from the one the table was built for, so SetLocale takes effect at once. If a locale's
 * file yields no entries, Init falls back to the default file but records the requested locale, so
 * the fallback is not retried on every call.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;


////////////////////////////////////////////////////////////////////////////////
// Texts: the strings of the chosen language, from Resources/Texts/<locale>.txt
// (one "id=text" a line, "\n" for a new line). The locale is kept in PlayerPrefs.
////////////////////////////////////////////////////////////////////////////////
public static class Texts
{
	private const string DefaultLocale = "en_US";
	private const string LocaleKey = "Locale";

	private static Dictionary<int, string> Strings = null;
	private static string StringsLocale = null;

	// Loads the strings of the current locale, once.
	public static void Init()
	{
		string locale = GetLocale();
		if (Strings != null && StringsLocale == locale)
		{
			return;
		}

		Strings = LoadStrings(locale);
		if (Strings.Count == 0)
		{
			Strings = LoadStrings(DefaultLocale);
		}
		StringsLocale = locale;
	}

	private static Dictionary<int, string> LoadStrings(string locale)
	{
		Dictionary<int, string> strings = new Dictionary<int, string>();

		TextAsset file = Resources.Load("Texts/" + locale, typeof(TextAsset)) as TextAsset;
		if (file == null || file.text == null)
		{
			return strings;
		}

		foreach (string line in file.text.Split('\n'))
		{
			int id;
			int separator = line.IndexOf('=');
			// separator > 0 needs at least one character before '=': blank lines and lines without
			// a number there are skipped, and a repeated id keeps its last text.
			if (separator > 0 && int.TryParse(line.Substring(0, separator), out id))
			{
				// The line "7=Yes\nNo" (a backslash and n in the file) stores id 7 as two lines; a
				// trailing '\r' from Windows line ends is dropped first.
				strings[id] = line.Substring(separator + 1).TrimEnd('\r').Replace("\\n", "\n");
			}
		}
		Util.WriteLog("Texts.LoadStrings(" + locale + "): " + strings.Count + " strings");
		return strings;
	}

	public static string getText(int id)
	{
		Init();

		string text;
		if (Strings.TryGetValue(id, out text))
		{
			return text;
		}
		Util.WriteLog("Texts.getText(" + id + "): no text in " + StringsLocale);
		// A missing id is logged and shows as an empty label rather than throwing.
		return string.Empty;
	}

	public static string GetLocale()
	{
		return PlayerPrefs.GetString(LocaleKey, DefaultLocale);
	}

	public static void SetLocale(string locale)
	{
		Util.WriteLog("Texts.SetLocale(" + locale + ")");

		PlayerPrefs.SetString(LocaleKey, locale);
		PlayerPrefs.Save();
		Init();
	}

	// Names longer than maxLength end in "...".
	public static string getShortenedText(string text, int maxLength)
	{
		if (text.Length <= maxLength)
		{
			return text;
		}
		// With maxLength 10, a 14-character name becomes its first 7 characters plus "...", 10 in
		// all; below 3 the result is "..." alone, which is longer than maxLength.
		return text.Substring(0, Math.Max(0, maxLength - 3)) + "...";
	}

	// Word wrap: no line longer than lineLength characters (unless one word is).
	public static string AddNewLinesByLength(string text, int lineLength)
	{
		StringBuilder wrapped = new StringBuilder();
		foreach (string paragraph in text.Split('\n'))
		{
			if (wrapped.Length > 0)
			{
				wrapped.Append('\n');
			}

			int lineStart = wrapped.Length;
			foreach (string word in paragraph.Split(' '))
			{
				if (wrapped.Length > lineStart)
				{
					// The next word costs a space plus its length: at lineLength 10, "aaa bbbb cc"
					// keeps "aaa bbbb" (length 8) and breaks before "cc" (8 + 1 + 2 = 11).
					if (wrapped.Length - lineStart + 1 + word.Length > lineLength)
					{
						wrapped.Append('\n');
						lineStart = wrapped.Length;
					}
					else
					{
						wrapped.Append(' ');
					}
				}
				wrapped.Append(word);
			}
		}
		return wrapped.ToString();
	}

	public static void useLocalisedStringInEasyFontTextMesh(EasyFontTextMesh label, int textId, float size, int maxCharsPerLine = 0)
	{
		useLocalisedStringInEasyFontTextMesh(label, getText(textId), size, maxCharsPerLine);
	}

	// maxCharsPerLine 0: no wrapping.
	public static void useLocalisedStringInEasyFontTextMesh(EasyFontTextMesh label, string text, float size, int maxCharsPerLine = 0)
	{
		label.Text = (maxCharsPerLine > 0) ? AddNewLinesByLength(text, maxCharsPerLine) : text;
		label.Size = (int)size;
		label.RefreshMesh();
	}
}
