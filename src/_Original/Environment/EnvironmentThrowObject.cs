/*
 * Makes the candle throwable once ActivateFlame adds this component. It starts kinematic, with no
 * gravity and its collider off, so it rides the hand. A left-click while Init.canThrow holds
 * launches it along the camera's forward direction, clears canThrow, detaches it and lowers the
 * hand; when the hand finishes, the flashlight is marked thrown, the phone component is destroyed
 * and the arm is hidden. The first collision after release spawns Init.fireObject and, if its name
 * contains Fire, registers it as Init.fireInstance.
 */
using UnityEngine;

[RequireComponent(typeof(CapsuleCollider))]
[RequireComponent(typeof(Rigidbody))]
public class EnvironmentThrowObject : MonoBehaviour {
	
	private GameObject player;
	private GameObject parentObj;
	
	public bool attached;
	public bool hasCollided;
	private float force;
	private Vector3 prevVector;
	private Vector3 velo;
	private Vector3 prevVelo;
	
	public GameObject objectInstance;
	public bool canCreateInstance;
	
	// Use this for initialization
	void Start () {
		attached = true;
		force = 6f;
		
		// Held state: the collider is off and physics is frozen until Fire.
		GetComponent<CapsuleCollider>().enabled = false;
		rigidbody.isKinematic = true;
		rigidbody.mass = 50;
		rigidbody.drag = 0;
		rigidbody.angularDrag = 0.1f;
		rigidbody.useGravity = false;
		canCreateInstance = true;
		player = GameObject.FindGameObjectWithTag("Player");
		
		// Only an object named candle gets its hand and spawn prefab here.
		if(gameObject.name == "candle")
		{
			parentObj = Camera.main.GetComponent<RotationMotor>().hand4;
			objectInstance = Camera.main.GetComponent<Init>().fireObject;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
		if(Input.GetMouseButtonUp(0) && Camera.main.GetComponent<Init>().canThrow)
		{			
			Fire();
		}
	}
	
	public void Fire()
	{
		GetComponent<CapsuleCollider>().enabled = true;
		rigidbody.isKinematic = false;
		attached = false;
		velo = prevVector - transform.position;
		prevVector = Camera.main.transform.forward;
		prevVelo = velo;
		
		rigidbody.useGravity = true;
		
		rigidbody.isKinematic = false;
		// The speed is the camera's forward times 6: facing straight along z gives 6 units per
		// second on z.
		rigidbody.velocity = prevVector * force;
		Camera.main.GetComponent<Init>().canThrow = false;
		
		if(gameObject.name == "candle")
		{
			transform.parent = null;
			
			// The hand drops and pulls back; when it arrives, OnCompleteHandThrow runs.
			iTween.MoveTo(parentObj, iTween.Hash("position", new Vector3(parentObj.transform.localPosition.x, parentObj.transform.localPosition.y - 0.18f, parentObj.transform.localPosition.z - 0.2f),  "speed", 0.3f, "easetype", iTween.EaseType.easeInBounce, "oncomplete", "OnCompleteHandThrow", "oncompletetarget", gameObject, "islocal", true));
		}
	}
	
	public void OnCompleteHandThrow()
	{
		Camera.main.GetComponent<EnvironmentFlashLight>().candleIsThrown = true; // Kill flashlight
		Destroy(GameObject.FindGameObjectWithTag("phone").GetComponent<EnvironmentPhone>());
		parentObj.SetActive(false);
	}
	
	void OnCollisionEnter(Collision other){
		 
		// Only the first hit after release is handled.
		if(!hasCollided && !attached)
		{
			print("collided!");
			GameObject fireInst = null;
			if(canCreateInstance)
			{
				// The spawn keeps the impact's x and z and uses a fixed height of 0.5.
				fireInst = Instantiate(objectInstance, new Vector3(transform.position.x, 0.5f, transform.position.z), Quaternion.identity) as GameObject;
				canCreateInstance = false;
			}
			
			if(fireInst.name.IndexOf("Fire") >= 0)// If we are creating a fire instance...
			{
				Camera.main.GetComponent<Init>().fireInstance = fireInst;
				fireInst.particleSystem.enableEmission = true;
				fireInst.AddComponent<EnvironmentFire>();
			}
			hasCollided = true;
		}
	}
}
