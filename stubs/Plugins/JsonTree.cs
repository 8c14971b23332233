// Shared by the stand-ins of the MiniJSON and fastJSON plug-ins: reads JSON text through
// Newtonsoft.Json (dates kept as text) into the containers each plug-in hands its callers.
using System;
using System.Collections;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

class JsonTree
{
	readonly Func<IDictionary> newObject;
	readonly Func<IList> newArray;
	readonly Func<JToken, object> number;

	// Objects become newObject(), arrays newArray(), numbers number(token); the rest bool, string
	// or null.
	public JsonTree(Func<IDictionary> newObject, Func<IList> newArray, Func<JToken, object> number)
	{
		this.newObject = newObject;
		this.newArray = newArray;
		this.number = number;
	}

	// Throws a JsonException when the text is not valid JSON.
	public object Read(string json)
	{
		JsonTextReader reader = new JsonTextReader(new StringReader(json));
		reader.DateParseHandling = DateParseHandling.None;
		return Convert(JToken.ReadFrom(reader));
	}

	object Convert(JToken token)
	{
		switch (token.Type)
		{
			case JTokenType.Object:
				IDictionary dict = newObject();
				foreach (JProperty p in ((JObject)token).Properties())
					dict[p.Name] = Convert(p.Value);
				return dict;
			case JTokenType.Array:
				IList list = newArray();
				foreach (JToken item in (JArray)token)
					list.Add(Convert(item));
				return list;
			case JTokenType.Integer:
			case JTokenType.Float:
				return number(token);
			case JTokenType.Boolean:
				return (bool)token;
			case JTokenType.Null:
				return null;
			default:
				return (string)token;
		}
	}
}
