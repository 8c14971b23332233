/*
 * Draws, on every GUI event, a short text panel with a button that opens a documentation web page
 * when clicked.
 */
using UnityEngine;

/// <summary>
/// Sample info.
/// </summary>
public class SampleInfo : MonoBehaviour
{
	/// <summary>
	/// Raises the GU event.
	/// </summary>
	private void OnGUI()
	{
		GUILayout.Label("iTween can spin, shake, punch, move, handle audio, fade color and transparency \nand much more with each task needing only one line of code.");
		GUILayout.BeginHorizontal();
		GUILayout.Label("iTween works with C#, JavaScript and Boo. For full documentation and examples visit:");
		if(GUILayout.Button("http://itween.pixelplacement.com")){
			Application.OpenURL("http://itween.pixelplacement.com");
		}
		// Closes the horizontal group opened above; the Begin and End calls must pair on every GUI
		// pass.
		GUILayout.EndHorizontal();
	}
}
