/*
 * Runs the game's closing sequence: it opens the exit door, spawns and animates the widow, fades
 * the camera and then shows the ending text line by line over the narrator's voice before loading
 * the title screen. TheEnd fades the camera to black and its iTween completion calls ShowEndText,
 * which fills labelText, labels and labelInitiated and starts two coroutines side by side.
 * SequentiallyFadeInText creates the labels that OnGUI draws, and EndGame later lets them fade
 * out, fades this object's audio and changes scene.
 */
using UnityEngine;
using System.Collections;
public class DoorExit : MonoBehaviour
{
	public bool showEnding;
	public GameObject widowInstance;
	public GUIStyle style;
	public string endingText;
	public string[] labelText;
	public GUILabelFade[] labels;
	public bool[] labelInitiated;
	public AudioClip screamSound;
	private float audioVolume;
	private bool fadeVolume;

	void Start()
	{
		style = Camera.main.GetComponent<Init>().guiStyleEnding;
		this.audioVolume = 1f;
	}
	
	void Update ()
	{
		// Space toggles the cursor lock, but only when running inside the editor.
		if(Input.GetKeyUp(KeyCode.Space)){
			if(Application.isEditor)
				Screen.lockCursor = !Screen.lockCursor;
		}
		// The volume drops by 0.1 per second, so from 1 it would take about 10 seconds to reach
		// zero; EndGame loads the title screen 5 seconds after starting the fade, when the volume
		// is near 0.5.
		if(this.fadeVolume){
			if(this.audioVolume > 0f){
				this.audioVolume -= 0.1f * Time.deltaTime;
				audio.volume = this.audioVolume;
			}else{
				audio.Stop();
			}
		}
	}

	private void FadeOut(){
		iTween.CameraFadeAdd();
		Init.FindAndChangeCameraFadeObjectLayer();
		iTween.CameraFadeTo(iTween.Hash("amount",1f, "time", 2f));
	}
	
	private void FadeIn(){
		iTween.CameraFadeAdd();
		Init.FindAndChangeCameraFadeObjectLayer();
		iTween.CameraFadeTo(iTween.Hash("amount",0f, "time", 2f));
	}
	private void OpenExit(){
		// OpenDoor on the exit door reads this flag; while it is false that call starts the outro
		// instead of opening the door.
		Init.canOpenExit = true;
		GameObject root = GameObject.Find("door_exit_cont");
		Destroy(root.transform.FindChild("door_exit").GetComponent<HighlightableObject>());
		// Reparenting the window under the door makes it swing with the door as the door rotates.
		root.transform.FindChild("window").transform.parent = root.transform.FindChild("door_exit");
		GameObject.Find("door_exit").GetComponent<DoorInstance>().OpenDoor();
	}

	private void TheEnd(){
		iTween.CameraFadeAdd();
		Init.FindAndChangeCameraFadeObjectLayer();
		// When the 2-second fade to black finishes, iTween calls ShowEndText on this object.
		iTween.CameraFadeTo(iTween.Hash("amount",1f, "time", 2f, "oncomplete", "ShowEndText", "oncompletetarget", this.gameObject, "easetype", iTween.EaseType.easeInOutSine));
	}
	private void InstantStare(){
		if(widowInstance != null){
			widowInstance.GetComponent<WidowBehavior>().instantStare = true;
			widowInstance.audio.PlayOneShot(screamSound);
			ParticleSystem fireSm = widowInstance.transform.FindChild("FireSmSide").particleSystem;
			fireSm.startSize = 0;
			fireSm.enableEmission = true;
			// Tweens a value from 0 to 4 over one second, and FireGrow writes each step into the
			// side fire's particle size, so the flames grow from nothing.
			iTween.ValueTo(this.gameObject, iTween.Hash( "from", 0, "to", 4, "time", 1, "onupdate", "FireGrow", "onupdatetarget", this.gameObject, "easetype", iTween.EaseType.easeInOutBounce));
		}
	}
	private void FireGrow(float newValue){
		widowInstance.transform.FindChild("FireSmSide").particleSystem.startSize = newValue;
	}
	private void EndSpawnWidow(){
		widowInstance = Instantiate(GameObject.Find("Main Camera").GetComponent<Init>().widowObject, new Vector3(4.4f, 0.5f, -5.7f), Quaternion.identity) as GameObject;
		// The spawned widow is pointed at this object's transform.
		widowInstance.GetComponent<WidowBehavior>().targetTransform = this.transform;
	}

	private void ShowEndText(){
		Init.theEnd = true;
		// The ending text is split on newline characters, and the label arrays are sized to match
		// the number of lines.
		this.labelText = Init.GameEnding().Split("\n"[0]);
		this.labels = new GUILabelFade[this.labelText.Length];
		this.labelInitiated = new bool[this.labels.Length];
		// Both coroutines run at the same time: the text fades in while EndGame waits out the
		// narrator clip.
		StartCoroutine(this.SequentiallyFadeInText());
		Camera.main.audio.PlayOneShot(Init.endingNarratorSound);
		StartCoroutine(this.EndGame());
	}
	IEnumerator SequentiallyFadeInText()
	{
		yield return new WaitForSeconds(1f);
		showEnding = true;
		// Labels appear after 1, 4, 6 and 9 seconds, one row per step of 15% of the screen height;
		// on a 1000-pixel screen their tops sit at 150, 300, 450 and 600.
		labels[0] = new GUILabelFade(4f, labelText[0], new Rect(0.3f * Screen.width, 0.15f * Screen.height, 500, 200), true, false, style);
		labelInitiated[0] = true;
		
		yield return new WaitForSeconds(3f);
		labels[1] = new GUILabelFade(4f, labelText[1], new Rect(0.3f * Screen.width, 0.15f * Screen.height * 2, 500, 200), true, false, style);
		labelInitiated[1] = true;
		
		yield return new WaitForSeconds(2f);
		labels[2] = new GUILabelFade(4f, labelText[2], new Rect(0.3f * Screen.width, 0.15f * Screen.height * 3, 500, 200), true, false, style);
		labelInitiated[2] = true;
		
		yield return new WaitForSeconds(3f);
		labels[3] = new GUILabelFade(4f, labelText[3], new Rect(0.3f * Screen.width, 0.15f * Screen.height * 4, 500, 200), true, false, style);
		labelInitiated[3] = true;
	}
	void OnGUI ()
	{
		if(showEnding){
			GUI.color = Color.white;
			// Only one to four lines are drawn; any other line count matches no case and nothing
			// is rendered. A label is drawn only after it has been created and until it reports
			// hasCompleted.
			switch(labels.Length){
				case 1:
					if(labelInitiated[0])
						if(!labels[0].hasCompleted)
							labels[0].Render(style.normal.textColor);
					break;
				case 2:
					for(int i = 0; i<labels.Length; i++){
						if(labelInitiated[i])
							if(!labels[i].hasCompleted)
								labels[i].Render(style.normal.textColor);
					}
					break;
				case 3:
					for(int i = 0; i<labels.Length; i++){
						if(labelInitiated[i])
							if(!labels[i].hasCompleted)
								labels[i].Render(style.normal.textColor);
					}
					break;
				case 4:
					for(int i = 0; i<labels.Length; i++){
						if(labelInitiated[i])
							if(!labels[i].hasCompleted)
								labels[i].Render(style.normal.textColor);
					}
					break;
			}
		}
	}
	IEnumerator EndGame(){
		yield return new WaitForSeconds(Init.endingNarratorSound.length);
		// After the narration ends, each label is allowed to fade out, one per second, in order.
		for(int i = 0; i<labelText.Length; i++){
			yield return new WaitForSeconds(1f);
			labels[i].canFadeOut = true;
		}
		this.fadeVolume = true;
		yield return new WaitForSeconds(5f);
		GoToTitleScreen();
	}

	void GoToTitleScreen(){
		Application.LoadLevel("titlescreen");
	}
}
