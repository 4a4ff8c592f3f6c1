/*
 * Turns the view with the mouse each frame: Mouse X yaws the parent player, and Mouse Y tilts this
 * camera within minimumY..maximumY. It needs PlayerMove on the parent and Init beside it, and does
 * nothing during cut-scenes, hiding or a terminal.
 */
using UnityEngine;
using System.Collections;

public class RotationMotor : MonoBehaviour {

	// arm models: cup, pen, flashlight, candle, zippo, fire extinguisher
	public GameObject hand;
	public GameObject hand2;
	public GameObject hand3;
	public GameObject hand4;
	public GameObject hand5;
	public GameObject hand6;

	public float sensitivity = 3f;
	public float minimumY = -80f;
	public float maximumY = 80f;

	private float rotationY;
	private PlayerMove player;
	private Init initObj;

	void Start(){
		player = transform.parent.GetComponent<PlayerMove>();
		initObj = GetComponent<Init>();
	}

	void Update(){
		if(player.isLookingAt || Init.cutScene || Init.animationSequence || initObj.hidingMode || GetComponent<GUITerminal>() != null)
			return;

		// Mouse X turns the player, Mouse Y tilts the camera
		transform.parent.Rotate(new Vector3(0f, Input.GetAxis("Mouse X") * sensitivity, 0f));
		float invert = Init.invertYAxis == 1 ? -1f : 1f;
		// rotationY is the running pitch; only the clamped change is applied, so at 78 an input
		// worth +5 moves it 2 to reach 80.
		float newY = Mathf.Clamp(rotationY + Input.GetAxis("Mouse Y") * sensitivity * invert, minimumY, maximumY);
		transform.Rotate(new Vector3(rotationY - newY, 0f, 0f));
		rotationY = newY;
	}
}
