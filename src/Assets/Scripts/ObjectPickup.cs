/*
 * When pickUp is set, the object's parent, position and rotation are saved, and it glides over 1 s
 * to zoomDistance in front of the main camera. If canRotate is set, it spins about its y axis at
 * rotateSpeed degrees per second. PutBack stops the glide and restores what was saved.
 */
using UnityEngine;
using System.Collections;

public class ObjectPickup : MonoBehaviour {

	public Init.inventoryItemsType item;
	public string itemName;
	public bool canRotate;
	public float zoomDistance = 0.3f;
	public bool pickUp;
	public float rotateSpeed = 20f;

	private bool isHeld;
	private Vector3 startPosition;
	private Quaternion startRotation;
	private Transform startParent;

	void Update(){
		// brought before the camera when pickUp is set
		if(pickUp && !isHeld){
			isHeld = true;
			startPosition = transform.position;
			startRotation = transform.rotation;
			startParent = transform.parent;
			Transform cam = Camera.main.transform;
			// The tween is named so that PutBack can stop it. Its target is where the camera was
			// at pickup time; later camera moves do not change it.
			iTween.MoveTo(gameObject, iTween.Hash("name", "pickup", "position", cam.position + cam.forward * zoomDistance, "time", 1f, "easetype", iTween.EaseType.easeOutCubic));
		}
		if(isHeld && canRotate)
			transform.Rotate(new Vector3(0f, rotateSpeed * Time.deltaTime, 0f));
	}

	public void PutBack(){
		iTween.StopByName(gameObject, "pickup");
		transform.parent = startParent;
		transform.position = startPosition;
		transform.rotation = startRotation;
		pickUp = false;
		isHeld = false;
	}
}
