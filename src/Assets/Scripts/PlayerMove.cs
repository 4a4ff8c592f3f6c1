/*
 * Walks the player with the Horizontal and Vertical axes through its CharacterController, unless
 * it is seated, looking at something, in a cut-scene or hiding. SitDown slides it to the object
 * tagged my_chair. StandUp, on a Space release, slides it back to myLastPosition. Both keep the
 * current height.
 */
using UnityEngine;
using System.Collections;

public class PlayerMove : MonoBehaviour {

	public bool isSeatedInChair;
	public bool isLookingAt;
	public Vector3 myLastPosition;
	public float sitSpeed = 1.5f;
	public float speed = 2f;

	private CharacterController controller;
	private Init initObj;

	void Start(){
		controller = GetComponent<CharacterController>();
		// An object named Main Camera carrying Init must exist when Start runs, because Update
		// reads initObj every frame.
		initObj = GameObject.Find("Main Camera").GetComponent<Init>();
	}

	void Update(){
		// seated: Space stands up again, unless a line shows, the terminal is open (it takes typed spaces) or a cut-scene runs
		if(isSeatedInChair){
			if(Input.GetKeyUp(KeyCode.Space) && initObj.GetComponent<GUIMessage>().messageList.Count == 0 && initObj.GetComponent<GUITerminal>() == null && !Init.cutScene && !Init.animationSequence)
				StandUp();
			return;
		}
		if(isLookingAt || Init.cutScene || Init.animationSequence || initObj.hidingMode)
			return;

		// walk along the player's own axes
		Vector3 move = transform.right * Input.GetAxis("Horizontal") + transform.forward * Input.GetAxis("Vertical");
		controller.Move(move * speed * Time.deltaTime);
	}

	/// <summary>
	/// The speed parameter hides the walking speed field; only this value sets the tween's rate.
	/// </summary>
	public void SitDown(float speed){
		Vector3 chair = GameObject.FindGameObjectWithTag("my_chair").transform.position;
		iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(chair.x, transform.position.y, chair.z), "speed", speed, "easetype", iTween.EaseType.easeInOutCubic));
		isSeatedInChair = true;
	}

	void StandUp(){
		iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(myLastPosition.x, transform.position.y, myLastPosition.z), "speed", sitSpeed, "easetype", iTween.EaseType.easeInOutCubic));
		isSeatedInChair = false;
		isLookingAt = false;
	}
}
