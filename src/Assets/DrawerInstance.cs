/*
 * Slides a drawer a fixed 0.4 units along one world axis when another script sets open or close,
 * easing it toward the target in Update. Start records the resting position as minMovement and the
 * open position as maxMovement for the chosen direction, and the flags flip to the finished state
 * once the drawer is within 0.005 of its target. IsInteracting plays a sound and marks the drawer
 * busy for three seconds.
 */
using UnityEngine;
using System.Collections;

public class DrawerInstance : MonoBehaviour {

    // object properties
    public Vector3 startingPosition;
    public float maxMovement;
    public float minMovement;
    private float moveDistance;
    public bool isInteracting;
    public bool open;
    public bool close;
    public bool isOpen;
    public bool attemptOpen;
    public bool canAttemptOpen;
    public float drawerSpeed;

    public Vector3 direction = Vector3.up;

    // audio
    public AudioClip sound;
	
	// invoke methods
	void Start () {
		sound = Camera.main.GetComponent<Init>().sound[23];
		startingPosition = gameObject.transform.position;
		isOpen = open = false;
		canAttemptOpen = true;
		drawerSpeed = 1.55f;
		moveDistance = 0.4f;
		// Up means sliding toward negative z; a drawer at z = 2 opens to 1.6. A direction other
		// than up, right or left leaves both limits at zero, and Update never moves it.
		if(direction == Vector3.up){
			minMovement = startingPosition.z;
			maxMovement = startingPosition.z - moveDistance;
		}else if(direction == Vector3.right){
			minMovement = startingPosition.x;
			maxMovement = startingPosition.x + moveDistance;
		}else if(direction == Vector3.left){
			minMovement = startingPosition.x;
			maxMovement = startingPosition.x - moveDistance;
		}
	}

	public void IsInteracting(){
		isInteracting = true;
		audio.PlayOneShot(sound);
		StartCoroutine(IsInteractingCo());
	}

	IEnumerator IsInteractingCo(){
		yield return new WaitForSeconds(3f);
		isInteracting = false;
	}
	
	// update is called once per frame
	void Update () {
		if(open && !isOpen){
			if(direction == Vector3.up){
				// Lerping by deltaTime × 1.55 each frame covers a fixed fraction of the remaining
				// gap, about 2.6% per frame at 60 fps, so motion slows near the end; the 0.005
				// margin lets the drawer finish instead of creeping forever.
				if(transform.position.z > maxMovement + 0.005f){ transform.position = Vector3.Lerp(transform.position, new Vector3(transform.position.x, transform.position.y, maxMovement), Time.deltaTime * drawerSpeed); }else{ open = false; isOpen = true; }
			}
			if(direction == Vector3.right){
				if(transform.position.x < maxMovement - 0.005f){ transform.position = Vector3.Lerp(transform.position, new Vector3(maxMovement, transform.position.y, transform.position.z), Time.deltaTime * drawerSpeed); }else{ open = false; isOpen = true; }
			}
			if(direction == Vector3.left){
				if(transform.position.x > maxMovement + 0.005f){ transform.position = Vector3.Lerp(transform.position, new Vector3(maxMovement, transform.position.y, transform.position.z), Time.deltaTime * drawerSpeed); }else{ open = false; isOpen = true; }
			}
		}
		// Closing mirrors opening, heading back to the recorded starting coordinate.
		if(close && isOpen){
			if(direction == Vector3.up){
				if(transform.position.z < minMovement - 0.005f){ transform.position = Vector3.Lerp(transform.position, new Vector3(transform.position.x, transform.position.y, minMovement), Time.deltaTime * drawerSpeed); }else{ close = false; isOpen = false; }
			}
			if(direction == Vector3.right){
				if(transform.position.x > minMovement + 0.005f){ transform.position = Vector3.Lerp(transform.position, new Vector3(minMovement, transform.position.y, transform.position.z), Time.deltaTime * drawerSpeed); }else{ close = false; isOpen = false; }
			}
			if(direction == Vector3.left){
				if(transform.position.x < minMovement - 0.005f){ transform.position = Vector3.Lerp(transform.position, new Vector3(minMovement, transform.position.y, transform.position.z), Time.deltaTime * drawerSpeed); }else{ close = false; isOpen = false; }
			}
		}
	}
}
