// Replacement for the highlighting system (Highlighting, HighlightableObject, HighlightingEffect): the calls the game makes, written from its callers.
using UnityEngine;

// The system's start-up (plain: there is no outline renderer to prepare)
public static class Highlighting {
	public static bool initialized;
	public static void Init(){ initialized = true; }
}

// An object that can show a coloured outline
public class HighlightableObject : MonoBehaviour {
	public Color color;                 // the outline's colour now
	public bool flashing;               // FlashingOn: between flashColor1 and flashColor2 until Die
	public Color flashColor1, flashColor2;
	public float flashFrequency = 2f;   // flashes per second
	float onTime = -1f;

	// outlined in this frame: On was called this frame, or it is flashing
	public bool highlighted { get { return flashing || onTime == Time.time; } }

	// outlined for this frame (callers call it every frame they aim at the object)
	public void On(Color c){
		color = c;
		onTime = Time.time;
	}
	public void FlashingOn(Color c1, Color c2){
		flashColor1 = c1;
		flashColor2 = c2;
		flashing = true;
	}
	// removes the highlighting from the object
	public void Die(){ Destroy(this); }

	void Update(){
		if(!flashing) return;
		float k = 0.5f + 0.5f * (float)System.Math.Sin(Time.time * flashFrequency * 2.0 * System.Math.PI);
		color = new Color(flashColor1.r + (flashColor2.r - flashColor1.r) * k, flashColor1.g + (flashColor2.g - flashColor1.g) * k,
			flashColor1.b + (flashColor2.b - flashColor1.b) * k, flashColor1.a + (flashColor2.a - flashColor1.a) * k);
	}
}

// The camera's outline pass (plain: nothing is rendered)
public class HighlightingEffect : MonoBehaviour {
}
