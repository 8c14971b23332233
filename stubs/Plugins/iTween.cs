// Stand-in of the iTween tweening plug-in: nothing is animated; each call applies its final value
// at once and then sends "oncomplete" to "oncompletetarget" (default: the tweened object).
using System.Collections;
using UnityEngine;

public class iTween
{
	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
			hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		target.transform.position = (Vector3)args["position"];
		Complete(target, args);
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		target.transform.localScale = (Vector3)args["scale"];
		Complete(target, args);
	}

	public static void RotateTo(GameObject target, Hashtable args)
	{
		target.transform.eulerAngles = (Vector3)args["rotation"];
		Complete(target, args);
	}

	static void Complete(GameObject target, Hashtable args)
	{
		string method = args["oncomplete"] as string;
		if (method == null)
			return;
		GameObject receiver = args["oncompletetarget"] as GameObject;
		if (receiver == null)
			receiver = target;
		receiver.SendMessage(method, args["oncompleteparams"]);
	}
}
