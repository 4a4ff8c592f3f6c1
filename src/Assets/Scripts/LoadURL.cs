/*
 * Fetches a remote version number at start and, if it is above the build version, opens a
 * one-button popup and flags the title screen as showing one. Dismiss removes the popup and clears
 * that flag a second later.
 */
using UnityEngine;
using System.Collections;

public class LoadURL : MonoBehaviour {
	public int versionReal;
	private string versionCheck = "http://www.game-updates.example/version.txt";
	public int versionNumber = Init.buildVersion;

	private void Start() {
		WWW www = new WWW(versionCheck);
		StartCoroutine(WaitForRequest(www));
	}

	private IEnumerator WaitForRequest(WWW www) {
		yield return www;

		// check for errors
		if (www.error == null) {
			Debug.Log("WWW Ok! - result: " + www.text);
			// If the text is not an integer, TryParse sets versionReal to 0, so no popup opens.
			int.TryParse(www.text, out versionReal);

			if(versionReal > versionNumber && GetComponent<GUIPopup>() == null) {
				GUITitleScreen.popupIsOpen = true;
				gameObject.AddComponent<GUIPopup>().FormatOptions("A newer game version is available at\nwww.game-updates.example", new string[] {"OK"}, new string[] {"Dismiss"}, new Vector2(200 , 270), gameObject);
			}
			
		} else {
			Debug.Log("WWW Error: " + www.error);
		} 
	}
	
	void Dismiss() {
		if(Camera.main.GetComponent<GUIPopup>() != null) {
			Destroy(Camera.main.GetComponent<GUIPopup>());
			StartCoroutine(PopupIsClosed());
		}
	}
	
	IEnumerator PopupIsClosed() {
		// The one-second wait keeps popupIsOpen true briefly after the popup is destroyed.
		yield return new WaitForSeconds(1f);
		GUITitleScreen.popupIsOpen = false;
	}
}
