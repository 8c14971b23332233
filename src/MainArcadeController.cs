/*
 * Shows campaigns as a strip of three scenery objects along z (previous, current and next), taken
 * from a pool of fifteen that Start builds once. cInitFill lays the strip out around the player's
 * current campaign. A swipe changes iCurrentCampaign at once, and Update then slides the strip one
 * width over several frames through Reposition. When the slide ends, CheckLimit recycles the
 * object that left the strip to the far end through ShiftLeft or ShiftRight, and Fill loads the
 * new neighbour into it. Start must run before cInitFill, Fill or the swipe methods, which index
 * activeArcades and poolArcades without null checks.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

public class MainArcadeController : MonoBehaviour
{
	public string prefabStreet;
	public string prefabStreetNew;
	public string prefabSwag;
	public string prefabGym;
	public string prefabStadium;

	public InputManager input;

	public PlayerArcadeMenuController player;
	public TutorialArcadeController tutorialArcadeC;
	public Camera cameraArcade;

	/// <summary>
	/// Distance moved per frame during a slide, not scaled by frame time; with 4 and a width of
	/// 36.8 a slide takes ten frames.
	/// </summary>
	public float swipeSpeed = 4;
	/// <summary>
	/// Start places the strip around center.z, but cInitFill lays it out around z 0 and keeps only
	/// center.x and center.y.
	/// </summary>
	public Vector3 center = new Vector3(277.3f, 0, 0);
	/// <summary>
	/// Spacing between neighbouring slots along z. It is also the distance one slide covers and,
	/// plus 5, the limit CheckLimit tests.
	/// </summary>
	public float width = 36.8f;
	public bool canSwipe;
	/// <summary>
	/// Read by the marker placement in cInitFill, Fill and SetRoad, and cleared by
	/// ArcadeDidBecomeVisible after it asks the middle arcade to advance.
	/// </summary>
	public static bool completedMission;
	public static bool goToArcade;
	public static EditedMatch.PopupType cartoonTypeToShow;
	public static string cartoonLiteralToShow;

	/// <summary>
	/// Direction of the running slide: -1 after LeftSwipe, 1 after RightSwipe, 0 when idle; any
	/// nonzero value blocks new swipes.
	/// </summary>
	private int swipe;
	private float accum;
	private int playerPos = 1;
	/// <summary>
	/// -1 means no player chosen yet; being static, the choice is kept by later instances.
	/// </summary>
	static public int iCurrentPlayer = -1;
	/// <summary>
	/// Index into God.arcadeData of the campaign in the middle slot; it changes when a swipe
	/// starts, before the slide finishes.
	/// </summary>
	private int iCurrentCampaign;
	/// <summary>
	/// Campaign the player has reached; the player marker shows only while iCurrentCampaign equals
	/// it.
	/// </summary>
	private int playerCurrentCampaign;

	/// <summary>
	/// Slots ordered by z: 0 holds the previous campaign, 1 the current one and 2 the next; past
	/// either end of the list that slot holds an uninitialized pooled object.
	/// </summary>
	private ArcadeController[] activeArcades;
	private EventSystem eventSystem;

	/// <summary>
	/// Three copies of each of five prefabs, in the order street, street new, swag, gym and
	/// stadium; an entry is free whenever its GameObject is inactive.
	/// </summary>
	private ArcadeController[] poolArcades;

	void Start()
	{
		eventSystem = FindObjectOfType<EventSystem>();
		activeArcades = new ArcadeController[3];
		poolArcades = new ArcadeController[15];

		for (int i = 0; i < 3; i++)
		{
			var listado = Resources.Load("Prefabs/"+prefabStreet);
			GameObject newPrefab = Instantiate(listado, Vector3.zero, Quaternion.identity) as GameObject;
			// The copy is renamed to the prefab's name, dropping Unity's clone suffix;
			// GetArcadePrefab finds copies only by this name.
			newPrefab.name = listado.name;
			newPrefab.transform.SetParent(transform);
			var canvasroadtoglory = newPrefab.transform.FindChild("RoadToGlory").GetComponent<Canvas>();
			canvasroadtoglory.worldCamera = cameraArcade;
			ArcadeController arcadeC = newPrefab.GetComponent<ArcadeController>();
			poolArcades[i] = arcadeC;
			poolArcades[i].player = player;
			poolArcades[i].gameObject.SetActive(false);
		}

		for (int i = 3; i < 6; i++)
		{
			var listado2 = Resources.Load("Prefabs/"+prefabStreetNew);
			GameObject newPrefab2 = Instantiate(listado2, Vector3.zero, Quaternion.identity) as GameObject;
			var canvasroadtoglory = newPrefab2.transform.FindChild("RoadToGlory").GetComponent<Canvas>();
			canvasroadtoglory.worldCamera = cameraArcade;
			newPrefab2.name = listado2.name;
			ArcadeController arcadeC2 = newPrefab2.GetComponent<ArcadeController>();
			newPrefab2.transform.SetParent(transform);
			poolArcades[i] = arcadeC2;
			poolArcades[i].player = player;
			poolArcades[i].gameObject.SetActive(false);
		}

		for (int i = 6; i < 9; i++)
		{
			var listado3 = Resources.Load("Prefabs/"+prefabSwag);
			GameObject newPrefab3 = Instantiate(listado3, Vector3.zero, Quaternion.identity) as GameObject;
			var canvasroadtoglory = newPrefab3.transform.FindChild("RoadToGlory").GetComponent<Canvas>();
			canvasroadtoglory.worldCamera = cameraArcade;
			newPrefab3.name = listado3.name;
			newPrefab3.transform.SetParent(transform);
			// Only the swag copies are rotated, by -90 degrees about x.
			newPrefab3.transform.Rotate(-90, 0, 0);
			ArcadeController arcadeC3 = newPrefab3.GetComponent<ArcadeController>();
			poolArcades[i] = arcadeC3;
			poolArcades[i].player = player;
			poolArcades[i].gameObject.SetActive(false);
		}

		for (int i = 9; i < 12; i++)
		{
			var listado4 = Resources.Load("Prefabs/"+prefabGym);
			GameObject newPrefab4 = Instantiate(listado4, Vector3.zero, Quaternion.identity) as GameObject;
			var canvasroadtoglory = newPrefab4.transform.FindChild("RoadToGlory").GetComponent<Canvas>();
			canvasroadtoglory.worldCamera = cameraArcade;
			newPrefab4.name = listado4.name;
			newPrefab4.transform.SetParent(transform);
			ArcadeController arcadeC4 = newPrefab4.GetComponent<ArcadeController>();
			poolArcades[i] = arcadeC4;
			poolArcades[i].player = player;
			poolArcades[i].gameObject.SetActive(false);
		}

		for (int i = 12; i < 15; i++)
		{
			var listado5 = Resources.Load("Prefabs/"+prefabStadium);
			GameObject newPrefab5 = Instantiate(listado5, Vector3.zero, Quaternion.identity) as GameObject;
			var canvasroadtoglory = newPrefab5.transform.FindChild("RoadToGlory").GetComponent<Canvas>();
			canvasroadtoglory.worldCamera = cameraArcade;
			newPrefab5.name = listado5.name;
			newPrefab5.transform.SetParent(transform);
			ArcadeController arcadeC5 = newPrefab5.GetComponent<ArcadeController>();
			poolArcades[i] = arcadeC5;
			poolArcades[i].player = player;
			poolArcades[i].gameObject.SetActive(false);
		}

		// These three street copies are placeholders; cInitFill deactivates them and fills every
		// slot again.
		activeArcades[0] = poolArcades[0];
		activeArcades[1] = poolArcades[1];
		activeArcades[2] = poolArcades[2];

		for (int i = 0; i < 3; i++)
		{
			// Offsets of -width, 0 and +width from center.z.
			activeArcades[i].transform.position = new Vector3(center.x, center.y, center.z + (i - 1) * width);
		}

		// Swiping stays off until ArcadeDidBecomeVisible.
		canSwipe = false;
	}

	/// <summary>
	/// Completes in its first step; the yield break only lets it be started as a coroutine.
	/// </summary>
	public IEnumerator cInitFill ()
	{
		God.instance.GetPlayerCurrentWorldAndMission(ref playerCurrentCampaign, ref playerPos);
		iCurrentCampaign = playerCurrentCampaign;

		activeArcades[0].gameObject.SetActive(false);
		activeArcades[1].gameObject.SetActive(false);
		activeArcades[2].gameObject.SetActive(false);
		// Every entry is released first so the lookups below can choose from all fifteen.
		for (int i = 0; i < 15; i++)
		{
			poolArcades[i].gameObject.SetActive(false);

		}

		var zerWantsDummy = false;
		var twoWantsDummy = false;

		// Background is cast to a LocationLoader.SCENE to pick a copy of the matching prefab.
		activeArcades[1] = GetArcadePrefab((LocationLoader.SCENE)God.arcadeData[iCurrentCampaign].Background);
		activeArcades[1].gameObject.SetActive(true);
		activeArcades[1].Initialize(God.arcadeData[iCurrentCampaign]);
		if (iCurrentCampaign == 0)
		{
			zerWantsDummy = true;
		}
		else
		{
			activeArcades[0] = GetArcadePrefab((LocationLoader.SCENE)God.arcadeData[iCurrentCampaign - 1].Background);
			activeArcades[0].gameObject.SetActive(true);
			activeArcades[0].Initialize(God.arcadeData[iCurrentCampaign - 1]);
		}
		if (iCurrentCampaign == God.arcadeData.Count - 1)
		{
			twoWantsDummy = true;
		}
		else
		{

			activeArcades[2] = GetArcadePrefab((LocationLoader.SCENE)God.arcadeData[iCurrentCampaign + 1].Background);
			activeArcades[2].gameObject.SetActive(true);
			activeArcades[2].Initialize(God.arcadeData[iCurrentCampaign + 1]);
		}

		// Fillers are taken only after both named lookups. GetDummy takes the first inactive entry
		// of any kind, so taking it earlier could use up a copy that a neighbour of the same scene
		// needs. A filler is activated but never initialized.
		if (zerWantsDummy) 
		{
			activeArcades[0] = GetDummy();
			activeArcades[0].gameObject.SetActive(true);
		}
		if (twoWantsDummy) 
		{
			activeArcades[2] = GetDummy();
			activeArcades[2].gameObject.SetActive(true);
		}
		if (iCurrentPlayer == -1)	//get last player selected
			iCurrentPlayer = PlayerPrefs.GetInt("LAST_PLAYER", -1);
		if (iCurrentPlayer == -1)	//if still -1, go to 0
			iCurrentPlayer = 0;
		// Example: with no static choice and a saved LAST_PLAYER of 7 on a five-player team, the
		// clamp gives 4; if that slot is empty the choice falls back to 0.
		iCurrentPlayer = Mathf.Clamp(iCurrentPlayer, 0, God.usuari.userTeam.players.Length - 1);
		if (God.usuari.userTeam.players[iCurrentPlayer] == null)
			iCurrentPlayer = 0;
		
		player.Initialize();
		UIHome.Instance.uiGlory.UpdateDataWithCampaign(God.arcadeData[iCurrentCampaign], iCurrentCampaign);

		for (int i = 0; i < 3; i++)
		{
			activeArcades[i].transform.position = new Vector3(center.x, center.y, (i - 1) * width);
		}
		// After a completed mission the marker is set one mission back, clamped to 1..5: playerPos
		// 4 gives 3, while playerPos 1 stays 1. ArcadeDidBecomeVisible later calls AdvanceMisison.
		if (playerCurrentCampaign == iCurrentCampaign)
		{
			player.gameObject.SetActive(true);
			if (completedMission) 
			{
				activeArcades[1].SetPlayerAtMisison(Mathf.Clamp(playerPos - 1, 1, 5));
			}
			else 
			{
				activeArcades[1].SetPlayerAtMisison(playerPos);
			}
		}
		else 
		{
			player.gameObject.SetActive(false);
		}
		yield break;
	}

	/// <summary>
	/// Reloads one end slot after a shift: slot 2 gets the campaign after iCurrentCampaign and slot
	/// 0 the one before. At the ends of the list the slot keeps the recycled object as it is. Any
	/// other index only refreshes the marker and the campaign UI.
	/// </summary>
	public void Fill(int index = -1)
	{
		if(index == 2)
		{
			if(iCurrentCampaign != God.arcadeData.Count -1)
			{
				// Deactivating first returns the recycled object to the pool, so GetArcadePrefab
				// may hand back that same object when its scene matches.
				activeArcades[index].gameObject.SetActive(false);
				// iCurrentCampaign moved when the swipe started, so a left swipe from campaign 2
				// makes it 3 and this loads campaign 4.
				activeArcades[index] = GetArcadePrefab((LocationLoader.SCENE)God.arcadeData[iCurrentCampaign + 1].Background);
				activeArcades[index].gameObject.SetActive(true);
				activeArcades[index].Initialize(God.arcadeData[iCurrentCampaign + 1]);
			}
		}
		else if(index == 0)
		{
			if(iCurrentCampaign == 0)
				;
			else
			{
				activeArcades[index].gameObject.SetActive(false);
				activeArcades[index] = GetArcadePrefab((LocationLoader.SCENE)God.arcadeData[iCurrentCampaign - 1].Background);
				activeArcades[index].gameObject.SetActive(true);
				activeArcades[index].Initialize(God.arcadeData[iCurrentCampaign - 1]);

			}
		}

		if (playerCurrentCampaign == iCurrentCampaign)
		{
			player.gameObject.SetActive(true);
			if (completedMission) {
				activeArcades[1].SetPlayerAtMisison(Mathf.Clamp(playerPos - 1, 1, 5));
			} else {
				activeArcades[1].SetPlayerAtMisison(playerPos);
			}
		}
		else 
		{
			player.gameObject.SetActive(false);
		}
		UIHome.Instance.uiGlory.UpdateDataWithCampaign(God.arcadeData[iCurrentCampaign], iCurrentCampaign);
	}

	/// <summary>
	/// Moves every slot by the same step each frame, then snaps it exactly one width from where the
	/// swipe started, so overshoot never accumulates.
	/// </summary>
	void Reposition()
	{
		if(swipe != 0)
		{
			bool fin = false;
			for(int i = 0; i < 3; i++)
			{
				float step = swipe * swipeSpeed;
				activeArcades[i].transform.position += Vector3.forward * step;
				activeArcades[i].accum += Mathf.Abs(step);
				// The swipe methods reset every accum together, so all slots reach width in the
				// same frame; with speed 4 and width 36.8 that is the tenth frame, at 40.
				if(activeArcades[i].accum >= width)
				{
					activeArcades[i].transform.position = activeArcades[i].initialPos + Vector3.forward * width * swipe;
					fin = true;
				}
			}
			if(fin)
			{
				// swipe returns to 0 before CheckLimit reads the snapped positions.
				swipe = 0;
				CheckLimit();
			}
		}
	}

	/// <summary>
	/// After a left slide from -36.8, 0 and 36.8, the slots sit at -73.6, -36.8 and 0; -73.6 is
	/// below -41.8, so slot 0 is recycled. The 5-unit margin keeps slots that are exactly one width
	/// away from being taken. The loop stops after one shift because the array has been reordered.
	/// </summary>
	void CheckLimit()
	{
		for(int i = 0; i < 3; i++)
		{
			var pos = activeArcades[i].transform.position;
			if(pos.z < (-width - 5))
			{
				ShiftLeft(activeArcades[i]);
				break;
			}
			else if(activeArcades[i].transform.position.z > (width + 5))
			{
				ShiftRight(activeArcades[i]);
				break;
			}
		}
	}

	/// <summary>
	/// Rotates the slots down by one. The object that left goes to slot 2, Fill reloads it, and it
	/// is placed one width beyond the new middle slot.
	/// </summary>
	void ShiftLeft(ArcadeController behind)
	{
		activeArcades[0] = activeArcades[1];
		activeArcades[1] = activeArcades[2];
		activeArcades[2] = behind;
		Fill(2);
		activeArcades[2].transform.position = activeArcades[1].transform.position + Vector3.forward * width;
	}
	/// <summary>
	/// Mirror of ShiftLeft: the object goes to slot 0, one width before the middle slot.
	/// </summary>
	void ShiftRight(ArcadeController behind)
	{
		activeArcades[2] = activeArcades[1];
		activeArcades[1] = activeArcades[0];
		activeArcades[0] = behind;
		Fill(0);
		activeArcades[0].transform.position = activeArcades[1].transform.position - Vector3.forward * width;
	}
	public void SetRoad(bool visible)
	{
		// Returns quietly when called before Start has built the slots.
		if (activeArcades == null || activeArcades.Length == 0 || activeArcades[1] == null)
			return;
		activeArcades[1].SetRoad(visible);
		if (visible)
		{
			if (playerCurrentCampaign == iCurrentCampaign)
			{
				player.gameObject.SetActive(true);
				if (completedMission) {
					activeArcades[1].SetPlayerAtMisison(Mathf.Clamp(playerPos - 1, 1, 5));
				} else {
					activeArcades[1].SetPlayerAtMisison(playerPos);
				}
			}
			else 
			{
				player.gameObject.SetActive(false);
			}
		}
	}
	/// <summary>
	/// Turns swiping on and consumes completedMission once. AdvanceMisison gets true only when
	/// playerPos is 1, the case where the clamp left the marker at mission 1 rather than one
	/// mission back.
	/// </summary>
	public void ArcadeDidBecomeVisible()
	{
		canSwipe = true;
		var worldInt = 0;
		var misInt = 0;
		God.instance.GetPlayerCurrentWorldAndMission(ref worldInt, ref misInt);
		if (completedMission)
		{
			completedMission = false;
			if (playerPos == 1)
			{
				activeArcades[1].AdvanceMisison(true);
			}
			else 
			{
				activeArcades[1].AdvanceMisison(false);
			}
		}
    }
    private void hideTorneoPopup()
    {
        
        UIGenericPopup.Instance.hidePopoupTorneo();
    }

	void Update()
	{
		// Runs before the early return, so a slide in progress finishes even while swiping is
		// blocked by the flag, the player select screen or the tutorial.
		Reposition();
		if(!canSwipe || UIHome.Instance.uiPlayerSelect.gameObject.activeSelf || tutorialArcadeC.canSwipe == false)
			return;
		switch(input.DetectSwipe())
		{
		case InputManager.INPUT.SWIPE_LEFT:
			LeftSwipe();
			break;
		case InputManager.INPUT.SWIPE_RIGHT:
			RightSwipe();
			break;
		}
	}

	/// <summary>
	/// Shows the next campaign by moving the strip toward -z. It is ignored while a slide runs, on
	/// the last campaign, or while player select is open.
	/// </summary>
	public void LeftSwipe()
	{
		if (tutorialArcadeC.canSwipe == false)
			;
		else
		{
			if (swipe != 0 || iCurrentCampaign == God.arcadeData.Count-1 || UIHome.Instance.uiPlayerSelect.gameObject.activeSelf)
				return;
			for(int i = 0; i < 3; i++)
			{
				// Each slot records its start for the final snap in Reposition and restarts its
				// distance count.
				activeArcades[i].initialPos = activeArcades[i].transform.position;
				activeArcades[i].accum = 0;
			}
			iCurrentCampaign++;
			swipe = -1;
			
			// The marker is hidden during the slide; Fill shows it again on the player's campaign.
			player.gameObject.SetActive(false);
		}
	}


	/// <summary>
	/// Mirror of LeftSwipe: shows the previous campaign by moving the strip toward +z, and is
	/// blocked on campaign 0.
	/// </summary>
	public void RightSwipe()
	{
		if (tutorialArcadeC.canSwipe == false)
			;
		else
		{
			if (swipe != 0 || iCurrentCampaign == 0 || UIHome.Instance.uiPlayerSelect.gameObject.activeSelf)
				return;
			for(int i = 0; i < 3; i++)
			{
				activeArcades[i].initialPos = activeArcades[i].transform.position;
				activeArcades[i].accum = 0;
			}
			iCurrentCampaign--;
			swipe = 1;
			
			player.gameObject.SetActive(false);
		}
       
    }

	/// <summary>
	/// Returns the first inactive entry of any kind without initializing it, or null when all
	/// fifteen are active.
	/// </summary>
	ArcadeController GetDummy()
	{
		for (int i = 0; i < poolArcades.Length; i++)
		{
			if (!poolArcades[i].gameObject.activeSelf)
				return poolArcades[i];
		}
		return null;
	}

	/// <summary>
	/// Returns the first inactive copy whose name belongs to the scene. It returns null for any
	/// scene not listed or when no free copy has that name. With three copies per name and at most
	/// two other slots active during a lookup, a copy of a listed kind is free whenever a prefab
	/// field names it.
	/// </summary>
	ArcadeController GetArcadePrefab (LocationLoader.SCENE scene)
	{

		for (int i = 0; i < poolArcades.Length; i++)
		{
			if (!poolArcades[i].gameObject.activeSelf)
			{
				if (scene == LocationLoader.SCENE.PARK && poolArcades[i].name == "Street_legend_formenus")
					return poolArcades[i];
				else if (scene == LocationLoader.SCENE.GRAFITTI && poolArcades[i].name == "streetNew_formenus")
					return poolArcades[i];
				else if (scene == LocationLoader.SCENE.GYM && poolArcades[i].name == "gym_formenus")
					return poolArcades[i];
				else if (scene == LocationLoader.SCENE.STADIUM && poolArcades[i].name == "pavilion_formenus")
					return poolArcades[i];
				else if (scene == LocationLoader.SCENE.DEFAULT && poolArcades[i].name == "slums_formenus")
					return poolArcades[i];
			}
		}
		return null;
	}



}
