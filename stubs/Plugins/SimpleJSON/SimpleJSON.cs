// Stand-in for SimpleJSON (Bunny83): JSON.Parse and the node types the game calls, handing parsing and writing on to System.Text.Json.
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace SimpleJSON
{
	public static class JSON
	{
		public static JSONNode Parse(string aJSON)
		{
			if (string.IsNullOrEmpty(aJSON))
				return null;
			return new JSONNode(JsonNode.Parse(aJSON));
		}
	}

	public class JSONNode
	{
		internal readonly JsonNode node;

		internal JSONNode(JsonNode node)
		{
			this.node = node;
		}

		/// <summary>
		/// A missing key gives a node that is not == null and reads as an empty string, unlike
		/// SimpleJSON's placeholder, which equals null.
		/// </summary>
		public JSONNode this[string aKey]
		{
			get
			{
				JsonObject obj = node as JsonObject;
				return new JSONNode(obj != null ? obj[aKey] : null);
			}
			set
			{
				((JsonObject)node)[aKey] = value.node;
			}
		}

		/// <summary>
		/// Throws where SimpleJSON gives a placeholder or null.
		/// </summary>
		public JSONNode this[int aIndex]
		{
			get
			{
				return new JSONNode(((JsonArray)node)[aIndex]);
			}
		}

		public string Value
		{
			get
			{
				JsonValue value = node as JsonValue;
				if (value == null)
					return string.Empty;
				string text;
				return value.TryGetValue(out text) ? text : value.ToJsonString();
			}
		}

		public int Count
		{
			get
			{
				if (node is JsonArray)
					return ((JsonArray)node).Count;
				if (node is JsonObject)
					return ((JsonObject)node).Count;
				return 0;
			}
		}

		public IEnumerable<JSONNode> Childs
		{
			get
			{
				if (node is JsonArray)
				{
					foreach (JsonNode child in (JsonArray)node)
						yield return new JSONNode(child);
				}
				else if (node is JsonObject)
				{
					foreach (KeyValuePair<string, JsonNode> child in (JsonObject)node)
						yield return new JSONNode(child.Value);
				}
			}
		}

		public override string ToString()
		{
			return node == null ? string.Empty : node.ToJsonString();
		}

		public static implicit operator JSONNode(string s)
		{
			return new JSONNode(JsonValue.Create(s));
		}

		public static implicit operator string(JSONNode d)
		{
			return ReferenceEquals(d, null) ? null : d.Value;
		}

		public static bool operator ==(JSONNode a, object b)
		{
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(JSONNode a, object b)
		{
			return !ReferenceEquals(a, b);
		}
	}

	public class JSONArray : JSONNode
	{
		public JSONArray() : base(new JsonArray())
		{
		}

		public void Add(JSONNode aItem)
		{
			((JsonArray)node).Add(aItem.node);
		}
	}

	public class JSONClass : JSONNode
	{
		public JSONClass() : base(new JsonObject())
		{
		}
	}
}
