/*
 * Runs scripted story beats when something enters this object's trigger collider. Events first
 * reacts to this object's own name (safe zone, IT room, conference room, moving chair), then to
 * the shared static Init.scenario stage, matching name substrings and often requiring the camera
 * or player to be within 2 units. Many branches advance Init.scenario and destroy the trigger so
 * they fire once. Delayed steps run through the TimedEvent coroutine, which calls InvokedAction by
 * string key; an action can start another TimedEvent, forming chains such as the door knocks.
 */
using UnityEngine;
using System.Collections;

public class TriggerEvent : MonoBehaviour
{
	/// <summary>
	/// Public scratch reference that several branches reuse for whatever object they just found, so
	/// it holds no lasting meaning between calls.
	/// </summary>
	public GameObject temp;
	private PlayerMove player;
	/// <summary>
	/// Only element 0 is read, in the kitchen appliance branch, so it must be assigned in the
	/// inspector before scenario 11 reaches this trigger.
	/// </summary>
	public GameObject[] environmentObj;
	
	/// <summary>
	/// Set when a delayed sequence starts and cleared by TimedEvent once its wait ends, so the same
	/// branch cannot queue a second sequence during that wait.
	/// </summary>
	private bool coRoutineIsRunning = false;
	/// <summary>
	/// One-shot guard for the IT room branch, backing up the collider being disabled there.
	/// </summary>
	private bool isTriggered = false;
	
	void Start()
	{
		// Forces the collider into trigger mode so OnTriggerEnter fires; the object must have a
		// collider or this throws.
		gameObject.collider.isTrigger = true;
		// Caches the PlayerMove on the object named "Player"; if that object is missing at Start,
		// this throws and player stays null.
		player = GameObject.Find("Player").GetComponent<PlayerMove>();
	}
	
	void OnTriggerEnter(Collider other)
	{
		Events(other);
	}
	
	/// <summary>
	/// Public so it can also be called directly. A null collider skips the name-based switch, but
	/// the scenario switch below still runs.
	/// </summary>
	public void Events(Collider other)
	{
		if(other != null)
		{
			switch(gameObject.name)
			{
				case "robertsoffice_safezone":
					if(Application.isEditor) print("safe zone: " + other.transform.gameObject.name);
					
					// The null check comes first so the short-circuit keeps the transform
					// comparison from dereferencing a missing widow; the widow matches either by
					// the exact name "widow" or by being the current instance.
					if(Camera.main.GetComponent<Init>().widowInstance != null
						&& (other.transform.gameObject.name == "widow" || (other.transform == Camera.main.GetComponent<Init>().widowInstance.transform)))
					{
						print("Widow enter safezone!");
						Camera.main.GetComponent<Init>().widowInstance.GetComponent<WidowBehavior>().Disappear(1);
					}
					break;
				case "trigger_it_room":
					// Fires only for scenarios 16 through 19.
					if(Init.scenario >= 16 && Init.scenario < 20 && !isTriggered)
					{
						// Staggers the screens: screen k in the returned order gets texture index
						// 2+k after 1+k seconds, e.g. the third screen gets texture 4 after 3 s.
						// The order follows whatever FindGameObjectsWithTag returns.
						int id = 2;
						foreach(GameObject screen in GameObject.FindGameObjectsWithTag("computer_screens1"))
						{
							StartCoroutine(SwitchMaterialsRepeat(screen, 2, id, id - 1, true, 26));
							id++;
						}
						collider.enabled = false;
						isTriggered = true;
					}
					break;
				case "trigger_conference_room":
					// Any scenario from 4 to 24 except 11.
					if(Init.scenario != 11 && Init.scenario > 3 && Init.scenario < 25)
					{
						GameObject table = GameObject.Find("table_conference");
						
						foreach(GameObject chair in GameObject.FindGameObjectsWithTag("moveable_chair1"))
						{
							Vector3 origPos = chair.transform.position;
							Vector3 newPos;
							
							
							// The chair named chair_standard_black1 slides 0.45 units toward -z
							// and every other tagged chair slides 0.45 toward +z.
							if(chair.name == "chair_standard_black1") newPos = new Vector3 (origPos.x, origPos.y, origPos.z - 0.45f);								
							else newPos = new Vector3 (origPos.x, origPos.y, origPos.z + 0.45f);
							
							iTween.MoveTo(chair.gameObject, iTween.Hash("position", newPos, "time", 1.5f, "easetype", iTween.EaseType.easeInBounce));	
							// Each tagged chair needs an AudioSource for this sound to play.
							chair.audio.PlayOneShot(Camera.main.GetComponent<Init>().sound[37]);
						}
						
						Destroy(gameObject);
					}
					break;
				case "trigger_movechair":
					if(Init.scenario > 6)
					{
						GameObject chair = GameObject.Find("chair_standard_blue_moveable");
						
						// The force component is added only if absent, so repeated entries cannot
						// stack explosions on the chair.
						if(chair.GetComponent<EnvironmentExplosiveForce>()== null)
						{
							EnvironmentExplosiveForce force = chair.AddComponent<EnvironmentExplosiveForce>();
							force.AddExplode(GameObject.Find("cooler body").transform, 5, 200);
						}
						
						Destroy(gameObject);
					}
					break;
			}	
		}
		
		// Runs after the name switch regardless of its outcome. IndexOf means any object whose
		// name contains the substring matches, so several triggers can share one branch.
		switch(Init.scenario)
		{
		    #region scenario 1 -- check off boxes; move to 2
			case 1:
				// Starts a cutscene but leaves the scenario unchanged; only the coffee trigger
				// advances stage 1 to 2.
				if(gameObject.name.IndexOf("trigger_robertsoffice") >= 0)
				{
					player.isLookingAt = true;
					Init.cutScene = true;
					
					iTween.LookTo(Camera.main.gameObject, iTween.Hash("looktarget", GameObject.Find("roberts_computer_monitor").transform, "time", 2, "easetype", iTween.EaseType.easeInOutExpo));
					Camera.main.GetComponent<Init>().StartDialogue(Init.messagesScen_5, false, 3, 1f);
					Destroy(gameObject);
				}
				
				if(gameObject.name.IndexOf("trigger_coffe") >= 0)
				{
					temp = GameObject.Find("coffee_maker_gurgle");
					temp.audio.volume = 0.3f;
					temp.audio.Play();
					
					temp = GameObject.Find("CoffeeSmokeSystem");
					temp.particleEmitter.emit = true;	
					
					Init.scenario++;
					print("Scenario " + Init.scenario);
					Destroy(gameObject);					
				}
				break;
			#endregion
			#region scenario 2 -- wait for the widow to appear; move to 8
			// Nothing happens here; stage 2 is advanced elsewhere.
			case 2:
					
				break;
			#endregion
			#region scenario 3 -- approach main door; move to 4
			case 3:
				if(gameObject.name.IndexOf("trigger_computermessage") >= 0 && Vector3.Distance(Camera.main.transform.position, transform.position) <= 2 && !coRoutineIsRunning)
				{	
					coRoutineIsRunning = true;
					// Lowers the hand 0.18 local units, and iTween then calls OnComplete on this
					// object to hide it.
					iTween.MoveTo(Camera.main.GetComponent<RotationMotor>().hand,
					          iTween.Hash("position", new Vector3(Camera.main.GetComponent<RotationMotor>().hand.transform.localPosition.x,
					                                              Camera.main.GetComponent<RotationMotor>().hand.transform.localPosition.y - .18f,
					                                              Camera.main.GetComponent<RotationMotor>().hand.transform.localPosition.z),
					                                         "speed", 0.5f,
					                                         "easetype", iTween.EaseType.linear,
					                                         "islocal", true,
																"oncomplete", "OnComplete",
																"oncompletetarget", gameObject));
					
					Camera.main.GetComponent<Init>().StartDialogue(Init.messagesScen_3, false, 0, 0.5f);

					// After 1 s the player sits, the scenario moves from 3 to 4, and this trigger
					// is destroyed.
					StartCoroutine(TimedEvent(1, "sitdown", true, true));
					
					//need to open the stall door2 because the stall door script attached to stall is partially broken
					GameObject.Find("door_bathroom_stalls2").tag = "door_unlocked";
					EnvironmentThrobbingLight.isThrobbing = true;
				}
				break;
			#endregion
			#region scenario 5 -- pick up the holding pen; move to 6
			case 4:
				if(gameObject.name.IndexOf("trigger_holding_pen") >= 0 && Vector3.Distance(Camera.main.transform.position, transform.position) <= 2)
				{
					// This branch neither advances the scenario nor depends on it changing; it
					// raises hand2 by 0.18 and destroys the trigger.
					Camera.main.GetComponent<RotationMotor>().hand2.SetActiveRecursively(true);
					
					iTween.MoveTo(Camera.main.GetComponent<RotationMotor>().hand2,
					          iTween.Hash("position", new Vector3(Camera.main.GetComponent<RotationMotor>().hand2.transform.localPosition.x,
					                                              Camera.main.GetComponent<RotationMotor>().hand2.transform.localPosition.y + .18f,
					                                              Camera.main.GetComponent<RotationMotor>().hand2.transform.localPosition.z),
					                                         "speed", 0.5f,
					                                         "easetype", iTween.EaseType.linear,
					                                         "islocal", true));
					
					GameObject.Find("door_bathroom_stalls2").tag = "door_unlocked";
					
					//pick up holding pen
					Destroy(gameObject);
				}
				break;
			#endregion
			#region scenario 6 -- pull down projector; move to 7
			case 5:
				if(gameObject.name.IndexOf("trigger_projector_screen") >= 0 && Vector3.Distance(Camera.main.transform.position, transform.position) <= 2)
				{
					temp = GameObject.FindGameObjectWithTag("projector_screen");
					// Marks the screen's state as rolledUp, plays sound 17, and moves the scenario
					// from 5 to 6.
					temp.GetComponent<EnvironmentProjScreen>().state = EnvironmentProjScreen.screenState.rolledUp;
					temp.audio.PlayOneShot(Camera.main.GetComponent<Init>().sound[17]);
					Init.scenario ++;
					print("Scenario " + Init.scenario);
					Destroy(gameObject);
				}
				break;
			#endregion
			#region scenario 7 -- two door knocks; move to 8
			case 6:
				if(gameObject.name.IndexOf("trigger_doorknock") >= 0 && Vector3.Distance(Camera.main.transform.position, transform.position) <= 2 && !coRoutineIsRunning)
				{
					coRoutineIsRunning = true;
					// Chain trace: at 1 s the light knock plays and the scenario goes 6 to 7; its
					// action queues a 7 s TimedEvent, which plays the triple knock and goes 7 to
					// 8. The trigger is not destroyed.
					StartCoroutine(TimedEvent(1.0f, "doorknock_light_single", false, true));
				}
				break;
			#endregion
			#region scenario 9 - pull down whiteboard; move to 10
			case 8:	
				// Measures from the player's transform rather than the camera.
				if(gameObject.name.IndexOf("trigger_robert_whiteboard") >= 0 && Vector3.Distance(player.transform.position, transform.position) <= 2)
				{
					player.isLookingAt = true;
					Init.cutScene = true;
					
					iTween.LookTo(Camera.main.gameObject, iTween.Hash("looktarget", GameObject.Find("roberts_whiteboard").transform, "time", 1, "easetype", iTween.EaseType.easeInOutExpo));
					Camera.main.GetComponent<Init>().StartDialogue(Init.messagesScen_6, true, 2, 0.5f);

					Destroy(gameObject);
				}
				break;
			#endregion
			#region scenario 10 -- door knocks then break; move to 11
			case 9:
				// Has no distance check, so any entry fires it. At 1 s the hard knock plays (9 to
				// 10); 4 s later the triple knock plays (10 to 11) and the trigger is destroyed.
				if(gameObject.name.IndexOf("trigger_doorknock") >= 0 && !coRoutineIsRunning)
				{
					coRoutineIsRunning = true;
					StartCoroutine(TimedEvent(1.0f, "doorknock_hard_single", false, true));
					
					GameObject.Find("dripp").audio.Play();
					GameObject.Find("dripp").particleEmitter.emit = true;	
				}
				break;
			#endregion
			#region scenario 12 -- turn on the kitchen appliances; move to 13
			case 11:
				if(gameObject.name.IndexOf("trigger_kitchen_appliances") >= 0 && Vector3.Distance(Camera.main.transform.position, transform.position) <= 2)
				{
					Camera.main.GetComponent<DoorDetectAndOpen>().OpenAll("kitchen");
					environmentObj[0].SetActive(true);
					Destroy(gameObject);
				}
				break;
			#endregion
			#region scenario 13 -- widow moves down hallway; move to 14
			case 12:	
				if(gameObject.name.IndexOf("trigger_widow_moving_hallway") >= 0 && Vector3.Distance(player.transform.position, transform.position) <= 2)
				{
					// Spawns a widow at z = -4 and sends it down the hallway to z = -25 at speed
					// 0.65.
					temp = (GameObject)Instantiate(Camera.main.GetComponent<Init>().widowObject, new Vector3(-1.13f, 0.5f, -4), Quaternion.identity);
					temp.GetComponent<WidowBehavior>().MoveTo(new Vector3(-1.13f, 0.5f, -25), .65f, true, false);
					
					temp.audio.loop = true;
					temp.audio.clip = Camera.main.GetComponent<Init>().sound[19];
					temp.audio.Play();
					
					//kill the whiteboard phone once the last call comes through
					GameObject.FindGameObjectWithTag("phone").GetComponent<EnvironmentPhone>().StopRinging(0);
					
					// Advances 12 to 13 before enabling the note; the trigger is destroyed below,
					// so the pickup component is added only once.
					Init.scenario ++;
					
					//enable robert's email stuff
					temp = Camera.main.GetComponent<Init>().notes[0];
					temp.SetActive(true);
					temp.AddComponent<ObjectPickup>().item = Init.inventoryItemsType.MESSAGE_FROM_ROBERT1;
					temp.GetComponent<ObjectPickup>().canRotate = false;
					
					Destroy(gameObject);
				}
				break;
			#endregion
			#region scenario 23 -- emergency exit door in the third floor; move to 24
			case 21:
				if(gameObject.name.IndexOf("trigger_emergency_hallway") >= 0 && Vector3.Distance(Camera.main.transform.position, transform.position) <= 2)
				{
					Camera.main.GetComponent<Init>().widowAppear = true;
					// widowAppear is set before SpawnWidow, and the instance is read straight
					// after, so SpawnWidow must have filled widowInstance.
					Camera.main.GetComponent<Init>().SpawnWidow(false, new Vector3(-0.75f, 0.5f, -21));
					Camera.main.GetComponent<Init>().widowInstance.GetComponent<WidowBehavior>().canTurnOnLights = false;
					Camera.main.GetComponent<Init>().widowInstance.GetComponent<WidowBehavior>().MoveTo(new Vector3(-0.75f, 0.5f, -40), .65f, true, true);
					
					temp = GameObject.FindGameObjectWithTag("radio").gameObject;
					temp.GetComponent<EnvironmentRadio>().canPlaySong = true;
					temp.GetComponent<EnvironmentRadio>().isPlayingSong = false;
					
					//look towards the widow
					player.isLookingAt = true;
					Init.cutScene = true;
					
					iTween.LookTo(Camera.main.gameObject, iTween.Hash("looktarget", Camera.main.GetComponent<Init>().widowInstance.transform, "time", 0.5f, "easetype", iTween.EaseType.easeInOutExpo));
					// Hands control back 0.5 s later without changing the scenario.
					StartCoroutine(TimedEvent(0.5f, "stopLookAt", false, false));
					
					Destroy(gameObject);
				}
				break;
			#endregion
			#region scenario 24 -- in robert's office get messages 2 and 4, loses control
			case 22:
				// The scenario is not advanced here. The object is disabled rather than destroyed,
				// so scenario 25 can still Find "startPoint" for its spawn position.
				if(gameObject.name.IndexOf("startPoint") >= 0)
				{	
					Camera.main.GetComponent<Init>().TurnOnLights(false);
					GameObject.FindGameObjectWithTag("radio").audio.Stop();
					RenderSettings.fog = true;
					
					//play haunting music
					Camera.main.audio.loop = true;
					Camera.main.audio.clip = Camera.main.GetComponent<Init>().sound[25];
					Camera.main.audio.Play();
					
					// The note is offered only if that message is not already in the inventory.
					if(!Camera.main.GetComponent<Init>().inventoryItems.Contains(Init.inventoryItemsType.MESSAGE_FROM_ROBERT3))
					{
						temp = Camera.main.GetComponent<Init>().notes[3];
						temp.SetActive(true);
						temp.AddComponent<ObjectPickup>().item = Init.inventoryItemsType.MESSAGE_FROM_ROBERT3;
						temp.GetComponent<ObjectPickup>().canRotate = false;
					}
					
					if(Camera.main.GetComponent<Init>().widowInstance != null)
					{
						Camera.main.GetComponent<Init>().widowInstance.GetComponent<WidowBehavior>().Disappear(1);
					}
					
					foreach(GameObject screen in GameObject.FindGameObjectsWithTag("computer_screens1"))
					{
						screen.GetComponent<ObjectMaterial>().ObjectSetMaterial(2, Camera.main.GetComponent<Init>().objectTextures[2], true);
					}
					
					//play random phone ring inside office
					//the interval between rings is a random number between 5 and 10
					// incoming call lunges the office chair
					if(Vector3.Distance(Camera.main.transform.position, transform.position) <= 2)
					{
						GameObject.FindGameObjectWithTag("phone").GetComponent<EnvironmentPhone>().calls = 0;
						// The int overload of Random.Range excludes its upper bound, so the value
						// passed is 5 through 9.
						GameObject.FindGameObjectWithTag("phone").GetComponent<EnvironmentPhone>().InstantRing(Random.Range(5,10));
						
						temp = GameObject.FindGameObjectWithTag("Player");
						// Turns the player to a yaw of 270 so they face the chair that is lunged
						// 3.5 s later.
						temp.transform.eulerAngles = new Vector3(temp.transform.eulerAngles.x, 270, temp.transform.eulerAngles.z);
						StartCoroutine(TimedEvent(3.5f, "lungeChair", false, false));
					}
					
					//don't trigger this again
					gameObject.collider.isTrigger = false;
					// Turning off trigger mode and disabling the collider stops repeat firing
					// while keeping the object findable.
					gameObject.collider.enabled = false;
				}
				break;
			#endregion
			#region scenario 26 -- throw the candle to lure the Widow away
			case 25:
				if(gameObject.name.IndexOf("trigger_final") >= 0 && Vector3.Distance(Camera.main.transform.position, transform.position) <= 2) //character's made some ground
				{
					Vector3 spawnPos = GameObject.Find("startPoint").transform.position;
					
					Camera.main.gameObject.GetComponent<Init>().canThrow = true;
					
					// A widow is spawned only if none exists, and the candle prompt is shown only
					// in that case and only while the candle is lit.
					if(Camera.main.GetComponent<Init>().widowInstance == null)
					{
						Camera.main.GetComponent<Init>().widowAppear = true;
						Camera.main.GetComponent<Init>().SpawnWidow(false, new Vector3(spawnPos.x, 0.5f, spawnPos.z));
						Camera.main.GetComponent<Init>().widowInstance.GetComponent<WidowBehavior>().canTurnOnLights = false;
						
						if(Camera.main.GetComponent<EnvironmentFlashLight>().candleIsLit)
						{
							Camera.main.GetComponent<GUINotification>().NewNotification(new string[]{"Throw the candle!"});
						}
					}
					
					Destroy(gameObject);
				}
				break;
			#endregion
		}
	}
	#region TimedEvent
	
	/// <summary>
	/// Waits, clears coRoutineIsRunning, runs the action, then optionally increments the scenario
	/// and destroys this object. The increment still runs after an action destroys the object,
	/// because Unity defers Destroy to the end of the frame.
	/// </summary>
	IEnumerator TimedEvent(float wait, string action, bool nextScenario, bool incScenario)
	{
		yield return new WaitForSeconds(wait);
		coRoutineIsRunning = false;
		InvokedAction(action);
		if(incScenario)
		{
			Init.scenario ++;
			print("Scenario " + Init.scenario);
		}
		if(nextScenario) Destroy(gameObject);
	}
	
	/// <summary>
	/// Called by iTween through the oncomplete hook set in the scenario 3 hand move.
	/// </summary>
	public void OnComplete()
	{
		Camera.main.GetComponent<RotationMotor>().hand.SetActive(false);
	}
	
	/// <summary>
	/// Waits repeatRate seconds once, swaps material matId on obj to objectTextures[index], and
	/// turns on any monitor light child.
	/// </summary>
	IEnumerator SwitchMaterialsRepeat(GameObject obj, int matId, int index, float repeatRate, bool playSound, int sndIndex)
	{
		yield return new WaitForSeconds(repeatRate);
		obj.GetComponent<ObjectMaterial>().ObjectSetMaterial(matId, Camera.main.GetComponent<Init>().objectTextures[index], true);
		
		//enable any lights that may be attached to an object
		if(obj.transform.FindChild("monitor_light") != null) obj.transform.FindChild("monitor_light").gameObject.GetComponent<Light>().enabled = true;
		
		//also play a sound cue when the material switches
		if(playSound)
		{
			// Objects without an AudioSource switch silently instead of throwing.
			if(obj.GetComponent<AudioSource>() != null) obj.audio.PlayOneShot(Camera.main.GetComponent<Init>().sound[sndIndex]);
		}
	}
	
	void InvokedAction(string action)
	{
		switch(action)
		{
			case "sitdown":
				player.isLookingAt = true;
				// Records the trigger's position as the player's last position before sitting.
				player.myLastPosition = transform.position;
				player.sitSpeed = 1.5f;
				player.SitDown(player.sitSpeed);
				break;
			case "stopLookAt":
				player.isLookingAt = false;
				Init.cutScene = false;
				break;
			case "lungeChair":
				GameObject temp = GameObject.Find("bar_stool_moveable");
				
				if(temp.GetComponent<EnvironmentExplosiveForce>() == null)
				{
					EnvironmentExplosiveForce force = temp.AddComponent<EnvironmentExplosiveForce>();
					force.AddExplode(GameObject.Find("explosion_source1").transform, 5, 150);
				}
				break;
			case "doorknock_light_single":
				GameObject.Find("door_emergency").audio.PlayOneShot(Camera.main.GetComponent<Init>().sound[11]);
				// Queues the triple light knock 7 s later, which adds a second scenario increment.
				StartCoroutine(TimedEvent(7.0f, "doorknock_light_three_times", false, true));
				break;
			case "doorknock_light_three_times":
				GameObject.Find("door_emergency").audio.PlayOneShot(Camera.main.GetComponent<Init>().sound[13]);
				break;
			case "doorknock_hard_single":
				GameObject.Find("door_emergency").audio.PlayOneShot(Camera.main.GetComponent<Init>().sound[12]);
				StartCoroutine(TimedEvent(4.0f, "doorknock_hard_three_times", false, true));
				break;
			case "doorknock_hard_three_times":
				GameObject.Find("door_emergency").audio.PlayOneShot(Camera.main.GetComponent<Init>().sound[14]);
				// Ends the hard knock chain by removing this trigger.
				Destroy(gameObject);
				break;
		}
	}
	#endregion
}
