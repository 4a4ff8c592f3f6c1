/*
 * Rotates a door about its Y axis between its starting angle and a point 70 degrees away using
 * iTween, and handles locked doors, key unlocking and timed self-opening. OpenDoor and CloseDoor
 * start the tweens, and the iTween callbacks OnBeginOpen, OnCompleteOpen and OnCompleteClose keep
 * the open, isOpening and isOpen flags in step with the motion. A locked door (tag "door_locked")
 * reacts in Update when another script sets attemptOpen: it plays a rattle and, for the two named
 * doors, unlocks if the player holds the matching key. In scenario 4 the bathroom door opens
 * itself after 60 seconds unless OpenDoor runs first.
 */
using UnityEngine;
using System.Collections;
[RequireComponent (typeof (AudioSource))]
public class DoorInstance : MonoBehaviour {

    // local variables
    public Vector3 startingRotation;
    public float maxRotation;
    public float minRotation;
    public bool open;
    public bool close;
    public bool isOpen;
    public bool isOpening;
    public bool attemptOpen;
    public bool canAttemptOpen;
    public float doorSpeed;

    private bool newEvent;

    // direction to rotate
    public Vector3 direction = Vector3.down;

    // easing
    public iTween.EaseType easeType = iTween.EaseType.easeOutCubic;

    // audio
    public bool audioPlay;
    public AudioClip sound_1;
    public AudioClip sound_2;
    public AudioClip sound_3;
    public AudioClip sound_4;
    public AudioClip sound_5;
    public AudioClip sound_6;
    
    void Start () {
		transform.Rotate (direction * Time.deltaTime);
		// The resting angle becomes minRotation, the target for closing.
		startingRotation = this.gameObject.transform.eulerAngles;
		minRotation = startingRotation.y;
		open = isOpen = false;
		canAttemptOpen = true;
		doorSpeed = 18f;
		// Clips are taken by fixed index from the sound array on the main camera's Init.
		sound_1 = Camera.main.GetComponent<Init>().sound[0];
		sound_2 = Camera.main.GetComponent<Init>().sound[1];
		sound_3 = Camera.main.GetComponent<Init>().sound[2];
		sound_4 = Camera.main.GetComponent<Init>().sound[7];
		sound_5 = Camera.main.GetComponent<Init>().sound[10];
		sound_6 = Camera.main.GetComponent<Init>().sound[22];
		// For example, with a starting Y of 90 a downward door opens to 20, and any other
		// direction opens to 160.
		if(direction == Vector3.down)
			maxRotation = startingRotation.y - 70;
		else
			maxRotation = startingRotation.y + 70;
	}

	IEnumerator PullLockedDoor(){
		yield return new WaitForSeconds(2);
		canAttemptOpen = true;
	}

	/// <summary>
	/// Retagging stops the locked branch in Update. The door then opens one second later, two
	/// seconds after the unlock began.
	/// </summary>
	IEnumerator UnlockDoor(){
		yield return new WaitForSeconds(1f);
		this.gameObject.tag = "door_unlocked";
		audio.PlayOneShot(sound_5);
		StartCoroutine(OpenUnlockedDoorCo(1f));
	}

	public void OpenUnlockedDoor(float wait){
		StartCoroutine(OpenUnlockedDoorCo(wait));
	}

	IEnumerator OpenUnlockedDoorCo(float wait){
		yield return new WaitForSeconds(wait);
		OpenDoor ();
	}

	void Update () {
		if(this.gameObject.tag == "door_locked"){
			// attemptOpen is consumed here and canAttemptOpen stays false for two seconds, so
			// holding the input rattles the door at most once per two seconds.
			if(attemptOpen && canAttemptOpen){
				if(this.gameObject.name.IndexOf("bathroom_stalls") >= 0){
					audio.PlayOneShot(sound_3);
				}else{
					audio.PlayOneShot(sound_4);
				}
				if(this.gameObject.name == "door_emergency"){
					if(Camera.main.GetComponent<Init>().inventoryItems.Contains(Init.inventoryItemsType.EMERGENCY_KEY)){
						StartCoroutine(UnlockDoor());
						Camera.main.GetComponent<GUINotification>().NewNotification(new string[] {Init.messagesNotifications[2]+"Emergency key"});
					}
				}
				if(this.gameObject.name == "roberts_door"){
					if(Camera.main.GetComponent<Init>().inventoryItems.Contains(Init.inventoryItemsType.ROBERTS_KEY)){
						StartCoroutine(UnlockDoor());
						Camera.main.GetComponent<GUINotification>().NewNotification(new string[] {Init.messagesNotifications[2]+"Robert's key"});
						Camera.main.GetComponent<Init>().robertsDoorOpen = true;
					}
				}
				canAttemptOpen = false;
				attemptOpen = false;
				StartCoroutine(PullLockedDoor());
			}
		}
		if(Init.scenario == 4){
			if(this.gameObject.name == "door_bathroom"){
				if(!isOpen && !newEvent){
					// The coroutine is started by name so that StopCoroutine("SelfOpenDoor") in
					// OpenDoor can cancel it; newEvent makes sure it is scheduled only once.
					StartCoroutine("SelfOpenDoor", true);
					newEvent = true;
				}
			}
		}
	}

	public void OpenDoor()
	{
		// Until Init.canOpenExit is set, trying the exit door starts the outro and leaves the door
		// shut.
		if(this.gameObject.name == "door_exit"){
			if(!Init.canOpenExit){
				GameObject.Find("Main Camera").GetComponent<Init>().StartOutro();
				return;
			}
		}
		open = true;
		// Nothing happens when the door is already open, so a repeated call does not restart the
		// tween.
		if(open && !isOpen){
			iTween.RotateTo(this.gameObject, iTween.Hash("rotation", new Vector3(transform.rotation.eulerAngles.x,maxRotation,transform.rotation.eulerAngles.z), "speed", doorSpeed, "onstart", "OnBeginOpen", "oncomplete", "OnCompleteOpen", "oncompletetarget", this.gameObject, "easetype", easeType));
			if(this.gameObject.name == "door_fridge_big"){ GameObject.Find("fridge_light").GetComponent<Light>().enabled = true; }
			if(this.gameObject.name == "door_bathroom"){ StopCoroutine("SelfOpenDoor"); }
			if(this.gameObject.name == "door_emergency2"){
				if(Application.isEditor)
				{
					print("warp!");
				}
				Init.animationSequence = true;
				Camera.main.GetComponent<Init>().WarpPortal(5f);
				// This door warps the player, closes itself 60 seconds later and is retagged as
				// locked so it cannot be reopened.
				StartCoroutine(SelfOpenDoor(false));
				this.gameObject.tag = "door_locked";
			}
        }
	}

	public void CloseDoor()
	{
		close = true;
		if(close && isOpen){
			// Closing runs faster than opening, at speed 26 against 18.
			iTween.RotateTo(this.gameObject, iTween.Hash("rotation", new Vector3(transform.rotation.eulerAngles.x,minRotation,transform.rotation.eulerAngles.z), "speed", doorSpeed + 8, "oncomplete", "OnCompleteClose", "oncompletetarget", this.gameObject, "easetype", easeType));
			if(this.gameObject.name == "door_fridge_big"){ GameObject.Find("fridge_light").GetComponent<Light>().enabled = false; }
		}
	}

	void OnBeginOpen(){
		// The creak plays only on the first onstart of an opening, and not during the intro or
		// after continuing a saved game.
		if(!isOpening && !Init.intro && !Init.hasContinued){
			audio.PlayOneShot(sound_1);
		}
		isOpening = true;
	}

	void OnCompleteOpen(){
		open = false;
		isOpen = true;
		isOpening = false;
	}

	void OnCompleteClose()
	{
		// Cupboards, cabinets and shelves use a different closing clip from other doors; the clip
		// is assigned to the source and played rather than played once.
		if(this.gameObject.name.IndexOf("cupboard") >= 0){
			audio.clip = sound_6;
		}else if(this.gameObject.name.IndexOf("cabinet1") >= 0){
			audio.clip = sound_6;
		}else if(this.gameObject.name.IndexOf("shelf1") >= 0){
			audio.clip = sound_6;
		}else{
			audio.clip = sound_2;
		}
		audio.Play();
		open = false;
		isOpen = false;
	}

	IEnumerator SelfOpenDoor(bool openDoor){
		yield return new WaitForSeconds(60f);
		if(openDoor)
			OpenDoor ();
		else
			CloseDoor ();
	}
}
