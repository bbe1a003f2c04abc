// Stands in for SimpleJSON's array node (JSONArray): setting an index past the end appends.
using System.Collections.Generic;
using System.Text;

namespace SimpleJSON
{
	public class JSONArray : JSONNode
	{
		private readonly List<JSONNode> items = new List<JSONNode>();

		public override JSONNode this[int aIndex]
		{
			get { return aIndex >= 0 && aIndex < items.Count ? items[aIndex] : new JSONLazyCreator(this, aIndex); }
			set
			{
				JSONNode node = value is null ? new JSONData(null) : value;
				if (aIndex >= 0 && aIndex < items.Count)
					items[aIndex] = node;
				else
					items.Add(node);
			}
		}

		// An array has no keys: setting one appends, as in SimpleJSON.
		public override JSONNode this[string aKey]
		{
			get { return new JSONLazyCreator(this, aKey); }
			set { this[-1] = value; }
		}

		public override int Count { get { return items.Count; } }

		internal override void Write(StringBuilder sb)
		{
			sb.Append('[');
			for (int i = 0; i < items.Count; i++) {
				if (i > 0)
					sb.Append(',');
				items[i].Write(sb);
			}
			sb.Append(']');
		}
	}
}
