using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The achievements: completing, claiming their reward and keeping them in step with the user
/// (God.logros).
/// </summary>
public class Logros : MonoBehaviour
{
	public Dictionary<string, Logro> logros;

	public void CompletarLogro(string id)
	{
		throw new System.NotImplementedException();
	}

	public void CobrarLogro(string id)
	{
		throw new System.NotImplementedException();
	}

	public void updateLogrosState()
	{
		throw new System.NotImplementedException();
	}
}
