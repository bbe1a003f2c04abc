// Stands in for SimpleJSON (the small JSON tree the game reads and writes its files and server replies with); our own
// code, with the two extensions the game relies on: JSONNode.Key (the key a child sits under) and AsObject that creates.
// A missing key or index reads as a lazy node that equals null, reads as 0 / false / null, and, when anything is set
// through it, creates the objects and arrays along its path. An int index on an object reads its values in insertion
// order; setting an index past an array's end appends. The JSON literal null reads as a node equal to null.
using System;
using System.Globalization;
using System.Text;

namespace SimpleJSON
{
	public class JSONNode
	{
		public virtual JSONNode this[string aKey] { get { return new JSONLazyCreator(this, aKey); } set { } }
		public virtual JSONNode this[int aIndex] { get { return new JSONLazyCreator(this, aIndex); } set { } }
		public virtual int Count { get { return 0; } }
		public virtual string Key { get; set; }

		// The text of a value node (null for the JSON null); "" for an object or an array.
		internal virtual string Value { get { return ""; } }
		internal virtual bool IsNull { get { return false; } }
		// Makes this node the value text (literal: a number or true/false, written without quotes).
		internal virtual void SetValue(string text, bool literal) { }

		public virtual int AsInt
		{
			get
			{
				int i;
				if (int.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out i))
					return i;
				return (int)AsDouble;
			}
			set { SetValue(value.ToString(CultureInfo.InvariantCulture), true); }
		}

		public virtual double AsDouble
		{
			get
			{
				double d;
				return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : 0.0;
			}
			set { SetValue(value.ToString("R", CultureInfo.InvariantCulture), true); }
		}

		public virtual bool AsBool
		{
			get
			{
				bool b;
				if (bool.TryParse(Value, out b))
					return b;
				return AsDouble != 0.0;
			}
			set { SetValue(value ? "true" : "false", true); }
		}

		public virtual JSONClass AsObject { get { return this as JSONClass; } }

		public static JSONNode Parse(string aJSON)
		{
			return JSONParser.Parse(aJSON);
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			Write(sb);
			return sb.ToString();
		}

		internal virtual void Write(StringBuilder sb) { }

		public static implicit operator JSONNode(string s)
		{
			return new JSONData(s);
		}

		public static implicit operator string(JSONNode d)
		{
			return d is null || d.IsNull ? null : d.Value;
		}

		public static bool operator ==(JSONNode a, object b)
		{
			if (ReferenceEquals(a, b))
				return true;
			JSONNode other = b as JSONNode;
			bool bIsNull = b is null || (other is not null && other.IsNull);
			return (a is null || a.IsNull) && bIsNull;
		}

		public static bool operator !=(JSONNode a, object b)
		{
			return !(a == b);
		}

		public override bool Equals(object obj)
		{
			return this == obj;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}

	public static class JSON
	{
		public static JSONNode Parse(string aJSON)
		{
			return JSONParser.Parse(aJSON);
		}
	}
}
