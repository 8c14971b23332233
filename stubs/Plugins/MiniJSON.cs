// Stand-in of the MiniJSON plug-in: decodes through Newtonsoft.Json into Hashtable (objects),
// ArrayList (arrays), double (numbers), string, bool or null; invalid JSON gives null.
using System.Collections;
using Newtonsoft.Json;

public class MiniJSON
{
	static readonly JsonTree tree = new JsonTree(() => new Hashtable(), () => new ArrayList(), n => (double)n);

	public static object jsonDecode(string json)
	{
		try
		{
			return tree.Read(json);
		}
		catch (JsonException)
		{
			return null;
		}
	}
}
