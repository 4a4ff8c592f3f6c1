/*
 * Draws one texture in a screen rect, with an alpha that NewDraw sets up: after delay seconds it
 * runs linearly from 0 or 1 to 0 or 1 over duration. OnGUI skips it while draw is off, no texture
 * is set or alpha is 0 or less.
 */
using UnityEngine;
using System.Collections;

public class GUIEffects : MonoBehaviour {

	public Texture texture;
	public bool draw;
	public Rect drawRect;
	public float alpha;
	public int depth;

	private float alphaFrom;
	private float alphaTo;
	private float delay;
	private float duration;
	private float startTime;

	public void NewDraw(Texture tex, bool draw, Rect rect, bool fadeIn, float delay, float duration, bool fadeOut, int depth){
		texture = tex;
		this.draw = draw;
		drawRect = rect;
		this.depth = depth;
		this.delay = delay;
		this.duration = duration;
		alphaFrom = fadeIn ? 0f : 1f;
		alphaTo = fadeOut ? 0f : 1f;
		alpha = alphaFrom;
		startTime = Time.time;
	}

	void Update(){
		// after the delay, alpha goes from alphaFrom to alphaTo over duration
		float t = Time.time - startTime - delay;
		// Lerp clamps t / duration to 0..1, so alpha then holds at alphaTo. For example, fadeIn
		// without fadeOut and duration 2 gives 0.5 one second after the delay. A zero duration
		// jumps straight to alphaTo.
		if(t >= 0f)
			alpha = duration > 0f ? Mathf.Lerp(alphaFrom, alphaTo, t / duration) : alphaTo;
	}

	void OnGUI(){
		if(!draw || texture == null || alpha <= 0f) return;
		GUI.depth = depth;
		Color color = GUI.color;
		GUI.color = new Color(color.r, color.g, color.b, alpha);
		GUI.DrawTexture(drawRect, texture);
		// GUI.color is restored so that later draws in the same OnGUI are not tinted.
		GUI.color = color;
	}
}
