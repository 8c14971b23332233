// Stand-in of the MiniJSON plug-in: decodes through Newtonsoft.Json into Hashtable (objects),
// ArrayList (arrays), double (numbers), string, bool or null; invalid JSON gives null.
using System.Collections;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class MiniJSON
{
	public static object jsonDecode(string json)
	{
		try
		{
			JsonTextReader reader = new JsonTextReader(new StringReader(json));
			reader.DateParseHandling = DateParseHandling.None;
			return Convert(JToken.ReadFrom(reader));
		}
		catch (JsonException)
		{
			return null;
		}
	}

	static object Convert(JToken token)
	{
		switch (token.Type)
		{
			case JTokenType.Object:
				Hashtable table = new Hashtable();
				foreach (JProperty p in ((JObject)token).Properties())
					table[p.Name] = Convert(p.Value);
				return table;
			case JTokenType.Array:
				ArrayList list = new ArrayList();
				foreach (JToken item in (JArray)token)
					list.Add(Convert(item));
				return list;
			case JTokenType.Integer:
			case JTokenType.Float:
				return (double)token;
			case JTokenType.Boolean:
				return (bool)token;
			case JTokenType.Null:
				return null;
			default:
				return (string)token;
		}
	}
}
