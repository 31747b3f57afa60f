/*
 * Converts JSON text into plain objects by walking a JsonDocument recursively, and turns objects
 * back into text with JsonSerializer.
 */
using System.Collections.Generic;
using System.Text.Json;

namespace Seltaria.Internal.MiniJSON
{
	/// <summary>
	/// Hands on to System.Text.Json. Objects come back as Dictionary&lt;string, object&gt;, arrays as
	/// List&lt;object&gt;, and whole numbers as int when they fit, else long, else double.
	/// </summary>
	public static class Json
	{
		public static object Deserialize(string json)
		{
			// ToObject copies every value out before the using block disposes the document, so
			// nothing returned refers to it.
			using (JsonDocument document = JsonDocument.Parse(json))
			{
				return ToObject(document.RootElement);
			}
		}

		public static string Serialize(object obj)
		{
			// The call is typed as object, so the runtime type decides the output; the
			// dictionaries and lists that Deserialize builds come back out as JSON objects and
			// arrays.
			return JsonSerializer.Serialize(obj);
		}

		private static object ToObject(JsonElement element)
		{
			switch (element.ValueKind)
			{
				case JsonValueKind.Object:
					Dictionary<string, object> obj = new Dictionary<string, object>();
					foreach (JsonProperty property in element.EnumerateObject())
					{
						// When a property name repeats, the last value wins.
						obj[property.Name] = ToObject(property.Value);
					}
					return obj;
				case JsonValueKind.Array:
					List<object> list = new List<object>();
					foreach (JsonElement item in element.EnumerateArray())
					{
						list.Add(ToObject(item));
					}
					return list;
				case JsonValueKind.String:
					return element.GetString();
				case JsonValueKind.Number:
					int i;
					long l;
					// For example, 7 gives an int, 3000000000 gives a long, and 1.5 or 1e20 gives
					// a double.
					if (element.TryGetInt32(out i))
					{
						return i;
					}
					if (element.TryGetInt64(out l))
					{
						return l;
					}
					return element.GetDouble();
				case JsonValueKind.True:
					return true;
				case JsonValueKind.False:
					return false;
				default:
					// JSON null, like any other kind, gives null.
					return null;
			}
		}
	}
}
