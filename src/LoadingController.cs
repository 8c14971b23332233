/*
 * Loads the next scene asynchronously: sceneToLoad if set, otherwise the character-creation scene
 * until a first player exists, else main_menu. Scene activation is held back until loading
 * progress reaches 0.6.
 */
using UnityEngine;
using System.Collections;

public class LoadingController : MonoBehaviour {
	
	public static string sceneToLoad = string.Empty;
	
	// Use this for initialization
	void Start () {
		StartCoroutine(cLoad());
	}
	
	IEnumerator cLoad(){
		AsyncOperation loading;

		if(sceneToLoad == string.Empty)
		{
			if(PlayerPrefs.GetInt("first_player_created" ,0 ) == 0)
				loading = Application.LoadLevelAsync("CreateCharScene");
			else
				loading = Application.LoadLevelAsync("main_menu");
		}
		else
			loading = Application.LoadLevelAsync(sceneToLoad);
		loading.allowSceneActivation = false;
		while(loading.progress < 0.6f)
			yield return null;
		
		loading.allowSceneActivation = true;
	}
}
