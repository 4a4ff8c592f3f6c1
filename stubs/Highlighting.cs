// Replacement for the highlighting system (Highlighting, HighlightableObject, HighlightingEffect): the calls the game makes, written from its callers.
using UnityEngine;

// The system's start-up (plain: there is no outline renderer to prepare)
public static class Highlighting {
	public static void Init(){}
}

// An object that can show a coloured outline
public class HighlightableObject : MonoBehaviour {
	public Color color;                 // the outline's colour (FlashingOn: its first colour)
	public bool flashing;               // FlashingOn: until Die
	float onTime = -1f;

	// outlined in this frame: On was called this frame, or it is flashing
	public bool highlighted { get { return flashing || onTime == Time.time; } }

	// outlined for this frame (callers call it every frame they aim at the object)
	public void On(Color c){
		color = c;
		onTime = Time.time;
	}
	public void FlashingOn(Color c1, Color c2){
		color = c1;
		flashing = true;
	}
	// removes the highlighting from the object
	public void Die(){ Destroy(this); }
}

// The camera's outline pass (plain: nothing is rendered)
public class HighlightingEffect : MonoBehaviour {
}
