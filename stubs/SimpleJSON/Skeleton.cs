// SKELETON (generated from the catalogue): replace every body with the real behaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Facebook;
using Unibill;

namespace SimpleJSON
{
	public static class JSON
	{
		public static JSONNode Parse(string aJSON) { throw new System.NotImplementedException(); }
	}
}

namespace SimpleJSON
{
	public class JSONClass : JSONNode
	{
	}
}

namespace SimpleJSON
{
	public class JSONNode
	{
		public virtual JSONNode this[string aKey] { get { throw new System.NotImplementedException(); } set { } }
		public virtual JSONNode this[int aIndex] { get { throw new System.NotImplementedException(); } set { } }
		public virtual int Count { get; }
		public virtual int AsInt { get; set; }
		public virtual double AsDouble { get; set; }
		public virtual bool AsBool { get; set; }
		public virtual string Key { get; set; }
		public virtual JSONClass AsObject { get; }
		public static JSONNode Parse(string aJSON) { throw new System.NotImplementedException(); }
		public static implicit operator JSONNode(string s) { throw new System.NotImplementedException(); }
		public static implicit operator string(JSONNode d) { throw new System.NotImplementedException(); }
		public static bool operator ==(JSONNode a, object b) { throw new System.NotImplementedException(); }
		public static bool operator !=(JSONNode a, object b) { throw new System.NotImplementedException(); }
	}
}
