// Stands in for SimpleJSON's value node (JSONData): a string, a literal (number, true, false) or the JSON null.
using System.Globalization;
using System.Text;

namespace SimpleJSON
{
	public class JSONData : JSONNode
	{
		private string data;
		private bool literal;

		public JSONData(string aData)
		{
			data = aData;
		}

		internal JSONData(string aData, bool aLiteral)
		{
			data = aData;
			literal = aLiteral;
		}

		internal override string Value { get { return data; } }
		internal override bool IsNull { get { return data is null; } }

		internal override void SetValue(string text, bool isLiteral)
		{
			data = text;
			literal = isLiteral;
		}

		/// <summary>
		/// Literal text is written bare here, unlike SimpleJSON's JSONData, which writes every
		/// value in quotes, numbers and booleans included.
		/// </summary>
		internal override void Write(StringBuilder sb)
		{
			if (data is null)
				sb.Append("null");
			else if (literal)
				sb.Append(data);
			else
				WriteString(sb, data);
		}

		internal static void WriteString(StringBuilder sb, string s)
		{
			sb.Append('"');
			foreach (char c in s) {
				switch (c) {
				case '"': sb.Append("\\\""); break;
				case '\\': sb.Append("\\\\"); break;
				case '\n': sb.Append("\\n"); break;
				case '\r': sb.Append("\\r"); break;
				case '\t': sb.Append("\\t"); break;
				case '\b': sb.Append("\\b"); break;
				case '\f': sb.Append("\\f"); break;
				default:
					if (c < ' ')
						sb.Append("\\u").Append(((int)c).ToString("x4", CultureInfo.InvariantCulture));
					else
						sb.Append(c);
					break;
				}
			}
			sb.Append('"');
		}
	}
}
