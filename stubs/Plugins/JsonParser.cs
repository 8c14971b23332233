// Stand-in of the fastJSON plug-in (JsonParser): decodes through Newtonsoft.Json into
// Dictionary<string,object> (objects), List<object> (arrays), long (integers), double (other
// numbers), string, bool or null. success tells whether the text was valid JSON.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace fastJSON
{
	public class JsonParser
	{
		public static object JsonDecode(string json, ref bool success)
		{
			try
			{
				JsonTextReader reader = new JsonTextReader(new StringReader(json));
				reader.DateParseHandling = DateParseHandling.None;
				object result = Convert(JToken.ReadFrom(reader));
				success = true;
				return result;
			}
			catch (JsonException)
			{
				success = false;
				return null;
			}
		}

		static object Convert(JToken token)
		{
			switch (token.Type)
			{
				case JTokenType.Object:
					Dictionary<string, object> dict = new Dictionary<string, object>();
					foreach (JProperty p in ((JObject)token).Properties())
						dict[p.Name] = Convert(p.Value);
					return dict;
				case JTokenType.Array:
					List<object> list = new List<object>();
					foreach (JToken item in (JArray)token)
						list.Add(Convert(item));
					return list;
				case JTokenType.Integer:
					return (long)token;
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
}
