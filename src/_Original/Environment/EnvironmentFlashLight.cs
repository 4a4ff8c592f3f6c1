/*
 * Runs the player's hand-held lights: a flashlight that drains a battery value while it is on, and
 * a candle lit with a zippo once the battery is empty. On F, with the flashlight in inventory,
 * four batteries and charge left, Update toggles the flashlight arm and starts an iTween value
 * tween that counts batteryLevel down through DecreaseBattery. When the candle and zippo are both
 * held, no charge is left and no fire exists, the same key lowers the flashlight and toggles the
 * candle arm instead. Arm moves chain through iTween oncomplete callbacks (LightCandle,
 * ActivateFlame, OnFlameComplete, OnComplete), so an arm is hidden only after it has finished
 * moving down. Below half charge Update schedules random-length blinks, and FireFlashLight sends a
 * delayed message and then clears the fire flag that blocks repeats.
 */
using UnityEngine;
using System.Collections;

public class EnvironmentFlashLight : MonoBehaviour {
	
	private Init initObj;
	private PlayerMove player;
	
	/// <summary>
	/// Toggle state of the flashlight; OnComplete reads it to decide whether to hide the arm after
	/// it moves down.
	/// </summary>
	public bool flashlightOn;
	public bool candlelightOn;
	/// <summary>
	/// Set from outside by EnvironmentThrowObject.OnCompleteHandThrow; once true, the candle branch
	/// in Update no longer runs.
	/// </summary>
	public bool candleIsThrown;
	/// <summary>
	/// True while a FireFlashLight coroutine is pending, so the notification and the dead-battery
	/// branches cannot start a second one.
	/// </summary>
	public bool fire;
	/// <summary>
	/// Current spotlight state while blinking; each BlinkLightCo call inverts it, so repeated calls
	/// flicker the light.
	/// </summary>
	public bool blink;
	public bool candleIsLit;
	private float blinkDelay;
	/// <summary>
	/// True while a blink is waiting, so Update schedules at most one blink at a time.
	/// </summary>
	public bool isBlinking;
	/// <summary>
	/// Set once when the charge runs out while the light is on, so the dead-battery branch runs
	/// only once.
	/// </summary>
	public bool batteryDead;
	
	/// <summary>
	/// Remaining charge; it also sets how long the drain tween runs: a level of 40 drains in 40 *
	/// 1.1 = 44 seconds.
	/// </summary>
	public float batteryLevel;
	/// <summary>
	/// Full-charge reference for the blink thresholds; it is not assigned in this class.
	/// </summary>
	public float batteryLevelTotal;
	
	public GameObject flashLight;
	public GameObject candleArm;
	public GameObject zippoArm;
	
	// Use this for initialization
	void Start () {
		
		// Start needs the main camera to carry Init and RotationMotor and an object tagged Player
		// to exist; hand3, hand4 and hand5 become the three arms.
		initObj = Camera.main.GetComponent<Init>();
		player = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerMove>();
		flashLight = Camera.main.GetComponent<RotationMotor>().hand3;
		candleArm = Camera.main.GetComponent<RotationMotor>().hand4;
		zippoArm = Camera.main.GetComponent<RotationMotor>().hand5;
		
		// All arms start hidden and are shown only when toggled on.
		flashLight.gameObject.SetActive(false);
		candleArm.gameObject.SetActive(false);
		zippoArm.gameObject.SetActive(false);
		
	}
	
	// Update is called once per frame
	void Update () {
		
		// FLASHLIGHT
		if(Input.GetKeyUp(KeyCode.F) && !player.isLookingAt)
		{
			// FLASHLIGHT
			if(initObj.inventoryItems.Contains(Init.inventoryItemsType.FLASHLIGHT))
			{
				// The flashlight works only with exactly four batteries and some charge; any other
				// case falls through to the notification branch.
				if(initObj.batteries == 4 && batteryLevel > 0)
				{
					// Turn light on
					flashlightOn = !flashlightOn;
					if(flashlightOn)
					{
						flashLight.SetActive(true); 
						
						// No blinking at first, being lit
						if(batteryLevel > 0) 
						{
							SetLightActive(true);
							// The tween is named so it can be stopped by name. It runs linearly
							// from the current level to zero, and each update writes the value
							// back through DecreaseBattery, so turning the light off and on
							// resumes from the charge that is left.
							iTween.ValueTo(gameObject, iTween.Hash("name", "decreaseBattery", "from", batteryLevel, "to", 0,  "time", batteryLevel * 1.1f, "onupdate", "DecreaseBattery", "onupdatetarget", gameObject, "oncomplete", "DecreaseBatteryComplete", "oncompletetarget", gameObject, "easetype", iTween.EaseType.linear));
						}
						else
						{
							SetLightActive(false); 
						}
						
						// Raises the arm by 0.24 local units; the lowering moves use the same
						// offset, so the two cancel out.
						iTween.MoveTo(flashLight, iTween.Hash("position", new Vector3(flashLight.transform.localPosition.x, flashLight.transform.localPosition.y + 0.24f, flashLight.transform.localPosition.z), "speed", 0.25f, "easetype", iTween.EaseType.easeOutQuart, "islocal", true));
					}
					else
					{
						try{// catch potential iTween error if the itween is decreasing while the light is off. Rare but it happens
							// Stopping the drain tween freezes batteryLevel at its current value
							// while the light is off.
							iTween.StopByName(gameObject, "decreaseBattery");
						}
						catch(System.Exception e){if(Application.isEditor)print("Flashlight: "+e);}// if we can't kill the battery iTween then we must be out of battery
						
						// The arm is lowered, and then hidden by OnComplete, only if charge
						// remains; with no charge it stays up until the candle branch lowers it.
						if(batteryLevel > 0) 
							iTween.MoveTo(flashLight, iTween.Hash("position", new Vector3(flashLight.transform.localPosition.x, flashLight.transform.localPosition.y - 0.24f, flashLight.transform.localPosition.z), "speed", 0.25f, "easetype", iTween.EaseType.easeOutQuart, "oncomplete", "OnComplete", "oncompletetarget", gameObject, "islocal", true));
					
						// Lets a new blink be scheduled the next time the light is on.
						isBlinking = false;
					}
				}
				else
				{
					// The notification shows only when none is pending and the player holds
					// neither the candle nor the zippo.
					if(!fire && !initObj.inventoryItems.Contains(Init.inventoryItemsType.CANDLE) && !initObj.inventoryItems.Contains(Init.inventoryItemsType.ZIPPO))
					{
						// After one second, sends NewNotification to this object with
						// messagesExtras[1] as its string array.
						StartCoroutine(FireFlashLight(1f, "NewNotification", new string[]{Init.messagesExtras[1]}, new bool[0]));
						fire = true;
					}				
				}
			}
			
			// This is when flashlight batteries are null OR when flashlight is not in inventory
			if(initObj.inventoryItems.Contains(Init.inventoryItemsType.CANDLE) && initObj.inventoryItems.Contains(Init.inventoryItemsType.ZIPPO) && batteryLevel <= 0 && !candleIsThrown 
				&& Camera.main.GetComponent<Init>().fireInstance == null && Init.scenario < 26)
			{
				// CANDLEY LIGHT
				candlelightOn = !candlelightOn;
				// Set to 1.5 seconds when the flashlight arm must go down first; only the
				// already-lit path uses it as the raise delay.
				float candleTurnDelay = 0f;
				
				// True whenever the flashlight arm is on or still visible.
				if(flashlightOn || (flashLight.activeInHierarchy && !flashlightOn))
				{
					candleTurnDelay = 1.5f;
					iTween.MoveTo(flashLight, iTween.Hash("position", new Vector3(flashLight.transform.localPosition.x, flashLight.transform.localPosition.y - 0.24f, flashLight.transform.localPosition.z), "speed", 0.25f, "easetype", iTween.EaseType.easeOutQuart, "oncomplete", "OnComplete", "oncompletetarget", gameObject, "islocal", true));
				}
				// Forcing the flag off makes OnComplete hide the flashlight arm after it goes
				// down.
				flashlightOn = false;
				
				
				if(candlelightOn)
				{
					candleArm.SetActive(true);
					if(candleIsLit) 
					{
						// A lit candle shows its flame at once and is raised without the zippo.
						candleArm.transform.FindChild("candle").transform.FindChild("FireTorch").gameObject.SetActive(true);
						iTween.MoveTo(candleArm, iTween.Hash("position", new Vector3(candleArm.transform.localPosition.x, candleArm.transform.localPosition.y + 0.18f, candleArm.transform.localPosition.z), "delay", candleTurnDelay, "speed", 0.25f, "easetype", iTween.EaseType.easeOutQuart, "islocal", true));
					}
					else
					{
						// An unlit candle brings up the zippo too, and LightCandle runs once the
						// candle arm is in place.
						zippoArm.SetActive(true);
						iTween.MoveTo(candleArm, iTween.Hash("position", new Vector3(candleArm.transform.localPosition.x, candleArm.transform.localPosition.y + 0.18f, candleArm.transform.localPosition.z), "speed", 0.25f, "easetype", iTween.EaseType.easeOutQuart, "oncomplete", "LightCandle", "oncompletetarget", gameObject, "islocal", true));
					}
				}
				else
				{
					// Lowers the candle arm; because candlelightOn is now false, OnComplete then
					// hides it.
					iTween.MoveTo(candleArm, iTween.Hash("position", new Vector3(candleArm.transform.localPosition.x, candleArm.transform.localPosition.y - 0.18f, candleArm.transform.localPosition.z), "speed", 0.25f, "easetype", iTween.EaseType.easeOutQuart, "oncomplete", "OnComplete", "oncompleteparams", false, "oncompletetarget", gameObject, "islocal", true));
				}
			}
		}

		// FLASHLIGHT BATTERY STATUS
		if(flashlightOn && batteryLevel > 0)
		{
			// Blinks get faster as charge falls. With a total of 100, a level of 40 (between a
			// half and a third) waits 0.4 to 0.8 s, a level of 30 waits 0.3 to 0.6 s and a level
			// of 20 waits 0.1 to 0.4 s.
			if(batteryLevel < (batteryLevelTotal/2) && batteryLevel > (batteryLevelTotal/3) && !isBlinking)
				blinkDelay = Random.Range(0.4f, 0.8f);
			else if(batteryLevel < (batteryLevelTotal/3) && batteryLevel > (batteryLevelTotal/4) && !isBlinking)
				blinkDelay = Random.Range(0.3f, 0.6f);
			else if(batteryLevel < (batteryLevelTotal/4) && batteryLevel > 0 && !isBlinking)
				blinkDelay = Random.Range(0.1f, 0.4f);
			
			
			// BlinkLight sets isBlinking, so no new blink is scheduled until BlinkLightCo has
			// flipped the light.
			if(batteryLevel > 0 && batteryLevel < (batteryLevelTotal/2) && !isBlinking)
				BlinkLight(blinkDelay);
		}
		else if(flashlightOn && batteryLevel <= 0 && !batteryDead && !fire)
		{
			// When the charge hits zero with the light on, the spotlight is switched off after 0.1
			// s through SetLightActive(false), and batteryDead and fire stop this from repeating.
			blink = false;
			StopCoroutine("BlinkLight");
			StartCoroutine(FireFlashLight(0.1f, "SetLightActive", new string[0], new bool[]{false}));
			batteryDead = true;
			fire = true;
		}
	}
	
	/// <summary>
	/// Called by the drain tween on each update with the interpolated value.
	/// </summary>
	public void DecreaseBattery(float newValue)
	{
		batteryLevel = newValue;
	}
	
	public void LightCandle()
	{
		// Runs when the unlit candle arm finishes rising. An AudioSource is added if missing,
		// because this call and the later zippo sounds play through it.
		Transform zippoCase = zippoArm.transform.FindChild("zippo_lighter");
		if(zippoCase.gameObject.GetComponent<AudioSource>() == null)
		{
			zippoCase.gameObject.AddComponent<AudioSource>();
		}
		zippoCase.gameObject.audio.PlayOneShot(Camera.main.GetComponent<Init>().sound[27]);
		
		// Raises the zippo 0.26 units; when it arrives, ActivateFlame lights the candle.
		iTween.MoveTo(zippoArm, iTween.Hash("position", new Vector3(zippoArm.transform.localPosition.x, zippoArm.transform.localPosition.y + 0.26f, zippoArm.transform.localPosition.z), "speed", 0.25f, "easetype", iTween.EaseType.easeOutQuart, "oncomplete", "ActivateFlame", "oncompletetarget", gameObject, "islocal", true));
		// Set now, so later toggles take the lit path and skip the zippo.
		candleIsLit = true;
	}
	
	public void DecreaseBatteryComplete()
	{					
		// Runs when the drain tween ends; the message and the light-off happen only if the charge
		// really is zero.
		if(batteryLevel <= 0)
		{
			blink = false;
			GetComponent<GUINotification>().NewNotification(new string[]{"Battery depleted."});
			SetLightActive(false);
		}
		try{// catch potential iTween error if the itween is decreasing while the light is off. Rare but it happens
			iTween.StopByName(gameObject, "decreaseBattery");
		}
		catch(System.Exception e){if(Application.isEditor)print("Flashlight: "+e);}// if we can't kill the battery iTween then we must be out of battery
	}
	
	private void BlinkLight(float delay)
	{
		// The flag is set even if no coroutine starts; Update calls this only with the light on
		// and charge left.
		isBlinking = true;
		if(flashlightOn && batteryLevel > 0)
		{
			StartCoroutine(BlinkLightCo(delay));
		}
	}
	
	private IEnumerator BlinkLightCo(float delay)
	{
		yield return new WaitForSeconds(delay);
		if(flashlightOn && batteryLevel > 0)
		{
			blink = !blink;
			isBlinking = false;
			SetLightActive(blink);
		}
	}
	
	public void SetLightActive(bool active)
	{
		// Depends on the child path flashlight/Spotlight under the flashlight arm.
		flashLight.transform.FindChild("flashlight").transform.FindChild("Spotlight").gameObject.SetActive(active);
	}
	
	public void ActivateFlame()
	{
		// Plays the zippo sound and shows the flame. It also adds EnvironmentThrowObject, which
		// makes the candle throwable from now on.
		zippoArm.transform.FindChild("zippo_lighter").gameObject.audio.PlayOneShot(Camera.main.GetComponent<Init>().sound[28]);
		Transform candleFlame = candleArm.transform.FindChild("candle").transform.FindChild("FireTorch");
		candleArm.transform.FindChild("candle").gameObject.AddComponent<EnvironmentThrowObject>();
		candleFlame.gameObject.SetActive(true);
		// Lowers the zippo after half a second; OnFlameComplete then hides it.
		iTween.MoveTo(zippoArm, iTween.Hash("position", new Vector3(zippoArm.transform.localPosition.x, zippoArm.transform.localPosition.y - 0.26f, zippoArm.transform.localPosition.z), "delay", 0.5f, "speed", 0.25f, "easetype", iTween.EaseType.easeOutQuart, "oncomplete", "OnFlameComplete", "oncompletetarget", gameObject, "islocal", true));
	}
	
	public void OnFlameComplete()
	{
		zippoArm.transform.FindChild("zippo_lighter").gameObject.audio.PlayOneShot(Camera.main.GetComponent<Init>().sound[29]);
		zippoArm.SetActive(false);
	}
	
	public void OnComplete()
	{
		// Shared end-of-move callback that hides each arm only when its toggle is off, so an arm
		// switched back on mid-move stays visible.
		if(flashLight.activeInHierarchy && !flashlightOn)
		{
			flashLight.SetActive(false);
		}
		if(candleArm.activeInHierarchy && !candlelightOn)
		{
			candleArm.SetActive(false);
		}
	}
	
	private IEnumerator FireFlashLight(float wait, string method, string[] args, bool[] args2)
	{
		yield return new WaitForSeconds(wait);
		// Sends the message to this object: a non-empty string array goes as one argument, a bool
		// array of exactly one element sends that bool. For example, (0.1f, "SetLightActive", {},
		// {false}) calls SetLightActive(false).
		if(args.Length > 0)
			SendMessage(method, args);
		if(args2.Length == 1)
			SendMessage(method, args2[0]);
		fire = false;
	}
}
