// Stands in for SimpleJSON's JSONNode (the SimpleJSON library, not served by NuGet): the members
// that the project calls, with the parsing handed on to System.Text.Json. As in SimpleJSON, a key
// or index that is not there gives a node that reads as null, false and Count 0.
using System.Text.Json;

namespace SimpleJSON
{
	public class JSONNode
	{
		private readonly JsonElement element;
		private readonly bool exists;

		private JSONNode()
		{
		}

		private JSONNode(JsonElement element)
		{
			this.element = element;
			exists = true;
		}

		public static JSONNode Parse(string aJSON)
		{
			using (JsonDocument document = JsonDocument.Parse(aJSON))
			{
				return new JSONNode(document.RootElement.Clone());
			}
		}

		public virtual JSONNode this[string aKey]
		{
			get
			{
				JsonElement value;
				if (exists && element.ValueKind == JsonValueKind.Object && element.TryGetProperty(aKey, out value))
				{
					return new JSONNode(value);
				}
				return new JSONNode();
			}
		}

		public virtual JSONNode this[int aIndex]
		{
			get
			{
				if (exists && element.ValueKind == JsonValueKind.Array && aIndex >= 0 && aIndex < element.GetArrayLength())
				{
					return new JSONNode(element[aIndex]);
				}
				return new JSONNode();
			}
		}

		public virtual int Count
		{
			get
			{
				if (!exists)
				{
					return 0;
				}
				if (element.ValueKind == JsonValueKind.Array)
				{
					return element.GetArrayLength();
				}
				int count = 0;
				if (element.ValueKind == JsonValueKind.Object)
				{
					foreach (JsonProperty property in element.EnumerateObject())
					{
						count++;
					}
				}
				return count;
			}
		}

		public virtual string Value
		{
			get
			{
				switch (exists ? element.ValueKind : JsonValueKind.Undefined)
				{
					case JsonValueKind.String:
						return element.GetString();
					case JsonValueKind.Number:
						// A number gives its JSON text as written, so 1.0 reads "1.0" and 1e3
						// reads "1e3", where SimpleJSON parses it to a double first and gives "1"
						// and "1000".
						return element.GetRawText();
					case JsonValueKind.True:
						return "true";
					case JsonValueKind.False:
						return "false";
					default:
						return "";
				}
			}
		}

		public virtual bool AsBool
		{
			get
			{
				bool value;
				if (bool.TryParse(Value, out value))
				{
					return value;
				}
				return !string.IsNullOrEmpty(Value);
			}
		}

		private bool IsNull
		{
			get { return !exists || element.ValueKind == JsonValueKind.Null; }
		}

		public static implicit operator string(JSONNode d)
		{
			return ReferenceEquals(d, null) || d.IsNull ? null : d.Value;
		}

		public static implicit operator bool(JSONNode d)
		{
			return !ReferenceEquals(d, null) && !d.IsNull && d.AsBool;
		}
	}
}
