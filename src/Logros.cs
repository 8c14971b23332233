using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;

/// <summary>
/// The achievements: completing, claiming their reward and keeping them in step with the user
/// (God.logros). The list, with texts and rewards, comes from the "logros" data file; the user
/// keeps each one's state in LogrosDone (LOGRO_DONE, then LOGRO_PAID).
/// </summary>
public class Logros : MonoBehaviour
{
	public const int LOGRO_DONE = 1;
	public const int LOGRO_PAID = 2;

	public Dictionary<string, Logro> logros;

	void Awake()
	{
		logros = new Dictionary<string, Logro>();
		List<Logro> list = JsonConvert.DeserializeObject<List<Logro>>(GameStates.GetTextFile("logros"));
		foreach (Logro l in list)
		{
			logros.Add(l.id, l);
		}
	}

	/// <summary>
	/// Marks the achievement done, once: saved in the user, reported to the platform and shown.
	/// </summary>
	public void CompletarLogro(string id)
	{
		if (!logros.ContainsKey(id))
			return;
		Logro logro = logros[id];
		if (logro.done)
			return;

		logro.done = true;
		God.usuari.LogrosDone[id] = LOGRO_DONE;
		God.gameStates.saveUser();

		GameServicesBase.unlockAchievement(id);

		UIMCAchievment toast = FindObjectOfType<UIMCAchievment>();
		if (toast != null)
		{
			toast.AddAchievementToShow(new UIMCAchievment.AchievementData(logro.title, logro.description, true));
		}
		else
		{
			UIAlertAchievement alert = FindObjectOfType<UIAlertAchievement>();
			if (alert != null)
				alert.ShowAlert(logro.title, logro.description);
		}
	}

	/// <summary>
	/// Pays a done achievement's reward in hard coins, once.
	/// </summary>
	public void CobrarLogro(string id)
	{
		if (!logros.ContainsKey(id))
			return;
		Logro logro = logros[id];
		if (!logro.done || logro.paid)
			return;

		logro.paid = true;
		God.usuari.LogrosDone[id] = LOGRO_PAID;
		// awardCurrency saves the user.
		God.store.awardCurrency(true, logro.reward);
	}

	/// <summary>
	/// Takes each achievement's state from the user (none done while there is no user yet), and
	/// reports the done ones to the platform.
	/// </summary>
	public void updateLogrosState()
	{
		foreach (Logro logro in logros.Values)
		{
			int state = 0;
			if (God.usuari != null && God.usuari.LogrosDone != null && God.usuari.LogrosDone.ContainsKey(logro.id))
				state = God.usuari.LogrosDone[logro.id];

			logro.done = state >= LOGRO_DONE;
			logro.paid = state >= LOGRO_PAID;

			if (logro.done)
				GameServicesBase.unlockAchievement(logro.id);
		}
	}
}
