/*
 * A title-screen button that draws its label in a 200 × 40 rect, placed by its transform's x and y
 * read as viewport fractions. On a left-button release inside that rect, while clicks are allowed
 * and neither the popup nor options is open, it acts on a substring of its object's name: newgame
 * starts the intro, loadgame loads the saved game, quit quits.
 */
using UnityEngine;
using System.Collections;

public class GUITitleButton : MonoBehaviour {

	public string label;
	public GUIStyle style = new GUIStyle();

	// viewport position (like a GUITexture) to a screen rect, y down
	Rect ButtonRect(){
		// For example, position (0.4, 0.6) on a 1000 × 500 screen gives a rect at x 400, y 200.
		return new Rect(transform.position.x * Screen.width, (1f - transform.position.y) * Screen.height, 200, 40);
	}

	void Update(){
		if(!Input.GetMouseButtonUp(0) || !GUITitleScreen.canClick || GUITitleScreen.popupIsOpen || GUITitleScreen.optionsIsOpen) return;
		Vector3 mouse = Input.mousePosition;
		// Input.mousePosition counts y up from the bottom, so y is flipped to match the rect.
		if(!ButtonRect().Contains(new Vector2(mouse.x, Screen.height - mouse.y))) return;

		if(gameObject.name.IndexOf("newgame") >= 0){
			GUITitleScreen.canClick = false;
			foreach(GUITitleScreen title in FindObjectsOfType(typeof(GUITitleScreen)))
				title.FadeOut();
			// This deactivates every button, this one included, and disables every title screen,
			// after the title screens have been told to fade out.
			StopTitleScreen();
			GameObject.Find("Main Camera").GetComponent<Init>().StartIntro();
		}else if(gameObject.name.IndexOf("loadgame") >= 0){
			// Without a saved Scenario key the click does nothing, and clicks stay allowed.
			if(!PlayerPrefs.HasKey("Scenario")) return;
			GUITitleScreen.canClick = false;
			Init.hasLoadedGame = true;
			StopTitleScreen();
			GameObject.Find("Main Camera").audio.Stop(); // the title music ends (New Game fades it out)
			GameObject.Find("Main Camera").GetComponent<Init>().LoadGame();
		}else if(gameObject.name.IndexOf("quit") >= 0){
			Application.Quit();
		}
	}

	// the title screen and its buttons stop drawing
	void StopTitleScreen(){
		foreach(GUITitleScreen title in FindObjectsOfType(typeof(GUITitleScreen)))
			title.enabled = false;
		foreach(GUITitleButton button in FindObjectsOfType(typeof(GUITitleButton)))
			button.gameObject.SetActive(false);
	}

	void OnGUI(){
		GUI.Label(ButtonRect(), label, style);
	}
}
