/*
 * Holds one label's fade state. Its owner calls Render in each OnGUI, which recomputes alpha from
 * Time.time and draws the text in the given colour until the fade-out has ended.
 */
using UnityEngine;

// a label fading in, staying until canFadeOut, fading out (drawn by its owner's OnGUI)
public class GUILabelFade {

	public bool canFadeOut;
	public bool hasCompleted;
	public float alpha;

	private float fadeTime;
	private string text;
	private Rect rect;
	private GUIStyle style;
	private float startTime;
	private float fadeOutTime = -1f;

	public GUILabelFade(float fadeTime, string text, Rect rect, bool stay, bool instant, GUIStyle style){
		this.fadeTime = fadeTime;
		this.text = text;
		this.rect = rect;
		this.style = style;
		canFadeOut = !stay;
		// instant moves the start back by fadeTime, so the first Render already gives alpha 1.
		startTime = instant ? Time.time - fadeTime : Time.time;
	}

	void UpdateAlpha(){
		if(fadeOutTime < 0f){
			alpha = fadeTime > 0f ? Mathf.Clamp01((Time.time - startTime) / fadeTime) : 1f;
			// The fade-out starts only once the label is fully in and canFadeOut is set, so with
			// stay it waits for the owner. With fadeTime 2, the label is full at 2 s and gone 2 s
			// after its fade-out starts.
			if(alpha >= 1f && canFadeOut) fadeOutTime = Time.time;
		}else{
			alpha = fadeTime > 0f ? 1f - Mathf.Clamp01((Time.time - fadeOutTime) / fadeTime) : 0f;
			if(alpha <= 0f) hasCompleted = true;
		}
	}

	public void Render(Color color){
		UpdateAlpha();
		if(hasCompleted) return;
		Color guiColor = GUI.color;
		GUI.color = new Color(color.r, color.g, color.b, alpha);
		GUI.Label(rect, text, style);
		GUI.color = guiColor;
	}
}
