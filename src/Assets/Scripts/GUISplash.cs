/*
 * Plays looping music and runs a timed coroutine that fades a centred splash image in and out,
 * shows two text labels, then fades the camera and the music out. Opacity is driven by
 * iTween.ValueTo, which pushes each value through GuiAlpha into alpha, and OnGUI applies it to
 * GUI.color every frame before drawing. Once fadeVolume is set, Update lowers the volume and loads
 * the titlescreen level when it reaches zero.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(AudioSource))]
public class GUISplash : MonoBehaviour {
	
	public Texture2D splash;
	public float alpha;
	public int fadingSequence;
	public GUILabelFade label;
	public GUILabelFade label2;
	/// <summary>
	/// These flags stop OnGUI from calling Render on a label before the coroutine has created it.
	/// </summary>
	public bool labelInitiated;
	public bool labelInitiated2;

	public GUIStyle style;
	public AudioClip music;
	
	private float audioVolume;
	private bool fadeVolume;
	
	void Start () {
		fadingSequence = 0;
		audioVolume = 1.0f;

		alpha = 0.0f;

		// start the music playing
		audio.loop = true;
		audio.clip = music;
		audio.Play();

		StartCoroutine(SequentiallyFadeIn());
	}
	
	void Update ()	{
		// Pressing F tweens the splash from its current opacity back to fully visible.
		if(Input.GetKeyUp(KeyCode.F))
			FadeSplash(alpha, 1);

		if(fadeVolume)
		{
			if(audioVolume > 0)
			{
				// The volume drops 0.1 per second, so from 1.0 it reaches zero after about 10
				// seconds.
				audioVolume -= .1f*Time.deltaTime;
				audio.volume = audioVolume;

			}
			else
			{
				audio.Stop();
				Application.LoadLevel("titlescreen");
			}	
		}
	}

	public void FadeOut () {
		
		iTween.CameraFadeAdd();
		Init.FindAndChangeCameraFadeObjectLayer();
		
		// Fades in over 3 s after a 4 s delay, then calls GameOutro on the object named "Main
		// Camera".
		iTween.CameraFadeTo(iTween.Hash( "amount",1f, "time",3f, "delay",4, "oncomplete","GameOutro", "oncompletetarget", GameObject.Find("Main Camera").gameObject));
       
	}

	private IEnumerator SequentiallyFadeIn () {
		string text = "";

		// wait for 1s before fading in image
		yield return new WaitForSeconds(1);

		// Timeline: image fades in at 1 s, the first label appears at 3 s, the image fades out at
		// 7 s, and the second label and the music fade start at 13 s.
		FadeSplash(alpha, 1);
		
		// wait for 2s before making a textlabel fade in
		yield return new WaitForSeconds(2f);

		text = "Presents";

		// Subtracting half the measured text width centres the label horizontally.
		Vector2 size = style.CalcSize(new GUIContent(text));
		label = new GUILabelFade(4f, text, new Rect(Screen.width/2 - size.x/2, 0.9f * Screen.height, 512, 200), true, false, style); // stay, fade-in
		labelInitiated = true;

		yield return new WaitForSeconds(4f);

		// Fading starts from the current alpha, which is 1 once the earlier 2 s tween has
		// finished.
		FadeSplash(alpha, 0.0f);

		yield return new WaitForSeconds(2f);

		label.canFadeOut = true;

		yield return new WaitForSeconds(4);

		text = "A Short Horror-Game Experience";

		size = style.CalcSize(new GUIContent(text));
		label2 = new GUILabelFade(4f, "A Short Horror-Game Experience", new Rect(Screen.width/2 - size.x/2, 0.45f * Screen.height, 650, 200), true, false, style); // stay, fade-in
		labelInitiated2 = true;
		fadeVolume = true;

		yield return new WaitForSeconds(4f);

		label2.canFadeOut = true;

		FadeOut();
	}

	private void FadeSplash(float fadeFrom, float fadeTo) {
		    iTween.ValueTo(gameObject, iTween.Hash(
			         "from", fadeFrom, 
			         "to", fadeTo, 
			         "time", 2, 
			         "onupdate", "GuiAlpha", 
			         "onupdatetarget", gameObject
			         ));
	}

	private void GuiAlpha(float newValue) {
		alpha = newValue;
	}

	private void OnGUI() {
		// Only the alpha changes, so the splash keeps its current tint.
		GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, alpha);

		GUI.DrawTexture(new Rect(Screen.width / 2 - 256, Screen.height / 2 - 256, 512, 512), splash);

		if(labelInitiated) {
			label.Render(style.normal.textColor);
		}

		if(labelInitiated2) {
			label2.Render(style.normal.textColor);
		}
	}

}
