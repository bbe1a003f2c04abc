// Stands in for SimpleJSON's parser: reads standard JSON into JSONClass / JSONArray / JSONData nodes. Unquoted values
// (numbers, true, false) are kept as literal text; null is the null value. Empty text parses to null; malformed text
// throws a FormatException.
using System;
using System.Globalization;
using System.Text;

namespace SimpleJSON
{
	internal static class JSONParser
	{
		public static JSONNode Parse(string text)
		{
			if (text is null)
				return null;
			int i = 0;
			SkipSpace(text, ref i);
			if (i >= text.Length)
				return null;
			JSONNode node = ReadValue(text, ref i);
			SkipSpace(text, ref i);
			if (i < text.Length)
				throw Error(text, i);
			return node;
		}

		private static JSONNode ReadValue(string s, ref int i)
		{
			SkipSpace(s, ref i);
			if (i >= s.Length)
				throw Error(s, i);
			char c = s[i];
			if (c == '{') {
				JSONClass obj = new JSONClass();
				i++;
				if (Next(s, ref i) == '}') {
					i++;
					return obj;
				}
				while (true) {
					SkipSpace(s, ref i);
					string key = i < s.Length && s[i] == '"' ? ReadString(s, ref i) : ReadToken(s, ref i);
					if (Next(s, ref i) != ':')
						throw Error(s, i);
					i++;
					obj[key] = ReadValue(s, ref i);
					char d = Next(s, ref i);
					i++;
					if (d == '}')
						return obj;
					if (d != ',')
						throw Error(s, i - 1);
				}
			}
			if (c == '[') {
				JSONArray array = new JSONArray();
				i++;
				if (Next(s, ref i) == ']') {
					i++;
					return array;
				}
				while (true) {
					array[array.Count] = ReadValue(s, ref i);
					char d = Next(s, ref i);
					i++;
					if (d == ']')
						return array;
					if (d != ',')
						throw Error(s, i - 1);
				}
			}
			if (c == '"')
				return new JSONData(ReadString(s, ref i));
			string token = ReadToken(s, ref i);
			// An unquoted token is marked literal here, so numbers and true or false are written
			// back without quotes; SimpleJSON's parser stores every value as plain text that is
			// written quoted.
			return new JSONData(token == "null" ? null : token, true);
		}

		// The next character that is not white space, or '\0' at the end (the position is left on it).
		private static char Next(string s, ref int i)
		{
			SkipSpace(s, ref i);
			return i < s.Length ? s[i] : '\0';
		}

		private static void SkipSpace(string s, ref int i)
		{
			while (i < s.Length && char.IsWhiteSpace(s[i]))
				i++;
		}

		private static string ReadToken(string s, ref int i)
		{
			int start = i;
			while (i < s.Length && !char.IsWhiteSpace(s[i]) && ",:{}[]\"".IndexOf(s[i]) < 0)
				i++;
			if (i == start)
				throw Error(s, i);
			return s.Substring(start, i - start);
		}

		private static string ReadString(string s, ref int i)
		{
			StringBuilder sb = new StringBuilder();
			i++;
			while (i < s.Length) {
				char c = s[i++];
				if (c == '"')
					return sb.ToString();
				if (c != '\\') {
					sb.Append(c);
					continue;
				}
				if (i >= s.Length)
					break;
				char e = s[i++];
				switch (e) {
				case 'n': sb.Append('\n'); break;
				case 'r': sb.Append('\r'); break;
				case 't': sb.Append('\t'); break;
				case 'b': sb.Append('\b'); break;
				case 'f': sb.Append('\f'); break;
				case 'u':
					if (i + 4 > s.Length)
						throw Error(s, i);
					sb.Append((char)int.Parse(s.Substring(i, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture));
					i += 4;
					break;
				default: sb.Append(e); break;
				}
			}
			throw Error(s, i);
		}

		private static FormatException Error(string s, int i)
		{
			return new FormatException("JSON: unexpected text at " + i + " of " + s.Length);
		}
	}
}
