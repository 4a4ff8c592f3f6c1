using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WidowBehavior : MonoBehaviour {
	
	private Init initObj;
	private EnvironmentFlashLight flashlight;
	public float delay;
	private GameObject player;
	public List<Vector3> waypoints;
	public Vector3 nextWaypoint;
	public bool playerIsInView, isStaringIntoFace, hasStaredIntoFace, isHitByLight, instantStare;
	public bool canTurnOnLights, canTurnOffLights;
	
	private bool coroutineIsRunning;
	private bool isWandering;
	private float additiveNoise;
	private float additiveScratches;
	
	private Vector3 playerPosition;
	private GameObject flashLight;
	public GameObject lightBlocking;
	public Behaviour lightSource;
	
	public float currentHealth;
	
	public Transform targetTransform;
	public Transform safeZone;
	
	public bool canChase;
	
	private NoiseEffect noise;
	private TwirlEffect twirl;
	
	/**
	 * Initializes the objects and begins listening for the time the player is 
	 * lost in the forest.
	 */
	private void Start () {
		
		// Needs an object named "Main Camera" carrying Init.
		initObj = GameObject.Find("Main Camera").GetComponent<Init>();
		
		player = GameObject.FindGameObjectWithTag("Player");
		
		// Lights are not turned back on in scenarios 21, 25 and 26.
		canTurnOnLights = Init.scenario != 21 && Init.scenario != 26 && Init.scenario != 25;
		
		safeZone = GameObject.Find("robertsoffice_safezone").transform;
		
		flashlight = Camera.main.GetComponent<EnvironmentFlashLight>();
		
		waypoints = new List<Vector3>();
		// Her own spawn position is waypoint 0, followed by each spawn point.
		waypoints.Add(transform.position);
		GameObject[] goList = GameObject.Find("Main Camera").GetComponent<Init>().spawnPoints;
		foreach (GameObject go in goList) {
			waypoints.Add(go.transform.position);
		}
		
		currentHealth = 100;
		isHitByLight = false;
		
		//check for phone
		GameObject phone = GameObject.FindGameObjectWithTag("phone");
		if (phone.GetComponent<EnvironmentPhone>()) {
			phone.GetComponent<EnvironmentPhone>().StopRinging(0);
		}
		
		// A positive delay makes this instance fade out after that many seconds.
		if (delay > 0) {
			StartCoroutine(DisappearCo());
		}
		
		//old factory or car we need to turn off lights
		canTurnOffLights = Init.scenario == 13 || Init.scenario == 21;
		
		//original world we allow twirl and noise, but no chase
		if (Init.scenario == 13) {
			// Scenario 13 turns the effects on at zero strength; Update scales them by distance.
			noise = Camera.main.GetComponent<NoiseEffect>();
			noise.enabled = true;
			noise.grainIntensityMin = 0;
			noise.grainIntensityMax = 0;
			
			twirl = Camera.main.GetComponent<TwirlEffect>();
			twirl.enabled = true;
			twirl.radius = new Vector2(0,0);
			twirl.angle = 0;
			
			canChase = false;
		}
		
		//new world no twirl
		if (Init.scenario > 13) {
			noise = Camera.main.GetComponent<NoiseEffect>();
			noise.enabled = true;
			noise.grainIntensityMin = 0;
			noise.grainIntensityMax = 0;
			
			//note: when we come back from a dynamic scenario we need to turn off the nearest light source after
			//reseting all the light sources
			
			canChase = true;
			
			//if re-initiallizing the cabin, reset the lights
			if (Camera.main.gameObject.name == "Main Camera") {
				// Resets all lights, then puts out the one nearest her.
				Camera.main.GetComponent<Init>().ResetLights();
				DeactivateNearestLightSource();
			}
		}
		
	}
	
	/**
	 * Tells Init whether Widow is in the player's view
	 */
	private void OnBecameVisible () {
		GameObject.Find("Main Camera").GetComponent<Init>().widowIsInView = true;
	}
	private void OnBecameInvisible () {
		GameObject.Find("Main Camera").GetComponent<Init>().widowIsInView = false;
	}
	
	/**
	 * Detects the trigger for the safe zone
	 */
	private void OnTriggerEnter (Collider other) {
		if (other.transform.name == "robertsoffice_safezone") {
			print("Widow enter safezone!");
			Disappear(1);
		}
	}
	
	/**
	 * Check where Widow is looking at all times
	 * If she is looking at the player and they player has stared into her face
	 * send then to the cut scene so she can look at their face and then make
	 * them pretend to look at her.
	 */
	private void Update () {
		
		transform.LookAt(targetTransform);
		Vector3 temp = transform.rotation.eulerAngles;
		// Only the yaw from LookAt is kept; pitch is forced to 180 and roll to 0.
		temp.x = 180;
		temp.z = 0;
		transform.rotation = Quaternion.Euler(temp);
		
		//if in original cabin building
		if (Camera.main.gameObject.name == "Main Camera") {
			
			//if widow needs to act
			if (Camera.main.GetComponent<Init>().widowAppear) {
				
				//if not staring and she is in view and not coroutine - zoom into face
				if (!isStaringIntoFace && Camera.main.GetComponent<Init>().widowIsInView && !coroutineIsRunning) {
					// isStaringIntoFace is never cleared here, so this zooms at most once per
					// widow.
					ZoomIntoFace();
				}
				
				//if the flashlight is on, her is hit by light and has the health to live - then burn her proportionally
				if (flashlight.flashlightOn && flashlight.batteryLevel > 0 && Vector3.Distance(Camera.main.GetComponent<RotationMotor>().hand3.transform.position,transform.position) < 5 && !isHitByLight && Camera.main.GetComponent<Init>().widowIsInView) {
					// Each hit takes 5 health over 1 s. isHitByLight blocks another tween until
					// DecreaseHealthComplete clears it, so 100 health lasts about 20 s of light.
					iTween.ValueTo(gameObject, iTween.Hash("from", currentHealth, "to", currentHealth-5, "time", 1, "onstart", "IsHit", "onstarttarget", gameObject, "onupdate", "DecreaseHealth", "onupdatetarget", gameObject, "oncomplete", "DecreaseHealthComplete", "oncompletetarget", gameObject, "easetype", iTween.EaseType.linear));
				}
				
				if (currentHealth <= 0) {
					gameObject.transform.FindChild("FireSmSide").particleSystem.enableEmission = true;
					// Called every frame at zero health, but Disappear acts only once.
					Disappear(2);
				}
			}
			
			//any time a fire is nearby harm Widow
			if (Camera.main.GetComponent<Init>().fireInstance != null && Vector3.Distance(transform.position,Camera.main.GetComponent<Init>().fireInstance.transform.position) < 3 && !isHitByLight) {
				gameObject.transform.FindChild("FireSmSide").particleSystem.enableEmission = true;
				// A fire within 3 units drains whatever health is left to 0 over 3 s.
				iTween.ValueTo(gameObject, iTween.Hash("from", currentHealth, "to", 0, "time", 3, "onstart", "IsHit", "onstarttarget", gameObject, "onupdate", "DecreaseHealth", "onupdatetarget", gameObject, "oncomplete", "DecreaseHealthComplete", "oncompletetarget", gameObject, "easetype", iTween.EaseType.linear));
			}
			
		//if we are in the dynamic house
		} else if (Camera.main.gameObject.name == "ActionCamera3" && !isStaringIntoFace && instantStare) {
			ZoomIntoFace();
		}
		
		//containerized logic
		if (Camera.main.gameObject.name == "Main Camera") {
			
			//if we hava stared into the players face, then update the player position
			if(hasStaredIntoFace) playerPosition = new Vector3(player.transform.position.x,transform.position.y,player.transform.position.z);
			
			//if we reach the safe zone then disappear
			if (Vector3.Distance(transform.position,safeZone.position) <= 3) {
				Disappear(1);
			}
			
			//get distance from Widow
			float distance = Vector3.Distance(transform.position, player.transform.position);
			
			//if she is within 2 units, widow has seen players face and can chase then end the game
			if (distance <= 2 && hasStaredIntoFace && currentHealth > 0 && canChase && !initObj.hidingMode) {
				Camera.main.GetComponent<Init>().GameOver();
			}
			
			//the lights need to get turned off for her, and if  we can't turn off lights then we 
			//need to get the targeting right by updating the target position: - move quicker so she doesn't look too silly
			if (canChase && !canTurnOffLights && lightBlocking != null) {
				
				//vector to target
				Vector3 toTarget = targetTransform.position - transform.position;
				//vector to light source
				Vector3 lightBlockingToSource = lightBlocking.transform.position - transform.position;
				
				Vector3 norm1 = lightBlockingToSource.normalized;
				Vector3 norm2 = toTarget.normalized;
				
				// Dot with normalized vectors is a cosine, so 0.5 means within 60 degrees of her
				// heading. A lit light ahead stops the move tween; a target off her heading
				// re-targets only when no move tween runs.
				float fwdLightBlocking = Vector3.Dot(transform.forward, norm1);
				float fwdTarget = Vector3.Dot(transform.forward, norm2);
				
				if (lightSource != null) {
					if (lightSource.enabled) {
						if (fwdLightBlocking > 0.5 && fwdLightBlocking < 1) {
							if (gameObject.GetComponent<iTween>() && gameObject.GetComponent<iTween>().type == "move") {
								iTween.StopByName("movetotarget");
							}
						} else if (fwdTarget > -1 && fwdTarget < 0.5) {
							if (gameObject.GetComponent<iTween>()){
								if (gameObject.GetComponent<iTween>().type != "move") UpdateTargetPosition();
							} else if (!gameObject.GetComponent<iTween>()) {
								UpdateTargetPosition();
							} else if (gameObject.GetComponent<iTween>() && gameObject.GetComponent<iTween>().type != "move") {
								UpdateTargetPosition();
							}
						}
					} else {
						if (gameObject.GetComponent<iTween>()){
							if (gameObject.GetComponent<iTween>().type != "move") UpdateTargetPosition();
						} else if (!gameObject.GetComponent<iTween>()) {
							UpdateTargetPosition();
						} else if (gameObject.GetComponent<iTween>() && gameObject.GetComponent<iTween>().type != "move") {
							UpdateTargetPosition();
						}
					}
				}
			}
			
			//use noise as proxy - maybe check for noise var
			if (noise != null) {
				
				float distanceToWidow = Vector3.Distance(transform.position, Camera.main.transform.position);
				// Clamped at 1, so effects peak at distance 1. Example: scenario 16+ at 2 units
				// gives grain 1 and scratches 6/2/1.5 = 2.
				if (distanceToWidow < 1) distanceToWidow = 1;
				
				if (Init.scenario >= 13 && Init.scenario < 16) {
					additiveNoise = additiveScratches = 10/distanceToWidow;
				} else if (Init.scenario >= 16) {
					additiveNoise = 2/distanceToWidow;
					additiveScratches = 6/distanceToWidow;
				}
				
				noise.grainIntensityMin = additiveNoise;
				noise.grainIntensityMax = additiveNoise;
				noise.scratchIntensityMin = additiveScratches / 1.5f;
				noise.scratchIntensityMax = additiveScratches / 1.5f;
				
				//if possible twirl on the screen
				if (twirl != null) {
					// The int Random.Range excludes its max, so this adds 1..4 over distance, and
					// the angle grows by 1 or 2 each frame.
					float rand1 = Random.Range(1,5) / distanceToWidow;
					float rand2 = Random.Range(1,5) / distanceToWidow;
					twirl.radius = new Vector2(rand1,rand2);
					twirl.angle += Random.Range(1,3);
				}
			}
		}
		
	}
	
	/**
	 * Handles the burning of Widow that has the flashlight on her
	 */
	public void IsHit () {
		// iTween callbacks for the health tweens.
		isHitByLight = true;
	}
	public void DecreaseHealth (float health) {
		currentHealth = health;
		gameObject.transform.FindChild("BurningSmokeSystem").particleEmitter.emit = true;
	}
	public void DecreaseHealthComplete () {
		gameObject.transform.FindChild("BurningSmokeSystem").particleEmitter.emit = false;
		isHitByLight = false;
	}
	
	/**
	 * Begin the sequence for Widow to disappear.
	 * Case one - fire or health has zeroed.
	 * Case two - Widow has returned to the safe zone.
	 */
	public void Disappear (float newDelay) {
		
		// Once the coroutine runs, further calls are ignored. At zero health, scenario 25+ leaves
		// a fire if none exists. A safe-zone retreat in scenario 22 sets the bad ending.
		if (!coroutineIsRunning) {
			if (currentHealth <= 0) {
				audio.PlayOneShot(Camera.main.GetComponent<Init>().sound[21]);
				noise.enabled = false;
				if (Camera.main.GetComponent<Init>().fireInstance == null && Init.scenario >= 25) {
					GameObject fire = Instantiate(Camera.main.GetComponent<Init>().fireObject, new Vector3(transform.position.x, 0.5f, transform.position.z), Quaternion.identity) as GameObject;
					Camera.main.GetComponent<Init>().fireInstance = fire;
					fire.particleSystem.enableEmission = true;
					fire.AddComponent<EnvironmentFire>();
				}
			} else {
				if (Init.scenario == 22) Init.badEnding = true;
			}
			
			delay = newDelay;
			StartCoroutine(DisappearCo());
		}
	}
	
	/**
	 * Coroutine kicked off by Disappear that will reset Widow to "spawn"
	 * positino after delay seconds have passed - that is hidden
	 * 
	 * If we are in the safe zone, then reset all effects and check to see if we
	 * need to turn on the lights
	 */
	private IEnumerator DisappearCo () {
		
		// Set before waiting, so Disappear, GetNearestLightSource and DeactivateNearestLightSource
		// stop acting at once.
		coroutineIsRunning = true;
		
		yield return new WaitForSeconds(delay);
		if (Camera.main.gameObject.name == "Main Camera") {
			Camera.main.GetComponent<NoiseEffect>().enabled = false;
			Camera.main.GetComponent<TwirlEffect>().enabled = false;
			Camera.main.GetComponent<Vignetting>().enabled = false;
			audio.Stop();
			if (canTurnOnLights) {
				Camera.main.GetComponent<Init>().TurnOnLights(true);
			}
			Camera.main.GetComponent<Init>().widowAppear = false;
			player.GetComponent<PlayerMove>().isLookingAt = false;
			Init.cutScene = false;
		} 
		// Fades the root to 0 over 1.5 s and then destroys it.
		transform.root.gameObject.GetComponent<ObjectMaterial>().ObjectFade(0,1.5f,"destroy");
	}
	
	/**
	 * Our main driver function. Given a Vec3 position (usually where the player is )
	 * a speed to move at, a bool (flag) to allow the deactivation of the light through lights, and another bool to update the target position
	 * endlessly chase the player.
	 */
	public void MoveTo (Vector3 position, float speed, bool throbLights, bool updateTarget) {
		if (!audio.isPlaying && !coroutineIsRunning) {
			audio.loop = true;
			audio.clip = GameObject.Find("Main Camera").GetComponent<Init>().sound[19];
			audio.Play();
		}
		if (updateTarget) {
			// The name "movetotarget" lets Update stop this tween. Arrival chains
			// UpdateTargetPosition; otherwise OnComplete makes her disappear.
			iTween.MoveTo(gameObject, iTween.Hash("name", "movetotarget", "position", position, "speed", speed, "oncomplete", "UpdateTargetPosition", "easetype", iTween.EaseType.linear, "ignoretimescale", true));
		} else {
			iTween.MoveTo(gameObject, iTween.Hash("name", "movetotarget", "position", position, "speed", speed, "oncomplete", "OnComplete", "easetype", iTween.EaseType.linear, "ignoretimescale", true));
		}
		if (throbLights) {
			// Repeats every 0.3 s until CancelInvoke in OnComplete.
			InvokeRepeating("DeactivateNearestLightSource", 0, 0.3f);
		}
	}
	
	/**
	 * Deactivates lights
	 */
	private void DeactivateLights () {
		Camera.main.GetComponent<Init>().ControlLight(false);
	}
	
	/**
	 * Keep following the player by telling widow to move to the next position
	 */
	public void UpdateTargetPosition () {
		//one wander at a time
		if (initObj.hidingMode && isWandering) return;
		// Her position is appended on every call, so the waypoint list keeps growing.
		waypoints.Add(transform.position);
		
		//for dynamic house, let her act like she is inside
		if (initObj.hidingMode && waypoints.Count > 0) {
			isWandering = true;
			// Waits 3 to 14 s, since the int Range excludes 15.
			StartCoroutine("FindNextWayPoint", Random.Range(3,15));
		} else {
			nextWaypoint = playerPosition;
			MoveTo(nextWaypoint, 0.65f, canTurnOffLights, true);
		}
	}
	
	/**
	 * Allows her to wander to wayppints for a time - will search for player after she is done
	 */
	private IEnumerator FindNextWayPoint (float wait) {
		yield return new WaitForSeconds(wait);
		isWandering = false;
		// Range excludes Count-1, so the position just appended is never picked. With one waypoint
		// this returns 0.
		nextWaypoint = waypoints[Random.Range(0,waypoints.Count-1)];
		MoveTo(nextWaypoint, 0.65f, canTurnOffLights, true);
	}
	
	private void OnComplete () {
		CancelInvoke();
		Disappear(delay);
	}
	
	/**
	 * Get the closest light source to widow in the scene and use it as a 
	 * reference to dim the light.
	 */
	private void GetNearestLightSource() {
		
		// Compared against squared distance: a light must be within 4 units.
		float distance = 16;
		
		//DynamicLight gameobjects, randomly placed in the scene
		GameObject[] goList = GameObject.FindGameObjectsWithTag("dynamic_light");
		
		//always reset
		lightBlocking = null;
		lightSource = null;
		
		if (!coroutineIsRunning) {	
			foreach (GameObject go in goList) {
				Vector3 diff = go.transform.position - transform.position;
				float curDistance = diff.sqrMagnitude;
				if (curDistance < distance) {
					distance = curDistance;
					lightBlocking = go;
					lightSource = go.GetComponent<Light>();
				}
			}	
		}
	}
	
	/**
	 * Deactivates the closest light source to the widow
	 */
	private void DeactivateNearestLightSource () {
		// Squared limits: a light within about 3.46 units, a halo within about 4.24.
		float distance = 12;
		float distance2 = 18;
		
		//DynamicLight gameobjects, randomly placed in the scene
		GameObject[] goL = GameObject.FindGameObjectsWithTag("dynamic_light");
		GameObject[] goH = GameObject.FindGameObjectsWithTag("halo");
		GameObject go = null;
		GameObject go2 = null;
		
		//it only does this while she isn't coroutine - she can deactivate lights then be quickly instantiated
		if (!coroutineIsRunning) {
			
			foreach (GameObject lightObj in goL) {
				Vector3 diff = lightObj.transform.position - transform.position;
				float curDistance= diff.sqrMagnitude;
				
				if (curDistance< distance) {
					go = lightObj;
					distance = curDistance;
				}
			}
			
			// Only a lit light is put out, and only lights with an AudioSource play sound[18].
			if (go != null && go.GetComponent<Light>().enabled) {
				
				//if it has sound component, play it
				if (go.GetComponent<AudioSource>()) {
					go.audio.PlayOneShot(Camera.main.GetComponent<Init>().sound[18]);
				}
				
				//deactivate the light component
				go.GetComponent<Light>().enabled = false;
				
				//deactivate the light component of children - if they exist
				if(go.GetComponentInChildren<Light>()) {
					foreach(Behaviour childLight in go.GetComponentsInChildren<Light>()) {
						childLight.enabled = false;
					}
				}
			}

			//if using flares and haloes, deactivate the halo closest to the light (the visible flare)
			//1 yes, 0 no <init.useHalos>
			if (Init.useHalos == 1) {
				foreach (GameObject haloObj in goH) {
					Vector3 diff = haloObj.transform.position - transform.position;
					float curDistance= diff.sqrMagnitude;
					if (curDistance < distance2) {
						go2 = haloObj;
						distance2 = curDistance;
					}
				}
				if (go2 != null && go2.renderer.enabled) {
					go2.renderer.enabled = false;
				}
			}
		}
	}
	
	/**
	 * Two functions to control the Widow attack sequence and prevent duplicate
	 * zooms.
	 */
	public void ZoomIntoFace () {
		
		bool hasZoomed = false;
		GameObject.Find("Main Camera").GetComponent<NoiseEffect>().enabled = false;
		
		hasStaredIntoFace = true;
		isStaringIntoFace = true;
		
		player.GetComponent<PlayerMove>().isLookingAt = true;
		Init.cutScene = true;
		
		Camera.main.audio.PlayOneShot(GameObject.Find("Main Camera").GetComponent<Init>().sound[16]);
		// Turns to her face in 0.5 s, narrows the view to 5 over 1 s, then returns to 50 after 3
		// s.
		iTween.LookTo(Camera.main.gameObject, iTween.Hash("looktarget", gameObject.transform.FindChild("widowFace").transform, "time", 0.5f, "easetype", iTween.EaseType.easeOutBounce));
		iTween.ValueTo(Camera.main.gameObject, iTween.Hash("from", Camera.main.fieldOfView, "to", 5, "time", 1, "onupdate", "AnimateFieldOfView", "onupdatetarget", Camera.main.gameObject, "easetype", iTween.EaseType.easeInOutCubic));
		iTween.ValueTo(Camera.main.gameObject, iTween.Hash("from", Camera.main.fieldOfView, "to", 50, "time", 1, "delay", 3, "onupdate", "AnimateFieldOfView", "onupdatetarget", Camera.main.gameObject, "easetype", iTween.EaseType.easeInOutCubic));
		if (!hasZoomed && !instantStare) {
			StartCoroutine(AvertGaze());
			hasZoomed = true;
		}
	}
	private IEnumerator AvertGaze () {
		yield return new WaitForSeconds(3);
		player.GetComponent<PlayerMove>().isLookingAt = false;
		Init.cutScene = false;
		noise = Camera.main.GetComponent<NoiseEffect>();
		noise.enabled = true;
		MoveTo(playerPosition, 0.65f, canTurnOffLights, true);
		//!=11, max needs to be active immediately
		if (!canTurnOffLights && Init.scenario != 11) {
			InvokeRepeating("DeactivateLights", 0, Random.Range(3f, 8f));
			InvokeRepeating("GetNearestLightSource", 0, 0.5f);
		}
	}
}
