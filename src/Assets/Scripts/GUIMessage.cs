/*
 * Shows a list of text lines at the bottom of the screen, one at a time, and moves to the next
 * line on each click released after its press. NewMessages replaces the lines and arms one event,
 * which fires once: when line eventIndex shows or, at the latest, when the lines run out. The
 * event can move Init.scenario on by one and run an action on obj: into the inventory, put back,
 * fade in, or the fire extinguisher. After the last line, the cut-scene flags and the player's
 * isLookingAt are cleared, unless a GUITerminal is on this object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GUIMessage : MonoBehaviour {

	public List<string> messageList = new List<string>();
	public int messageIndex;

	// the event of the current lines
	private bool evt;
	private int eventIndex;
	private bool eventFired;
	private GameObject obj;
	private string action;
	private bool pressed;

	public void NewMessages(string[] msgs, bool evt, int eventIndex, GameObject obj, string action){
		messageList = new List<string>(msgs);
		messageIndex = 0;
		this.evt = evt;
		this.eventIndex = eventIndex;
		this.obj = obj;
		this.action = action;
		eventFired = false;
		pressed = false;
		// NextMessage only ever raises the index above 0, so an event for the first line has to
		// fire here.
		if(eventIndex == 0) FireEvent();
	}

	public void NextMessage(){
		if(messageList.Count == 0) return;
		messageIndex++;
		if(messageIndex < messageList.Count){
			if(messageIndex == eventIndex) FireEvent();
			return;
		}
		// lines are through: control returns (an open terminal keeps its hold)
		messageList.Clear();
		if(GetComponent<GUITerminal>() == null){
			Init.cutScene = false;
			Init.animationSequence = false;
			// The parent of this object must carry a PlayerMove.
			transform.parent.GetComponent<PlayerMove>().isLookingAt = false;
		}
		// This also covers an eventIndex that was never shown, such as one past the last line;
		// eventFired keeps the event to once.
		FireEvent();
	}

	void Update(){
		// a click that began while a line shows moves on at its release
		if(messageList.Count == 0) return;
		if(Input.GetMouseButtonDown(0)) pressed = true;
		if(Input.GetMouseButtonUp(0) && pressed){
			pressed = false;
			NextMessage();
		}
	}

	void FireEvent(){
		if(eventFired) return;
		eventFired = true;
		if(evt) Init.scenario++;

		Init initObj = GetComponent<Init>();
		switch(action){
			case "destroy":
				PickUp(initObj);
				break;
			case "putBack":
				// obj must carry an ObjectPickup; putting it back also ends the pickup state and
				// the background blur.
				obj.GetComponent<ObjectPickup>().PutBack();
				GetComponent<ObjectInteract>().isPickingUp = false;
				initObj.BlurBackground(false, 0f, null);
				break;
			case "activateAndRefocus":
				obj.SetActive(true);
				obj.GetComponent<ObjectMaterial>().ObjectFade(0f, 0f, "fadeIn");
				break;
			case "activateFireExtinguisher":
				PickUp(initObj);
				GameObject hand = GetComponent<RotationMotor>().hand6;
				hand.SetActive(true);
				iTween.MoveTo(hand, iTween.Hash("position", new Vector3(hand.transform.localPosition.x, hand.transform.localPosition.y + 0.17f, hand.transform.localPosition.z), "speed", 0.35f, "easetype", iTween.EaseType.easeOutQuart, "islocal", true));
				gameObject.AddComponent<EnvironmentFireExtinguisher>();
				break;
		}
	}

	// the held item goes into the inventory
	void PickUp(Init initObj){
		ObjectPickup pickup = obj.GetComponent<ObjectPickup>();
		initObj.PickupItem(pickup.item, pickup.itemName);
		Destroy(obj);
		GetComponent<ObjectInteract>().isPickingUp = false;
		initObj.BlurBackground(false, 0f, null);
	}

	void OnGUI(){
		// An empty line draws nothing but still takes a click to pass.
		if(messageList.Count == 0 || messageList[messageIndex] == string.Empty) return;
		GUI.Label(new Rect(Screen.width / 2 - 300, Screen.height - 160, 600, 100), messageList[messageIndex], GetComponent<Init>().guiStyleDefault);
	}
}
