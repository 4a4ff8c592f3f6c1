/*
 * Lets the player hide inside furniture. Each frame a ray of length 1 from this object's
 * transform, tested only against layer 14, finds a hiding spot; hint 5 is shown once and re-armed
 * 3 seconds after the ray stops hitting. A left-click on a found object starts a two-stage iTween
 * move: first vertically to the object's height, then MoveIntoHiding sets Init.hidingMode and
 * moves onto the object. Space reverses this: MoveOutOfHiding returns to the start point, and
 * ExitHiding clears the flags and turns the CharacterController back on.
 */
using UnityEngine;
using System.Collections;

public class EnvironmentHiding : MonoBehaviour {
	
	private Init initObj;
	private PlayerMove player;
	private ObjectInteract objectInt;
	private DoorDetectAndOpen doorInt;
	private GameObject playerObj;
	
	private Vector3 hidingPositionStart;
	private Vector3 hidingPositionEnd;
	
	public bool isHiding;
	public bool isUnhiding;
	
	private bool canShowHint;
	private bool resetHint;
	
	/// <summary>
	/// Bit 14 only, so the ray ignores everything but furniture.
	/// </summary>
	private int layerMask = 1 << 14; // ONLY RAYCAST TO LAYER 14 = 'Furniture'
	
	// Use this for initialization
	void Start () {
		initObj = gameObject.GetComponent<Init>();
		objectInt = gameObject.GetComponent<ObjectInteract>();
		doorInt = gameObject.GetComponent<DoorDetectAndOpen>();
		playerObj = GameObject.FindGameObjectWithTag("Player");
		player = playerObj.GetComponent<PlayerMove>();
		
		canShowHint = true;
		
	}
	
	// Update is called once per frame
	void Update () {
		
		// Cleared every frame, so a click hides the player only if the ray hits in that same
		// frame.
		Transform object2Hide = null;
		
		RaycastHit hit;
		
		// Raycast to check what we can hide in
		if(Physics.Raycast(transform.position, transform.forward, out hit, 1f, layerMask) && Init.scenario < 25)
		{
			object2Hide = hit.collider.transform;
			
			// Show hint
			if(canShowHint && !isHiding && !player.isSeatedInChair && !Init.animationSequence && !Init.cutScene && !Init.intro)
			{
				gameObject.GetComponent<Init>().ShowHints(5);
				canShowHint = false;
			}
		}
		else if(!canShowHint && !resetHint)
		{
			// resetHint keeps more than one re-arm coroutine from starting while the ray keeps
			// missing.
			StartCoroutine(ShowHint());
			resetHint = true;
		}
		
		// Hide detected
		if(Input.GetMouseButtonUp(0) && object2Hide != null && !objectInt.targetHit && !doorInt.targetHit && !isHiding && !Init.animationSequence && !Init.cutScene && !Init.intro && !player.isSeatedInChair)
		{
			hidingPositionStart = player.transform.position;
			hidingPositionEnd = hit.collider.transform.position;
			isHiding = true;
			canShowHint = false;
			
			// The first stage keeps the start x and z and changes only y to the furniture's
			// height.
			iTween.MoveTo(playerObj, iTween.Hash("name", "movetotarget", "position", new Vector3(hidingPositionStart.x, hidingPositionEnd.y, hidingPositionStart.z), "speed", 1f, "oncomplete", "MoveIntoHiding", "oncompletetarget", gameObject, "easetype", iTween.EaseType.easeInOutCubic));
			// Turned off so the controller does not fight the tween moves; ExitHiding turns it
			// back on.
			player.GetComponent<CharacterController>().enabled = false;
		}
		
		// Exit hiding mode
		if(Input.GetKeyUp(KeyCode.Space) && initObj.hidingMode && !isUnhiding)
		{
			isUnhiding = true;
			iTween.MoveTo(playerObj, iTween.Hash("name", "movetotarget", "position", new Vector3(hidingPositionStart.x, hidingPositionEnd.y, hidingPositionStart.z), "speed", 0.5f, "easetype", iTween.EaseType.easeInOutCubic, "oncomplete", "MoveOutOfHiding", "oncompletetarget", gameObject));
		}
	}
	
	/******************* Animation-Sync *******************/
	private IEnumerator ShowHint()
	{
		yield return new WaitForSeconds(3f);
		canShowHint = true;
		resetHint = false;
	}
	
	private void MoveIntoHiding()
	{
		initObj.hidingMode = true;
		iTween.MoveTo(playerObj, iTween.Hash("name", "movetotarget", "position", hidingPositionEnd, "speed", 0.5f, "easetype", iTween.EaseType.easeInOutCubic));
	}
	
	private void MoveOutOfHiding()
	{
		iTween.MoveTo(playerObj, iTween.Hash("name", "movetotarget", "position", hidingPositionStart, "speed", 0.5f, "oncomplete", "ExitHiding", "oncompletetarget", gameObject, "easetype", iTween.EaseType.easeInOutCubic));
	}
	
	public void ExitHiding()
	{
		isHiding = false;
		isUnhiding = false;
		initObj.hidingMode = false;
		player.GetComponent<CharacterController>().enabled = true;
	}
}
