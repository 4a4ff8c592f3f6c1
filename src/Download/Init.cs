/*
 * Sets up and drives one play session of a first-person scene from a single component, which the
 * static helpers reach through the "Main Camera" object. Start reads the player's settings, fills
 * the dialogue strings, finds tagged scene objects and attaches door, drawer and highlight
 * components to them. Update then polls input, music fade and game-over each frame. Many other
 * methods are callbacks named in iTween hashes, popup options or coroutines, so their names must
 * stay as they are. Shared progress lives in static fields such as scenario, cluesFound and
 * badEnding; SaveGame writes it to PlayerPrefs and LoadGame rebuilds the scene from it.
 */
using System;
using System.Text;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Random = UnityEngine.Random;

/// <summary>
/// Holds the session state and the Inspector assets (sounds, textures, prefabs) that other
/// components look up through GameObject.Find("Main Camera").GetComponent&lt;Init&gt;().
/// </summary>
public class Init : MonoBehaviour{
	public static int buildVersion = 10;
	/// <summary>
	/// Flipped by F2 in Update; while true, OnGUI draws the how-to-play texture centred on screen.
	/// </summary>
	public bool toogleInfo;
	
	//Player settings
	public static int qualityLevel;
	/// <summary>
	/// Graphics flags read as 0 for off and any other value for on; most of the checks in this
	/// class test against 0 or 1.
	/// </summary>
	public static int useHalos;
	public static int invertYAxis;
	public static int useGlow;
	public static int useSSAO;
	public static int useBlur;
	/// <summary>
	/// Current music volume. MusicFadeOut lowers it during the intro and writes it to the
	/// AudioSource.
	/// </summary>
	public float audioVolume;
	private PlayerMove player;
	public AudioClip[] sound;
	public GUIStyle guiStyleDefault;
	public GUIStyle guiStyleEnding;
	public GUIStyle guiStyleNotification;
	public GUIStyle guiStyleTerminal;
	public GUIStyle guiStylePopup;
	public GUISkin guiSkinTerminal;
	public GameObject[] doors;
	public GameObject[] doorsOpen;
	public GameObject[] doorsLocked;
	public GameObject[] drawers;
	public Vector3 startPoint;
	/// <summary>
	/// Line sets per story step, filled by SetStrings and passed to StartDialogue; messagesScen_1
	/// opens the intro.
	/// </summary>
	public static string[] messagesScen_1;
	public static string[] messagesScen_2;
	public static string[] messagesScen_3;
	public static string[] messagesScen_4;
	public static string[] messagesScen_5;
	public static string[] messagesScen_6;
	public static string[] messagesScen_7;
	public static string[] messagesScen_8;
	public static string[] messagesScen_9;
	public static string[] messagesScen_10;
	public static string[] messagesScen_11;
	public static string[] messagesScen_12;
	/// <summary>
	/// Index-sensitive: PickupItem and DiscardItem use messagesNotifications[0], [1], [3] and [4],
	/// and GameEnding rebuilds messagesEnding before it picks one.
	/// </summary>
	public static string[] messagesExtras;
	public static string[] messagesNotifications;
	public static string[] messagesExit;
	public static string[] messagesEnding;
	/// <summary>
	/// Counts the intro lines advanced by IntroDialogueCo; it stops re-arming after three.
	/// </summary>
	private int introDialogueIndex = 0;
	public static bool hasLoadedGame;
	public static bool hasContinued;
	/// <summary>
	/// Story step counter shared across the game; TransportCamera raises it, SaveGame stores it,
	/// and LoadGame and TurnOnLights branch on its value.
	/// </summary>
	public static int scenario;
	public static int cluesFound;
	public static bool theEnd;
	public static bool canOpenExit;
	public static AudioClip endingNarratorSound;
	public static bool badEnding;
	public bool ending;
	public bool hasWarped;
	public bool robertsDoorOpen;
	/// <summary>
	/// SpawnWidow places a widow at a random spawn point only while this is true; placing one at a
	/// given position ignores it.
	/// </summary>
	public bool widowAppear = false;
	public bool canThrow;
	public bool hidingMode;
	public bool widowIsInView;
	public GameObject[] spawnPoints;
	public GameObject[] lightsAll;
	/// <summary>
	/// Indices into lightsAll that ControlLight has already switched; ResetLights replaces it with
	/// an empty list.
	/// </summary>
	public List<int> lightsDeactivated;
	/// <summary>
	/// One flag per hint index 0 to 4, cleared once that hint has been shown; index 5 has no flag
	/// and can show again.
	/// </summary>
	public bool[] showHint;
	public static bool hasLoggedOnComputer = false;
	public static bool cutScene;
	public static bool gameOver;
	public static bool intro = true;
	public static bool animationSequence;
	public static bool showActionCursor;
	public static int cursor = 0;

	/// <summary>
	/// The explicit values are never stored in saves: SaveGame writes the member names, and
	/// LoadGame parses them back by name.
	/// </summary>
	public enum inventoryItemsType{
		ROBERTS_KEY=0,
		FLASHLIGHT=1,
		MESSAGE_FROM_ROBERT1=2,
		MESSAGE_FROM_ROBERT2=3,
		MESSAGE_FROM_ROBERT3=4,
		MESSAGE_FROM_ROBERT4=5,
		MESSAGE_FROM_ROBERT5=6,
		MESSAGE_FROM_ROBERT6=7,
		BATTERY_HIGH=8,	
		BATTERY_LOW=9,
		EMERGENCY_KEY=10,
		ANDROID_MASCOT=11,
		CANDLE=12,
		ZIPPO=13,
		FIRE_EXTINGUISHER=14
	}
	private TwirlEffect twirl;
	/// <summary>
	/// Kept in step with inventoryItemsNames: the same index in both lists refers to one picked-up
	/// item.
	/// </summary>
	public List<inventoryItemsType> inventoryItems;
	public List<string> inventoryItemsNames;
	public static bool globalIsPickingUpItem;
	public int batteries;
	public float batteryLevel;
	public float batteryLevelTotal;
	public GameObject thunderObject;
	public GameObject fireObject;
	public GameObject fireInstance;
	public GameObject widowObject;
	public GameObject widowInstance;
	public GameObject[] notes;
	public GameObject flashLight;
	public GameObject emergencyKey;	
	public GameObject[] zippos;	
	public GameObject ballon;
	public Texture guiIconHand;
	public Texture guiSpaceIcon;
	public Texture guiLmbIcon;
	public Texture guiHideIcon;
	public Texture guiVignette;
	public Texture guiBlackedOut;
	public Texture2D guiBlackedOut2;
	public Texture guiCellphone;
	public Texture guiTerminalBg;
	public Texture guiPopup;
	public Texture guiSelector;
	public Texture guiHowToPlay;
	public Texture[] objectTextures;
	public GameObject GUILayer1 = null;
	public GameObject GUILayer2 = null;
	public GameObject GUILayer3 = null;
	
	/// <summary>
	/// Runs before Start whenever the component is enabled, so the highlighting system is ready
	/// before Start adds HighlightableObject components.
	/// </summary>
	private void OnEnable()
	{
		Highlighting.Init();
	} 
	
	/// <summary>
	/// Order matters here: SetStrings must run before any dialogue, and startPoint is read before
	/// its collider is switched off so the later warp can reuse it.
	/// </summary>
	void Start(){
		//Set settings:
		if(!Application.isEditor){
			GetSettings();
			Screen.lockCursor = true;
			Screen.showCursor = false;
		}else{
			useHalos = 1;
			useSSAO = 1;
			useGlow = 1;
			invertYAxis = 1;
			useBlur = 1;
		}

		QualitySettings.vSyncCount = 1;
		Screen.showCursor = false;
		
		// Collects every object tagged "dynamic_light" at start-up; ControlLight later indexes
		// into this array.
		lightsAll = GameObject.FindGameObjectsWithTag("dynamic_light");
		GUILayer1 = GameObject.Find("GUILayer1");
		GUILayer2 = GameObject.Find("GUILayer2");
		GUILayer3 = GameObject.Find("GUILayer3");

		// Five entries, for hint indices 0 to 4 in ShowHintsCo.
		showHint = new bool[]{true, true, true,true,true};

		//Fil strings into variables:
		SetStrings();
		
		//Var setup:
		inventoryItems = new List<inventoryItemsType>();
		// A fresh session starts at scenario 0 and in a cutscene; LoadGame overrides both later.
		Init.scenario = 0;
		Init.cutScene = true;
		this.player = this.transform.parent.GetComponent<PlayerMove>();
		this.gameObject.AddComponent<EnvironmentFlashLight>();
		this.twirl = Camera.main.GetComponent<TwirlEffect>();
		this.startPoint = GameObject.Find("startPoint").transform.position;
		GameObject.Find("startPoint").GetComponent<BoxCollider>().enabled = false;
		// The integer overload of Random.Range excludes the upper bound, so the thunder object
		// lands on whole-number coordinates x in -20..19, y in 5..14 and z in -30..4.
		Instantiate(this.thunderObject, new Vector3(Random.Range(-20, 20), Random.Range(5, 15), Random.Range(-30, 5)), Quaternion.identity);
		
		//Set clues in scene:
		notes = new GameObject[]{GameObject.FindGameObjectWithTag("note1"), GameObject.FindGameObjectWithTag("note2"), GameObject.FindGameObjectWithTag("note3"), GameObject.FindGameObjectWithTag("note4"), GameObject.FindGameObjectWithTag("note5"), GameObject.FindGameObjectWithTag("note6"), GameObject.FindGameObjectWithTag("note7")};		
		// Every zippo is found and then hidden below. ActivateZippo later reveals one at random,
		// so this array must stay filled even while the objects are inactive.
		zippos = GameObject.FindGameObjectsWithTag("zippo");
		//Disable notes:
		foreach(GameObject note in notes){
			// All seven notes start hidden. The array order follows the tags note1 to note7, so
			// index 5 is note6 and index 6 is note7.
			note.gameObject.SetActive(false);
		}
		//Enable first two notes:
		notes[5].SetActive(true);
		notes[6].SetActive(true);	
		
		
		foreach(GameObject zippo in zippos){
			zippo.gameObject.SetActive(false);
		}
				
		// Candidate positions for SpawnWidow's random placement.
		spawnPoints = GameObject.FindGameObjectsWithTag("spawn_point");
		// Found while still active, because GameObject.Find skips inactive objects; it is then
		// hidden until picked up.
		this.flashLight = GameObject.Find("flashlight");
		this.flashLight.SetActive(false);
		
		
		// Found before it is hidden for the same reason; LoadGame re-enables it through this
		// reference.
		this.emergencyKey = GameObject.Find("key2");
		this.emergencyKey.SetActive(false);

		//Door instance setup:
		doors = GameObject.FindGameObjectsWithTag("door_unlocked");
		doorsLocked = GameObject.FindGameObjectsWithTag("door_locked");
		doorsOpen = GameObject.FindGameObjectsWithTag("door_unlocked_open");
		drawers = GameObject.FindGameObjectsWithTag("drawer");
		// Each unlocked door gets a DoorInstance. Names that match the listed substrings, or
		// exactly "door_bathroom", swing around Vector3.up; all others keep DoorInstance's default
		// direction.
		foreach(GameObject door in doors){
			door.AddComponent<DoorInstance>();
			door.AddComponent<HighlightableObject>();

			if(door.name.IndexOf("left")>=0 || door.name.IndexOf("door_conference")>=0 || door.name.IndexOf("door_fridge_big")>=0
			   || door.name.IndexOf("door_cupboard_secondary_uppersingle")>=0 || door.name.IndexOf("door_cupboard_secondary_lowersingle")>=0
			   || door.name =="door_bathroom")
				door.gameObject.GetComponent<DoorInstance>().direction = Vector3.up;
			door.gameObject.GetComponent<DoorInstance>().easeType = iTween.EaseType.easeOutQuart;
		}
		// Doors tagged as already open get the same setup and are then opened through
		// OpenUnlockedDoor(1f) so they begin in the open state.
		foreach(GameObject door in doorsOpen){
			door.AddComponent<DoorInstance>();		
			door.AddComponent<HighlightableObject>();
			if(door.name.IndexOf("left")>=0)
				door.gameObject.GetComponent<DoorInstance>().direction = Vector3.up;
			door.gameObject.GetComponent<DoorInstance>().easeType = iTween.EaseType.easeOutQuart;
			door.gameObject.GetComponent<DoorInstance>().OpenUnlockedDoor(1f);
		}	
		// Locked doors only become highlightable, and "door_exit" is left out of even that.
		foreach(GameObject door in doorsLocked){	
			if(door.name!="door_exit")
			door.AddComponent<HighlightableObject>();
		}
		// Drawers need an AudioSource, so one is added if missing. A name containing both "right"
		// and "left" ends up with Vector3.left, because that check runs second.
		foreach(GameObject drawer in drawers){
			drawer.AddComponent<DrawerInstance>();
			drawer.AddComponent<HighlightableObject>();
			if (drawer.GetComponent<AudioSource>()==null)
				drawer.AddComponent<AudioSource>();
			if(drawer.name.IndexOf("right")>=0){
				drawer.gameObject.GetComponent<DrawerInstance>().direction = Vector3.right;
			}
			if(drawer.name.IndexOf("left")>=0){
				drawer.gameObject.GetComponent<DrawerInstance>().direction = Vector3.left;
			}
		}
	}	

	/// <summary>
	/// If a hint is already on screen, it is faded out and the new one waits 2 seconds; otherwise
	/// the new one is shown without delay.
	/// </summary>
	public void ShowHints(int index){
		if(this.gameObject.GetComponent<GUIHint>()!=null){
			this.gameObject.GetComponent<GUIHint>().FadeHide(0f);
			StartCoroutine(ShowHintsCo(index,2f));
		}else
			StartCoroutine(ShowHintsCo(index,0f));
	}
	
	/// <summary>
	/// After the wait, a hint is added only if no GUIHint exists on this object by then. Indices 0,
	/// 2 and 3 show the mouse icon, 1 and 4 show the space icon, and each is cleared in showHint
	/// after use. Index 5 shows the hide icon every time.
	/// </summary>
	private IEnumerator ShowHintsCo(int index,float wait){
		yield return new WaitForSeconds(wait);
		if(this.gameObject.GetComponent<GUIHint>()==null){
			if(index==0 && showHint[0]){
				this.gameObject.AddComponent<GUIHint>().ShowHint(guiLmbIcon);
				showHint[index] = false;
			}if(index==2 && showHint[2]){
				this.gameObject.AddComponent<GUIHint>().ShowHint(guiLmbIcon);
				showHint[index] = false;
			}if(index==3 && showHint[3]){
				this.gameObject.AddComponent<GUIHint>().ShowHint(guiLmbIcon);
				showHint[index] = false;
			}if(index==1 && showHint[1]){
				this.gameObject.AddComponent<GUIHint>().ShowHint(guiSpaceIcon);
				showHint[index] = false;
			}if(index==4 && showHint[4]){
				this.gameObject.AddComponent<GUIHint>().ShowHint(guiSpaceIcon);
				showHint[index] = false;
			}if(index==5){
				this.gameObject.AddComponent<GUIHint>().ShowHint(guiHideIcon);
			}
		}
	}
	
	
	/// <summary>
	/// Begins the intro. The first message set is queued with a 2 second delay, IntroDialogueCo
	/// advances lines on a timer, and two GUI layers fade the vignette and black-out textures.
	/// </summary>
	public void StartIntro(){
		//Destroy startscreen camera:
		GameObject.Find("PortalCamera").SetActive(false);
		
		animationSequence = true;
		StartDialogue(Init.messagesScen_1,true,0,2f,null,string.Empty);
		StartCoroutine("IntroDialogueCo");
		GUILayer1.GetComponent<GUIEffects>().NewDraw(guiVignette,true,new Rect(0f,0f,Screen.width,Screen.height),true,20f,6f,false,0);
		GUILayer2.GetComponent<GUIEffects>().NewDraw(guiBlackedOut,true,new Rect(0f,0f,Screen.width,Screen.height),false,5f,2f,true,6);
	}

	/// <summary>
	/// Re-arms itself by name every 7.5 seconds. NextMessage runs at 7.5, 15 and 22.5 seconds, and
	/// at 30 seconds the index is 3, so the chain ends.
	/// </summary>
	private IEnumerator IntroDialogueCo(){
		yield return new WaitForSeconds(7.5f);
		if(introDialogueIndex<3){
			IntroDialogue();
			introDialogueIndex+=1;
			StartCoroutine("IntroDialogueCo");
		}
	}

	void IntroDialogue(){
		Camera.main.GetComponent<GUIMessage>().NextMessage();
	}
	
	/// <summary>
	/// Runs each frame. It copies the static ending flag into the instance, fades the intro music,
	/// toggles highlighting, handles Escape and F2, and keeps GameOver running while gameOver is
	/// set.
	/// </summary>
	void Update(){
		this.ending = badEnding;

		// The fade runs only during the intro animation. MusicFadeOut clears intro when it
		// finishes, which stops further calls.
		if(Init.intro && Init.animationSequence && audioVolume > 0.0f)
			MusicFadeOut();

		// Highlighting stays on while ObjectInteract or DoorDetectAndOpen reports a target, or
		// while an item is being picked up, and is off otherwise.
		if(!this.GetComponent<ObjectInteract>().targetHit && !this.GetComponent<ObjectInteract>().isPickingUp && !this.GetComponent<DoorDetectAndOpen>().targetHit){
			this.gameObject.GetComponent<HighlightingEffect>().enabled = false;
		}else{
			this.gameObject.GetComponent<HighlightingEffect>().enabled = true;
		}

		if(Input.GetKeyUp(KeyCode.Escape)){
			// Escape closes an open terminal first. If no terminal is open, no popup is showing,
			// and neither the intro nor an animation is running, it opens an exit popup with a
			// random line from messagesExit and the callbacks GoToTitleScreen and ClosePopup on
			// this game object.
			if(Camera.main.GetComponent<GUITerminal>()!= null){
				Camera.main.GetComponent<GUITerminal>().CloseTerminal();
			}else if(Camera.main.GetComponent<GUIPopup>()==null && !Init.intro && !Init.animationSequence)
				Camera.main.gameObject.AddComponent<GUIPopup>().FormatOptions(messagesExit[Random.Range(0,Init.messagesExit.Length)],new string[]{"YES","NO"},new string[]{"GoToTitleScreen","ClosePopup"},new Vector2(128f,270f),this.gameObject);
		}
		if(Input.GetKeyUp(KeyCode.F2)){
			this.toogleInfo = !this.toogleInfo;
		}
		
		// GameOver is called once per frame for as long as the flag stays set, and each call
		// deepens the vignette.
		if(Init.gameOver){
			this.GameOver();
		}
		 
	}
	
	/// <summary>
	/// The "NO" callback of the exit popup; it removes the popup and locks and hides the cursor
	/// again.
	/// </summary>
	public void ClosePopup(){
		if(Camera.main.GetComponent<GUIPopup>()!=null)
			Destroy(Camera.main.GetComponent<GUIPopup>());
		Screen.lockCursor = true;
		Screen.showCursor = false;
	}
	
	/// <summary>
	/// Appends to both parallel lists and clears the global pickup flag. The notification suffix
	/// depends on the exact name: "Flashlight" gets the F key hint and "Candle" the throw hint, so
	/// a candle reads "Picked up Candle" followed by the throwable line.
	/// </summary>
	public void PickupItem(inventoryItemsType item,string itemName){
		inventoryItems.Add(item);
		inventoryItemsNames.Add(itemName);
		Init.globalIsPickingUpItem = false;
		//Show notification when Init.pickup item
		string extra = itemName=="Flashlight" ? Init.messagesNotifications[3] : string.Empty;
		extra = itemName=="Candle" ? Init.messagesNotifications[4] : extra;
		this.GetComponent<GUINotification>().NewNotification(new string[]{Init.messagesNotifications[0] + itemName + extra});
	}
	
	/// <summary>
	/// The item must be in the inventory, or IndexOf returns -1 and the list access throws. Only
	/// the first matching entry is removed from each list, so a duplicate keeps its other copies.
	/// </summary>
	public void DiscardItem(inventoryItemsType item){
		int id = inventoryItems.IndexOf(item);
		string itemName = inventoryItemsNames[id];
		inventoryItems.RemoveAt(inventoryItems.IndexOf(item));
		inventoryItemsNames.RemoveAt(id);
		this.GetComponent<GUINotification>().NewNotification(new string[]{Init.messagesNotifications[1] + itemName});
	}
	
	void OnGUI(){
		if(this.toogleInfo){
			GUI.DrawTexture(new Rect(Screen.width/2-256,Screen.height/2-306,512,612),guiHowToPlay);
		}
	}
	
	/// <summary>
	/// messagesEnding here embeds cluesFound as it is when Start runs; GameEnding rebuilds it with
	/// the current count.
	/// </summary>
	void SetStrings(){
		messagesScen_1 = new string[]{"Phew.. I'm exhausted.", "Time to check if the coffee's ready."};
		messagesScen_2 = new string[]{"I better get back to work."};
		messagesScen_3 = new string[]{"What's this?", "When did I type this?"};
		messagesScen_4 = new string[]{"There's something in the toilet."};
		messagesScen_5 = new string[]{"Robert's office...", "I wonder where he went?", "One day he's here, and suddenly just vanishes and stop coming to work."};
		messagesScen_6 = new string[]{"Devil in veil?", "Robert sure had some demons...", "Who is he talking about?"};
		messagesScen_7 = new string[]{"It's a note."};
		messagesScen_8 = new string[]{"A flashlight.", "Hmm, no batteries. I better look for some."};
		messagesScen_9 = new string[]{"A candle.", "Can be useful when the batteries runs out.", "I need a lighter though."};
		messagesScen_10 = new string[]{"A zippo.", "This can come in handy."};
		messagesScen_11 = new string[]{"I need to put that fire out if I want to get out!"};
		messagesScen_12 = new string[]{"I guess it's time to head home.", "...Thank you, Robert."};
		messagesExtras = new string[]{"I've had enough coffee for now.", "Not enough batteries.","My password? I had a note here somewhere...", "An Android figurine.", "An old vintage radio.", "What's up with my radio?"	,"Why does that song keep playing?", "Who was that on the phone?", "I need to put this fire out!"};
		messagesExit = new string[]{"Leaving already?", "Time to call it a day?", "Heading home so soon?", "Leaving already?\nI need that report by monday."};
		messagesNotifications = new string[]{"Picked up ", "Discarded ", "Used ", "\n(\"F\" key)", "\nThrowable when lit (\"LMB\")"};
		messagesEnding = new string[]{string.Format("You escaped the threat of the black widow.\n...Or did you?\n\n...However, you found\n{0} of the clues.",Init.cluesFound),
			string.Format("You survived the night and escaped the threat of the black widow.\n\n...However, you found\n{0} of the clues.",Init.cluesFound),
			 "You survived the night and escaped the threat of the black widow.\n\n...Unfortunately, you found\n0 of the clues.",
			"You escaped the threat of the black widow.\n...Or did you?\n...Unfortunately, you found\n0 of the clues."};
	}

	/// <summary>
	/// Delays the message set by the given number of seconds, then hands the lines, the event flag,
	/// the index, the object and the action name to the GUIMessage component on the main camera.
	/// </summary>
	public void StartDialogue(string[] msg,bool evt,int eventIndex,float wait,GameObject obj = null,string action = ""){
		StartCoroutine(CoStartDialogue(msg,evt,eventIndex,wait,obj,action));
	}

	private IEnumerator CoStartDialogue(string[] msg,bool evt,int eventIndex,float wait,GameObject obj,string action){
		yield return new WaitForSeconds(wait);
		Camera.main.GetComponent<GUIMessage>().NewMessages(msg,evt,eventIndex,obj,action);
	}

	/// <summary>
	/// Stops the game-over notification from being sent again on every frame GameOver runs.
	/// </summary>
	private bool triggerOnce;
	/// <summary>
	/// Each call disables noise and twirl, enables vignetting, and adds 2.5 to its intensity and
	/// 0.1 to its blur. From intensity 0, it reaches 200 after 80 calls. While intensity is at
	/// least 200 and below 210, each call starts GoToTitleScreenCo.
	/// </summary>
	public void GameOver(){
		Vignetting vignetteObj = this.GetComponent<Vignetting>();
		if(!triggerOnce){
			this.GetComponent<GUINotification>().NewNotification(new string[]{"Game over, man."});
			triggerOnce = true;
		}
		if(this.GetComponent<NoiseEffect>().enabled)
			this.GetComponent<NoiseEffect>().enabled = false;
		if(this.GetComponent<TwirlEffect>().enabled)
			this.GetComponent<TwirlEffect>().enabled = false;
		if(!this.GetComponent<Vignetting>().enabled)
			this.GetComponent<Vignetting>().enabled = true;
		cutScene = true;
		animationSequence = true;
		vignetteObj.intensity += 2.5f;
		vignetteObj.blur += 0.1f;
		
		if(vignetteObj.intensity>=200.0f && vignetteObj.intensity<210f){
			StartCoroutine("GoToTitleScreenCo");
		}
	}

	/// <summary>
	/// Picks one of four endings from badEnding and whether any clue was found, and stores the
	/// matching narrator clip. Bad ending with clues uses entry 0 and sound 38; good with clues
	/// uses 1 and 40; good with none uses 2 and 41; bad with none uses 3 and 39.
	/// </summary>
	public static string GameEnding(){
		string message = string.Empty;
		messagesEnding = new string[]{string.Format("You escaped the threat of the black widow...Or did you?\n...However, you found\n{0} of the clues.\nOne question remains: will you be back tomorrow?",Init.cluesFound),
			string.Format("You survived the night and escaped the threat of the black widow.\n...However, you found\n{0} of the clues.\nOne question remains: will you be back tomorrow?",Init.cluesFound),
			"You survived the night and escaped the threat of the black widow.\n...Unfortunately, you found\n no clues.\nOne question remains: will you be back tomorrow?",
			"You escaped the threat of the black widow...Or did you?\n...Unfortunately, you found\nno clues.\nOne question remains: will you be back tomorrow?"};
		
		//Set message:
		if(badEnding && cluesFound>0){
			message = messagesEnding[0];
			endingNarratorSound = GameObject.Find("Main Camera").GetComponent<Init>().sound[38];
		}else if(!badEnding && cluesFound>0){
			message = messagesEnding[1];
			endingNarratorSound = GameObject.Find("Main Camera").GetComponent<Init>().sound[40];
		}else if(!badEnding && cluesFound==0){
			message = messagesEnding[2];
			endingNarratorSound = GameObject.Find("Main Camera").GetComponent<Init>().sound[41];
		}else if(badEnding && cluesFound==0){
			message = messagesEnding[3];
			endingNarratorSound = GameObject.Find("Main Camera").GetComponent<Init>().sound[39];
		}
		return message;
	}

	/// <summary>
	/// Fades the screen to full black over 2 seconds; iTween then calls GameOutro on the "Main
	/// Camera" object.
	/// </summary>
	public void StartOutro(){
		iTween.CameraFadeAdd();
		FindAndChangeCameraFadeObjectLayer();	
		iTween.CameraFadeTo(iTween.Hash("amount", 1f, "time", 2f, "oncomplete", "GameOutro", "oncompletetarget", GameObject.Find("Main Camera").gameObject));		
	}

	/// <summary>
	/// Switches to an action camera by moving the MainCamera tag and disabling the original camera
	/// and listener, so Camera.main now resolves to the new camera. A bad ending uses ActionCamera3
	/// and threat clip 25; otherwise ActionCamera2 and widow clip 15 are used, looped.
	/// </summary>
	public void GameOutro(){
		this.audio.Stop();
		
		//Play ending threats:
		if(badEnding){
			AudioClip threatClip = GameObject.Find("Main Camera").GetComponent<Init>().sound[25];
			//Set factory camera outro:
			GameObject.Find("Main Camera").GetComponent<CameraAnimation>().actionCamera3.gameObject.SetActive(true);
			Camera.main.gameObject.tag = "Untagged";
			GameObject.Find("ActionCamera3").tag = "MainCamera";
			//Disable camera:
			GameObject.Find("Main Camera").GetComponent<Camera>().enabled=false;
			GameObject.Find("Main Camera").GetComponent<AudioListener>().enabled=false;
			
			Camera.main.audio.loop = true;
			Camera.main.audio.clip = threatClip;
			Camera.main.audio.Play();
			
			// These checks run after the tag swap, so they switch off SSAO or bloom on the new
			// action camera when the player has those effects turned off.
			if(useSSAO==0)
				Camera.main.GetComponent<SSAOEffect>().enabled = false;
			if(useGlow==0)
				Camera.main.GetComponent<BloomAndLensFlares>().enabled = false;
		}else{
			AudioClip widowAudio =  GameObject.Find("Main Camera").GetComponent<Init>().sound[15];
			GameObject.Find("Main Camera").GetComponent<CameraAnimation>().actionCamera2.gameObject.SetActive(true); //Set widow outro camera
			Camera.main.gameObject.tag = "Untagged";	
			GameObject.Find("ActionCamera2").tag = "MainCamera";//Set widow camera
			GameObject.Find("Main Camera").GetComponent<Camera>().enabled=false;
			GameObject.Find("Main Camera").GetComponent<AudioListener>().enabled=false;
			
			if(useSSAO==0)
				Camera.main.GetComponent<SSAOEffect>().enabled = false;
			if(useGlow==0)
				Camera.main.GetComponent<BloomAndLensFlares>().enabled = false;
			
			Camera.main.audio.clip = widowAudio;
			Camera.main.audio.loop= true;
			Camera.main.audio.Play();
		}
		Init.animationSequence = true;
	}
	
	/// <summary>
	/// Moves the fade overlay that iTween creates to layer 13, if it exists yet; StartOutro calls
	/// this right after CameraFadeAdd.
	/// </summary>
	public static void FindAndChangeCameraFadeObjectLayer(){
		GameObject cameraFade = GameObject.Find("iTween Camera Fade");
		if(cameraFade) cameraFade.layer = 13;
	}
	
	/// <summary>
	/// Waits 3 seconds, clears the game-over and cutscene flags, frees the cursor for the title
	/// menu, then loads the title scene.
	/// </summary>
	IEnumerator GoToTitleScreenCo(){
		yield return new WaitForSeconds(3f);
		Init.gameOver = false;
		Init.cutScene = false;
		Screen.lockCursor = false;
		Screen.showCursor = true;
		GoToTitleScreen();
	}
	
	public void GoToTitleScreen(){		
		Application.LoadLevel("titlescreen");
	}

	/// <summary>
	/// Any existing widow is destroyed first, so at most one instance is tracked. A random spawn
	/// also needs widowAppear. If nothing was created, the method returns before naming the widow
	/// and setting its target to the "Player" object.
	/// </summary>
	public void SpawnWidow(bool random,Vector3 pos){
		if(this.widowInstance!=null){
			Destroy(this.widowInstance);
			this.widowInstance = null;
		}
		if(random){
			if(this.widowAppear && this.widowInstance==null)
				this.widowInstance = Instantiate(this.widowObject,this.spawnPoints[Random.Range(0,this.spawnPoints.Length)].transform.position,Quaternion.identity) as GameObject;
		}else{
			this.widowInstance = Instantiate(this.widowObject,pos,Quaternion.identity) as GameObject;
		}
		if(this.widowInstance==null)
			return;
		this.widowInstance.gameObject.name = "widow";
		this.widowInstance.GetComponent<WidowBehavior>().targetTransform = GameObject.Find("Player").transform;
	}
	
	/// <summary>
	/// Missing keys fall back to 1 for the effect flags and to the current quality level. Turning
	/// an effect off here removes halo objects or destroys the effect components outright, unlike
	/// GameOutro, which only disables them.
	/// </summary>
	public void GetSettings(){
		Init.qualityLevel = (PlayerPrefs.HasKey("quality"))? PlayerPrefs.GetInt("quality") : QualitySettings.GetQualityLevel();
		Init.useHalos = (PlayerPrefs.HasKey("use_halos"))? PlayerPrefs.GetInt("use_halos"): 1;
		Init.useSSAO = (PlayerPrefs.HasKey("ssao"))? PlayerPrefs.GetInt("ssao") : 1;
		Init.useGlow = (PlayerPrefs.HasKey("glow"))? PlayerPrefs.GetInt("glow") : 1;
		Init.invertYAxis = (PlayerPrefs.HasKey("invert_y"))? PlayerPrefs.GetInt("invert_y") : 1;

		QualitySettings.SetQualityLevel(Init.qualityLevel);
		if(Init.useHalos==0){
			GameObject[] halos = GameObject.FindGameObjectsWithTag("halo");
			foreach(GameObject halo in halos){
				Destroy(halo);
			}
		}
		if(Init.useSSAO==0){
			Destroy(this.GetComponent<SSAOEffect>());
		}
		if(Init.useGlow==0){
			Destroy(this.GetComponent<BloomAndLensFlares>());
		}
	}
	
	/// <summary>
	/// With activate true, depth of field is enabled and its blur size and focus target are set.
	/// With activate false and the component still enabled, the focus is cleared and
	/// BlurBackgroundCo disables the component after 0.5 seconds.
	/// </summary>
	public void BlurBackground(bool activate, float blurSize,Transform target){
		bool triggerOnce = false;
		if(this.gameObject.GetComponent<DepthOfFieldScatter>()!=null && activate){
			this.gameObject.GetComponent<DepthOfFieldScatter>().enabled=true;
		}
		
		if(this.gameObject.GetComponent<DepthOfFieldScatter>().enabled){ 
			DepthOfFieldScatter doF = this.GetComponent<DepthOfFieldScatter>();
			doF.maxBlurSize = blurSize; 
			
			if(target!=null){
				doF.focalTransform = target;
			}
			if(!activate){ 
				doF.focalTransform=null; 
				if(!triggerOnce){
					StartCoroutine(BlurBackgroundCo(doF));
					triggerOnce=true;
				}
			} 
		}
	}
	
	private IEnumerator BlurBackgroundCo(Behaviour component){
		yield return new WaitForSeconds(0.5f);
		component.enabled=false;
	}
	
	public void ResetLights(){
		this.lightsDeactivated=new List<int>();
	}
	
	/// <summary>
	/// Picks a random index below lightsAll.Length - 2, so the last two lights in the array are
	/// never chosen. It switches that light and plays sound 18 if the light has an AudioSource. A
	/// repeated index retries by recursion, and the Count check ends the calls once every eligible
	/// index is used. For example, with 10 lights, indices 0 to 7 are eligible and calls stop after
	/// 8 lights.
	/// </summary>
	public void ControlLight(bool enable){
		if(this.lightsDeactivated.Count<this.lightsAll.Length-2){
			//pick numbers through non-static lights:
			int id = Random.Range(0,this.lightsAll.Length-2);
			if(!this.lightsDeactivated.Contains(id)){
				this.lightsDeactivated.Add(id);
				this.lightsAll[id].GetComponent<Light>().enabled = enable;
				if(this.lightsAll[id].GetComponent<AudioSource>()){
					this.lightsAll[id].audio.PlayOneShot(this.sound[18]);
				}
			}else{
				ControlLight(enable);
			}
		}
	}
	
	/// <summary>
	/// The scenario test holds for any scenario of 13 or more. Turning on also disables fog, while
	/// turning off leaves fog as it is; LoadGame sets fog itself afterwards.
	/// </summary>
	public void TurnOnLights(bool turnOn){
		if(turnOn){
			RenderSettings.fog = false;
		}
		
		if( (Init.scenario>=13 && Init.scenario< 25) || Init.scenario>=25){
			GameObject[] lightObjects = GameObject.FindGameObjectsWithTag("dynamic_light");
			foreach(GameObject obj in lightObjects){
				Behaviour light = obj.GetComponent("Light") as Behaviour;
				// The switch sound plays only when the light actually changes state.
				if(light.enabled!=turnOn){
					if(obj.GetComponent<AudioSource>())
						obj.audio.PlayOneShot(this.sound[18]);
				}	
				light.enabled = turnOn;
			}
			
			//toggle halos:
			if(useHalos==1){
				GameObject[] haloObjects = GameObject.FindGameObjectsWithTag("halo");
				foreach(GameObject obj in haloObjects){
					obj.renderer.enabled = turnOn;
				}
			}
		}
	}
	
	/// <summary>
	/// Reveals one random zippo from the set hidden in Start and makes it a rotatable pickup of
	/// type ZIPPO. It requires zippos to be non-empty.
	/// </summary>
	public void ActivateZippo(){
		int id = Random.Range(0, this.zippos.Length);
		this.zippos[id].gameObject.SetActive(true);
		this.zippos[id].gameObject.AddComponent<ObjectPickup>().itemName = "Zippo lighter";
		this.zippos[id].gameObject.GetComponent<ObjectPickup>().item = inventoryItemsType.ZIPPO;
		this.zippos[id].gameObject.GetComponent<ObjectPickup>().canRotate = true;
	}
	
	/// <summary>
	/// The onupdate target for the field-of-view tweens.
	/// </summary>
	public void AnimateFieldOfView(float newFov){
		Camera.main.fieldOfView = newFov;
	}
	
	public void WarpPortal(float duration){
		bool triggerOnce = false;
		if (!triggerOnce){
			StartCoroutine(WarpPortalCo(duration));
			triggerOnce = true;
		}
	}
	
	/// <summary>
	/// After 1.5 seconds, the twirl is reset and three tweens start. Angle 0 to 270 over the given
	/// duration ends in TransportCamera; radius goes to (50, 50) over the same time; field of view
	/// goes to 170 over half the time, then WarpOutCamera. With duration 4, the field of view peaks
	/// at 2 seconds and the transport happens at 4 seconds.
	/// </summary>
	private IEnumerator WarpPortalCo(float duration){
		yield return new WaitForSeconds(1.5f);
		bool applyWarp = false;
		this.twirl = Camera.main.GetComponent<TwirlEffect>();
		this.twirl.enabled = true;
		this.twirl.radius = new Vector2(0f,0f);
		this.twirl.angle = 0f;	
		
		if(this.twirl!=null && !applyWarp){
			Init.PlaySound(24);
			iTween.ValueTo(this.gameObject, iTween.Hash("name", "twirlCameraAngle", "from", this.twirl.angle,"to", 270, "time", duration, "onupdate", "WarpTwirlAngle", "onupdatetarget", this.gameObject, "oncomplete", "TransportCamera","oncompletetarget",this.gameObject,"easetype", iTween.EaseType.linear));
			iTween.ValueTo(this.gameObject, iTween.Hash("name", "twirlCameraRadius", "from", this.twirl.radius,"to", new Vector2(50, 50), "time", duration, "onupdate", "WarpTwirlRadius", "onupdatetarget", this.gameObject, "easetype", iTween.EaseType.linear));
			iTween.ValueTo(this.gameObject, iTween.Hash("from", Camera.main.fieldOfView, "to", 170, "time", duration/2, "onupdate", "AnimateFieldOfView", "onupdatetarget", this.gameObject, "oncomplete", "WarpOutCamera", "oncompletetarget",this.gameObject,"easetype", iTween.EaseType.easeInOutCubic));
			applyWarp = true;
		}		
	}
	
	/// <summary>
	/// Returns the field of view to 50 over 3 seconds after a 2 second delay.
	/// </summary>
	public void WarpOutCamera(){
		iTween.ValueTo(this.gameObject, iTween.Hash("from", Camera.main.fieldOfView, "to", 50, "time", 3, "delay", 2, "onupdate", "AnimateFieldOfView", "onupdatetarget", this.gameObject, "easetype", iTween.EaseType.easeInOutCubic));
	}
	
	/// <summary>
	/// Runs when the twirl angle tween ends. On the first warp only, it raises scenario and turns
	/// the startPoint collider, disabled in Start, back on as a trigger. It then unwinds the twirl
	/// over 2 seconds, and CancelTwirl turns the effect off.
	/// </summary>
	public void TransportCamera(){
		GameObject.Find("Player").transform.position = this.startPoint;
		if(!this.hasWarped){
			Init.scenario++;
			GameObject.Find("startPoint").GetComponent<BoxCollider>().enabled = true;
			GameObject.Find("startPoint").GetComponent<BoxCollider>().isTrigger = true;
			this.hasWarped = true;
		}
		Init.animationSequence = false;
		Init.cutScene = false;
		iTween.ValueTo(this.gameObject, iTween.Hash("name", "twirlCameraAngle", "from", this.twirl.angle,"to", 0, "time", 2, "onupdate", "WarpTwirlAngle", "onupdatetarget", this.gameObject, "oncomplete", "CancelTwirl","oncompletetarget", this.gameObject,"easetype", iTween.EaseType.linear));
		iTween.ValueTo(this.gameObject, iTween.Hash("name", "twirlCameraRadius", "from", this.twirl.radius,"to", new Vector2(0f, 0f), "time", 2, "onupdate", "WarpTwirlRadius", "onupdatetarget", this.gameObject, "easetype", iTween.EaseType.linear));
	}
	
	public void CancelTwirl(){
		Camera.main.GetComponent<TwirlEffect>().enabled = false;
	}
	
	/// <summary>
	/// onupdate targets for the twirl tweens. They do nothing if the twirl component is missing.
	/// </summary>
	public void WarpTwirlAngle(float newValue){
		if(this.twirl!=null){
			this.twirl.angle = newValue;
		}
	}
	
	public void WarpTwirlRadius(Vector2 newValue){
		if(this.twirl){
			this.twirl.radius = newValue;
		}
	}
	
	/// <summary>
	/// A static helper that plays sound[index] once on the "Main Camera" AudioSource, through the
	/// Init found there.
	/// </summary>
	public static void PlaySound(int index){
		GameObject.Find("Main Camera").audio.PlayOneShot(GameObject.Find("Main Camera").GetComponent<Init>().sound[index]);
	}
	
	/// <summary>
	/// Lowers the volume by 0.1 per second. Going from 1.0 to 0.1 takes about 9 seconds; the music
	/// then stops, its volume resets to 1 for later clips, and intro is cleared.
	/// </summary>
	public void MusicFadeOut(){
		if(this.audioVolume > 0.1f){
			this.audioVolume -= 0.1f * Time.deltaTime;
			this.audio.volume = this.audioVolume;
		}else{
			this.audio.Stop();
			this.audio.volume = 1f;
			Init.intro = false;
		}
	}

	/// <summary>
	/// Stores progress in PlayerPrefs. Inventory names and enum names are joined with a trailing
	/// comma each, so ["Flashlight", "Candle"] becomes "Flashlight,Candle,". Battery ids are
	/// space-separated and are written only while the flashlight is held and fewer than 4 batteries
	/// are in use.
	/// </summary>
	public void SaveGame(){
		PlayerPrefs.SetInt("Scenario",scenario);
		PlayerPrefs.SetInt("BadEnding",System.Convert.ToInt32(badEnding));
		
		PlayerPrefs.SetInt("Batteries",batteries);
		PlayerPrefs.SetFloat("BatteryLevel",this.GetComponent<EnvironmentFlashLight>().batteryLevel);
		PlayerPrefs.SetFloat("BatteryLevelTotal",this.GetComponent<EnvironmentFlashLight>().batteryLevelTotal);
		PlayerPrefs.SetFloat("xpos",this.player.myLastPosition.x);
		PlayerPrefs.SetFloat("ypos",this.player.myLastPosition.y);
		PlayerPrefs.SetFloat("zpos",this.player.myLastPosition.z);
		PlayerPrefs.SetInt("Clues",Init.cluesFound);
		
		//Save chairs pos_rot:
		PlayerPrefsX.SetVector3("chair1_pos",GameObject.Find("chair_standard_blue_moveable").transform.position);
		PlayerPrefsX.SetVector3("chair2_pos",GameObject.Find("bar_stool_moveable").transform.position);
		PlayerPrefsX.SetQuaternion("chair1_rot",GameObject.Find("chair_standard_blue_moveable").transform.rotation);
		PlayerPrefsX.SetQuaternion("chair2_rot",GameObject.Find("bar_stool_moveable").transform.rotation);
		
		PlayerPrefsX.SetBool("RobertsDoor",this.robertsDoorOpen);
		PlayerPrefsX.SetBool("PasswordNote",hasLoggedOnComputer);
		
		//Inventory items save and load:
		string newInventoryNames = string.Empty;
		foreach(string item in inventoryItemsNames){
			newInventoryNames += item + ",";
		}
		print ("Items to save: " + newInventoryNames);
		PlayerPrefs.SetString("InventoryItems",newInventoryNames);
		
		string newInventoryTypes = string.Empty;
		foreach(inventoryItemsType item in inventoryItems){
			newInventoryTypes += item.ToString() + ",";
		}
		print ("Item types to save: " + newInventoryTypes);
		PlayerPrefs.SetString("InventoryItemTypes",newInventoryTypes);

		if(inventoryItems.Contains(inventoryItemsType.FLASHLIGHT) && batteries<4){
			print ("saving batteries!");
			string batteriesLeft = string.Empty;
			foreach(int id in this.GetComponent<Batteries>().batteryId){
				batteriesLeft += id.ToString() + " ";
			}
			print ("Saved batteries: " + batteriesLeft);
			PlayerPrefs.SetString("BatteriesLeft",batteriesLeft);
		}
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// Clears the intro and cutscene flags, then restores the saved values and rebuilds the scene
	/// state from the scenario number. The steps depend on Start having already filled notes,
	/// zippos and emergencyKey.
	/// </summary>
	public void LoadGame(){
		Init.intro = false;
		Init.cutScene = false;
		Init.animationSequence = false;
		
		Init.scenario = PlayerPrefs.GetInt("Scenario",0);
		Init.badEnding = System.Convert.ToBoolean(PlayerPrefs.GetInt("BadEnding",0));

		this.batteries = PlayerPrefs.GetInt("Batteries",0);
		this.batteryLevel = PlayerPrefs.GetFloat("BatteryLevel",0f);
		this.batteryLevelTotal = PlayerPrefs.GetFloat("BatteryLevelTotal",0f);
		// GetFloat without a default returns 0 for a missing key, so a missing position puts the
		// player at the origin.
		float xpos = PlayerPrefs.GetFloat("xpos");
		float ypos = PlayerPrefs.GetFloat("ypos");
		float zpos = PlayerPrefs.GetFloat("zpos");
		Init.cluesFound = PlayerPrefs.GetInt("Clues");	
		
		GameObject.Find("chair_standard_blue_moveable").transform.position = PlayerPrefsX.GetVector3("chair1_pos");
		GameObject.Find("bar_stool_moveable").transform.position = PlayerPrefsX.GetVector3("chair2_pos");
		GameObject.Find("chair_standard_blue_moveable").transform.rotation = PlayerPrefsX.GetQuaternion("chair1_rot");
		GameObject.Find("bar_stool_moveable").transform.rotation = PlayerPrefsX.GetQuaternion("chair2_rot");
		
		this.robertsDoorOpen = PlayerPrefsX.GetBool("RobertsDoor");
		Init.hasLoggedOnComputer = PlayerPrefsX.GetBool("PasswordNote");
		
		// Reopens Robert's door by retagging it and calling OpenDoor. This needs the DoorInstance
		// component that Start only adds to doors that were already tagged unlocked.
		if(this.robertsDoorOpen){
			GameObject door = GameObject.Find("roberts_door");
			door.tag = "door_unlocked";
			door.GetComponent<DoorInstance>().OpenDoor();
		}
		
		//Move player to last known position:
		GameObject.FindGameObjectWithTag("Player").transform.position = new Vector3(xpos,ypos,zpos);
		GameObject radioObject = GameObject.FindGameObjectWithTag("radio").gameObject;
		// Gives the radio a random song delay from 45 to 79 seconds.
		radioObject.GetComponent<EnvironmentRadio>().delaySongPlay = Random.Range(45,80);

		//Inventory items save and load:
		inventoryItems = new List<inventoryItemsType>();
		inventoryItemsNames = new List<string>();
		string[] tmpInventoryNames = PlayerPrefs.GetString("InventoryItems").Split(',');
		string[] tmpInventoryType = PlayerPrefs.GetString("InventoryItemTypes").Split(',');
		// Enum.IsDefined drops the empty entry after the trailing comma and any unknown name, so
		// only valid types are parsed back.
		foreach(string item in tmpInventoryType){	
			if(Enum.IsDefined(typeof(inventoryItemsType), item)){
				inventoryItems.Add((inventoryItemsType)Enum.Parse(typeof(inventoryItemsType),item,true));
			}
		}
		foreach(string item in tmpInventoryNames){
			inventoryItemsNames.Add(item);
		}
		//the saved list ends with a separator:
		inventoryItemsNames.RemoveAt(inventoryItemsNames.Count-1);
		
		//Disable enable visuals:
		if(Init.scenario==4){
			Camera.main.GetComponent<RotationMotor>().hand2.SetActiveRecursively(true);
		}
		if(Init.scenario==11){
			GameObject.Find("dripp").audio.Play();
			GameObject.Find("dripp").particleEmitter.emit = true;
		}
		
		if(Init.scenario>=4){
			GameObject.Find("whiteboard_writing").renderer.enabled = true;
		}
		if(Init.scenario>=13){
			GameObject.Find("roberts_office_drawer1_drawer_small_left").tag = "drawer";
		}
		if(Init.scenario>=22){
			GameObject.Find("door_emergency2").gameObject.tag = "door_locked";
		}
		// At scenario 26, both extinguishers become rotatable pickups on layer 8 with a box
		// collider, unless they already have an ObjectPickup.
		if(Init.scenario==26){
			GameObject ext1 = GameObject.FindGameObjectWithTag("fire_extinguisher1");
			GameObject ext2 = GameObject.FindGameObjectWithTag("fire_extinguisher2");
			if(ext1.GetComponent<ObjectPickup>()==null){
				ext1.layer = 8;
				ext1.AddComponent<BoxCollider>();
				ext1.AddComponent<ObjectPickup>().item = inventoryItemsType.FIRE_EXTINGUISHER;
				ext1.GetComponent<ObjectPickup>().itemName = "Fire extinguisher";
				ext1.GetComponent<ObjectPickup>().canRotate = true;
				ext1.GetComponent<ObjectPickup>().zoomDistance = 0.45f;		
			}
			if(ext2.GetComponent<ObjectPickup>()==null){
				ext2.layer = 8;
				ext2.AddComponent<BoxCollider>();
				ext2.AddComponent<ObjectPickup>().item = inventoryItemsType.FIRE_EXTINGUISHER;
				ext2.GetComponent<ObjectPickup>().itemName = "Fire extinguisher";
				ext2.GetComponent<ObjectPickup>().canRotate = true;
				ext2.GetComponent<ObjectPickup>().zoomDistance = 0.45f;		
			}
		}
		//Handle toggling of lights:
		if(Init.scenario>=22){
			TurnOnLights(false);
			GameObject.FindGameObjectWithTag("radio").audio.Stop();
			RenderSettings.fog = true;
			Camera.main.audio.loop = true;
			Camera.main.audio.clip = this.sound[25];
			Camera.main.audio.Play();		
		}
		
		//Disable inventory item in game scene:
		int inventoryId = 0;
		// Matches inventory positions against note indices. The name must contain "Note from
		// Robert", the position must be below notes.Length - 1, and the note tagged "note3" is
		// skipped.
		foreach(string item in inventoryItemsNames){
			if(item.IndexOf("Note from Robert")>=0 && inventoryId<this.notes.Length-1){ //Exclude password note on blackboard
				GameObject.Find("roberts_office_drawer1_drawer_small_left").tag = "drawer";
				if(this.notes[inventoryId]!=null && this.notes[inventoryId].tag!="note3"){ //Another exclusion , we'll worry about the password note later
					this.notes[inventoryId].SetActive(false);
				}
			}
			inventoryId++;
		}
		
		//In case there's password note not found in inventory list:
		foreach(GameObject note in this.notes){
			note.SetActive(false); 
		}
		// notes[2] (tag note3) is shown only if the player has logged on to the computer, and it
		// is faded in when shown.
		this.notes[2].SetActive(hasLoggedOnComputer);
		if(hasLoggedOnComputer)
			this.notes[2].GetComponent<ObjectMaterial>().ObjectFade(0f,0f,"fadeIn");
		
		//Robert print-out:
		if(!inventoryItemsNames.Contains("Print-out")){
			this.notes[6].SetActive(true);	
		}
		//Carpet note
		if(!inventoryItemsNames.Contains("Note")){
			this.notes[5].SetActive(true);	
		}
		
		if(Init.scenario==13){
			GameObject roberts_note1 = Camera.main.GetComponent<Init>().notes[0]; 
			roberts_note1.SetActive(true);
			roberts_note1.AddComponent<ObjectPickup>().item = inventoryItemsType.MESSAGE_FROM_ROBERT1;
			roberts_note1.GetComponent<ObjectPickup>().canRotate = false;
		}
		
		//Disable triggers that have already been triggered:
		foreach(BoxCollider bc in GameObject.FindObjectsOfType(typeof(BoxCollider))){
			if(bc!=null && bc.gameObject.GetComponent<TriggerEvent>()){
				bc.gameObject.GetComponent<TriggerEvent>().Events(null);
			}
		}
		
		//hack for blocking FPS camera:
		Camera.main.transform.localPosition = Vector3.zero;
		Camera.main.transform.localScale = Vector3.one;
		
		//toggle hide/crouch:
		Camera.main.GetComponent<CameraAnimation>().arms[0].SetActive(false);
		Camera.main.GetComponent<CameraAnimation>().arms[1].SetActive(false);
		
		//Have candle and zippo:
		if(inventoryItems.Contains(inventoryItemsType.CANDLE)){
			GameObject.Destroy(GameObject.FindGameObjectWithTag("candle").gameObject);
			
			if(!inventoryItems.Contains(inventoryItemsType.ZIPPO)){
				ActivateZippo();
			}
		}
		
		// With all 4 batteries used, the saved levels go back onto the flashlight, the scene
		// batteries are removed, and the emergency key appears if it isn't held. With the
		// flashlight but fewer batteries, saved battery ids are read back before the batteries are
		// reactivated.
		if(this.batteries==4){
			EnvironmentFlashLight efl = Camera.main.GetComponent<EnvironmentFlashLight>();
			efl.batteryLevel = this.batteryLevel;
			efl.batteryLevelTotal = this.batteryLevelTotal;
			Camera.main.GetComponent<Batteries>().DestroyBatteries();
			
			if(!inventoryItems.Contains(inventoryItemsType.EMERGENCY_KEY)){
				Camera.main.GetComponent<Init>().emergencyKey.SetActive(true);
				GameObject emergencyKey = Camera.main.GetComponent<Init>().emergencyKey;
				emergencyKey.AddComponent<ObjectPickup>().item = inventoryItemsType.EMERGENCY_KEY;
				emergencyKey.GetComponent<ObjectPickup>().itemName = "Emergency key";
			}
		}else if(inventoryItems.Contains(inventoryItemsType.FLASHLIGHT)){
			if(this.GetComponent<Batteries>().batteries.Length<4){
				// The saved string ends with a space, so Split leaves an empty final entry. Only
				// the first Length - batteries - 2 entries are parsed, and the rest of batteryId
				// stays 0.
				string[] batteriesLeft = new string[0];
				int[] batteryId = new int[0];
				if(PlayerPrefs.HasKey("BatteriesLeft")){
					batteriesLeft = PlayerPrefs.GetString("BatteriesLeft").Split(' ');
					batteryId = new int[batteriesLeft.Length];
					for (int i=0;i<batteriesLeft.Length-this.batteries-2;i++){
						batteryId[i] = int.Parse(batteriesLeft[i]);
						print ("Battery id:" + batteriesLeft[i]);
					}
				}
				this.GetComponent<Batteries>().SetBatteries();
				this.GetComponent<Batteries>().ActivateBatteries(false,batteryId);
			}else{
				this.GetComponent<EnvironmentFlashLight>().batteryLevel = this.batteryLevel;	
			}				
		}else{
			this.GetComponent<Batteries>().SetBatteries();
		}
		
		print ("Loaded scenario: " + Init.scenario);
		// hasContinued stays true for one second until DelayedLoadUpdate clears it, and the
		// start-screen camera is disabled at the same time.
		StartCoroutine(DelayedLoadUpdate());
		Init.hasLoadedGame = false;
		Init.hasContinued = true;
	}
	
	private IEnumerator DelayedLoadUpdate(){
		yield return new WaitForSeconds(1f);
		Init.hasContinued = false;
		GameObject.Find("PortalCamera").SetActive(false);
	}
}
