// Stands in for SimpleJSON's object node (JSONClass): keys in insertion order, each child knowing its Key.
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace SimpleJSON
{
	public class JSONClass : JSONNode
	{
		private readonly List<string> keys = new List<string>();
		private readonly List<JSONNode> values = new List<JSONNode>();

		public override JSONNode this[string aKey]
		{
			get
			{
				int i = keys.IndexOf(aKey);
				return i >= 0 ? values[i] : new JSONLazyCreator(this, aKey);
			}
			set
			{
				JSONNode node = value is null ? new JSONData(null) : value;
				node.Key = aKey;
				int i = keys.IndexOf(aKey);
				if (i >= 0) {
					values[i] = node;
				} else {
					keys.Add(aKey);
					values.Add(node);
				}
			}
		}

		// The i-th value in insertion order; setting past the end adds the value under the index as its key.
		public override JSONNode this[int aIndex]
		{
			get { return aIndex >= 0 && aIndex < values.Count ? values[aIndex] : new JSONLazyCreator(this, aIndex); }
			set
			{
				if (aIndex >= 0 && aIndex < values.Count)
					this[keys[aIndex]] = value;
				else
					this[aIndex.ToString(CultureInfo.InvariantCulture)] = value;
			}
		}

		public override int Count { get { return values.Count; } }

		internal override void Write(StringBuilder sb)
		{
			sb.Append('{');
			for (int i = 0; i < values.Count; i++) {
				if (i > 0)
					sb.Append(',');
				JSONData.WriteString(sb, keys[i]);
				sb.Append(':');
				values[i].Write(sb);
			}
			sb.Append('}');
		}
	}
}
