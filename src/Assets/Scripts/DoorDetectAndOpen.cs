/*
 * Each frame casts a ray forward from this object, up to rayCastHitDoor metres. When it hits an
 * object tagged as a door or a drawer, it outlines that object in yellow. On a left click while no
 * message line shows, it then toggles a drawer, opens or closes a door, or flags an attempt on a
 * locked door. OpenAll opens, by name, every door of an area.
 */
using UnityEngine;
using System.Collections;

public class DoorDetectAndOpen : MonoBehaviour {

	public bool targetHit;
	public float rayCastHitDoor = 1.5f;

	void Update(){
		// Cleared first, so it stays false on every frame that returns early, including cut-scenes
		// and frames that aim at nothing.
		targetHit = false;
		if(Init.animationSequence || Init.cutScene || Init.intro) return;

		RaycastHit hit;
		if(!Physics.Raycast(transform.position, transform.forward, out hit, rayCastHitDoor)) return;
		GameObject target = hit.collider.gameObject;
		if(target.tag != "door_unlocked" && target.tag != "door_unlocked_open" && target.tag != "door_locked" && target.tag != "drawer") return;

		targetHit = true;
		HighlightableObject highLightObj = target.GetComponent<HighlightableObject>();
		if(highLightObj != null) highLightObj.On(Color.yellow);

		// GetMouseButtonDown is true only in the frame of the press, and while GUIMessage has
		// lines the click belongs to them, so it does not also work the door.
		if(!Input.GetMouseButtonDown(0) || GetComponent<GUIMessage>().messageList.Count > 0) return;

		if(target.tag == "drawer"){
			DrawerInstance drawer = target.GetComponent<DrawerInstance>();
			// A drawer that is still moving ignores the click; IsInteracting is called after open
			// or close is set.
			if(drawer != null && !drawer.isInteracting){
				if(drawer.isOpen) drawer.close = true;
				else drawer.open = true;
				drawer.IsInteracting();
			}
		}else{
			DoorInstance door = target.GetComponent<DoorInstance>();
			if(door == null) return;
			// A locked door is only flagged; what the attempt does is up to DoorInstance.
			if(target.tag == "door_locked") door.attemptOpen = true;
			else if(door.isOpen) door.CloseDoor();
			else door.OpenDoor();
		}
	}

	// opens the doors of an area (the door's or its parent's name holds it)
	public void OpenAll(string area){
		foreach(DoorInstance door in FindObjectsOfType(typeof(DoorInstance))){
			// IndexOf is case-sensitive and matches anywhere in the name, so a short area name can
			// also match doors of other areas that contain it.
			if(door.gameObject.name.IndexOf(area) >= 0 || (door.transform.parent != null && door.transform.parent.name.IndexOf(area) >= 0))
				door.OpenDoor();
		}
	}
}
