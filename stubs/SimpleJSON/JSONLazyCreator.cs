// Stands in for SimpleJSON's lazy creator: what a missing key or index reads as. It equals null until something is set
// through it; then it becomes a real node (an object when a key is set, an array when an index is set, a value when
// an As... value is set, an object for AsObject), attached to its parent along the path, and forwards to that node.
using System.Text;

namespace SimpleJSON
{
	internal class JSONLazyCreator : JSONNode
	{
		private readonly JSONNode parent;
		private readonly string key;
		private readonly int index;
		private JSONNode real;

		public JSONLazyCreator(JSONNode aParent, string aKey)
		{
			parent = aParent;
			key = aKey;
			Key = aKey;
		}

		public JSONLazyCreator(JSONNode aParent, int aIndex)
		{
			parent = aParent;
			index = aIndex;
		}

		private JSONNode Become(JSONNode node)
		{
			if (real is null) {
				real = node;
				if (key is null)
					parent[index] = node;
				else
					parent[key] = node;
			}
			return real;
		}

		public override JSONNode this[string aKey]
		{
			get { return real is null ? new JSONLazyCreator(this, aKey) : real[aKey]; }
			set { Become(new JSONClass())[aKey] = value; }
		}

		public override JSONNode this[int aIndex]
		{
			get { return real is null ? new JSONLazyCreator(this, aIndex) : real[aIndex]; }
			set { Become(new JSONArray())[aIndex] = value; }
		}

		public override int Count { get { return real is null ? 0 : real.Count; } }
		public override JSONClass AsObject { get { return Become(new JSONClass()).AsObject; } }

		internal override string Value { get { return real is null ? null : real.Value; } }
		internal override bool IsNull { get { return real is null || real.IsNull; } }

		internal override void SetValue(string text, bool literal)
		{
			if (real is null)
				Become(new JSONData(text, literal));
			else
				real.SetValue(text, literal);
		}

		internal override void Write(StringBuilder sb)
		{
			if (real is not null)
				real.Write(sb);
		}
	}
}
