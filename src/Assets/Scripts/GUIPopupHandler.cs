/*
 * Holds the popup style and textures that GUIPopup reads from the main camera.
 */
using UnityEngine;

public class GUIPopupHandler : MonoBehaviour {
	
	public GUIStyle guiStylePopup;
	public Texture guiPopup;
	public Texture guiSelector;
}
