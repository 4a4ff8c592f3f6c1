/*
 * Draws the title screen: the background texture keeps its own pixel size as GUI coordinates and
 * is stretched to fill the screen, with a build-version label on top. Start caches the LoadURL
 * component and sizes the draw area that OnGUI reads, loops the first title clip, spawns the
 * load-game button and sets canClick after 1.5 seconds.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class GUITitleScreen : MonoBehaviour {

	public Texture titleScreenBackground;
	public Texture guiBlackedOut;
	public GUIStyle style;
	private LoadURL urlVersion;

	private float horizontalRatio;
	private float verticalRatio;
	private Vector3 pos;
	private Vector3 scale;

	//stuff for automatic gui adjustments
	public float textureWidth;
	public float textureHeight;
	public Rect drawArea;
	public int drawDepth;
	public static bool optionsIsOpen = false;
	public static bool popupIsOpen;
	/// <summary>
	/// Static, so every instance shares it; CanClick sets it true and nothing in this class sets it
	/// back.
	/// </summary>
	public static bool canClick;

	public GameObject loadGameButton;
	public GameObject loadGameButtonInstance;
	
	public AudioClip[] titleSound = new AudioClip[3];

	public GameObject[] buttons = new GameObject[4];
	public GameObject[] logo = new GameObject[2];

	void Start () {
		urlVersion = gameObject.GetComponent<LoadURL>();
		Screen.showCursor = true;
		Screen.lockCursor = false;
		textureWidth = titleScreenBackground.width;
		textureHeight = titleScreenBackground.height;
		drawArea = new Rect(0.0f, 0.0f, textureWidth, textureHeight);

		//title sound
		audio.clip = titleSound[0];
		audio.loop = true;
		audio.Play();

		//load game button initialize
		loadGameButtonInstance = Instantiate(loadGameButton, new Vector3(0.37f, 0.71f, 0), Quaternion.identity) as GameObject;
		loadGameButtonInstance.gameObject.name = "button_loadgame";

		StartCoroutine(CanClick());
	}

	IEnumerator CanClick() {

		yield return new WaitForSeconds(1.5f);
		canClick = true;
	}

	public void FadeOut() {

		// Draws the blacked-out texture over the whole screen through the GUIEffects on the object
		// named blackOut.
		GameObject.Find("blackOut").GetComponent<GUIEffects>().NewDraw(guiBlackedOut, true, new Rect(0, 0, Screen.width, Screen.height), false, 0, 1.5f, true, 1);
	}

	void OnGUI () {
		// This is float division. A 1024-wide texture on a 2048-wide screen gives 2, so the label
		// rect at (15,15) lands at (30,30).
		horizontalRatio = (Screen.width/textureWidth);
		verticalRatio = (Screen.height/textureHeight);

		pos = new Vector3(0, 0, 0);
		scale = new Vector3(horizontalRatio * 1f, verticalRatio * 1f, 1);
		GUI.matrix = Matrix4x4.TRS(pos, Quaternion.identity, scale);
		GUI.depth = drawDepth;

		GUI.DrawTexture(drawArea, titleScreenBackground);
		GUI.Label(new Rect(15, 15, 200, 50), "Build Version: "+Init.buildVersion.ToString()+" of "+urlVersion.versionReal.ToString(), style);	
		
	}

}
