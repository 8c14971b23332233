// Stand-in of the fastJSON plug-in (JsonParser): decodes through Newtonsoft.Json into
// Dictionary<string,object> (objects), List<object> (arrays), long (integers), double (other
// numbers), string, bool or null. success tells whether the text was valid JSON.
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace fastJSON
{
	public class JsonParser
	{
		static readonly JsonTree tree = new JsonTree(() => new Dictionary<string, object>(), () => new List<object>(),
			n => n.Type == JTokenType.Integer ? (object)(long)n : (double)n);

		public static object JsonDecode(string json, ref bool success)
		{
			try
			{
				object result = tree.Read(json);
				success = true;
				return result;
			}
			catch (JsonException)
			{
				success = false;
				return null;
			}
		}
	}
}
