/*
 * Each frame, while no animation sequence, cut scene or intro is flagged in Init, a ray is cast
 * forward from this transform for rayCastHitObject units against layer 8 only. A hit counts unless
 * the collider's parent holds a closed drawer or door; a counted hit is highlighted yellow and the
 * shared action cursor flags in Init are set. On a left click with no pickup under way and no
 * queued dialogue, the hit collider's tag picks a scenario action: dialogues, background blur,
 * ObjectPickup setup, terminals, lights, or a camera swap. Coroutines run delayed follow-ups, and
 * Start must have cached the player, Init and GUIMessage references before Update uses them.
 */
using UnityEngine;
using System.Collections;

public class ObjectInteract : MonoBehaviour {

    private Init initObj;
    private PlayerMove player;
    /// <summary>
    /// Dialogue component on the main camera; clicks are accepted only while its messageList is
    /// empty.
    /// </summary>
    private GUIMessage dialogues;

    public Quaternion startingRotation;
    /// <summary>
    /// Gates sitting in the chair: cleared when the player sits and set back by the CanInteract
    /// coroutine one second later.
    /// </summary>
    public bool canInteract;
    /// <summary>
    /// Set by every pickup case; while it is true the click branch in Update is skipped entirely.
    /// </summary>
    public bool isPickingUp;
    /// <summary>
    /// Whether this frame's ray hit something usable; it keeps its last value on frames where the
    /// ray logic is skipped.
    /// </summary>
    public bool targetHit;
    /// <summary>
    /// Reach of the interaction ray in world units.
    /// </summary>
    public float rayCastHitObject = 1f;
    /// <summary>
    /// Blur strength handed to Init.BlurBackground when an item is brought up close.
    /// </summary>
    public float blurAmount = 10f;
    /// <summary>
    /// Scratch reference reused by several cases; nothing in it is expected to survive between
    /// clicks.
    /// </summary>
    private GameObject temp;
    /// <summary>
    /// 1 &lt;&lt; 8 = 256, a mask with only layer 8 set, so the ray ignores every other layer; the
    /// note4 case moves the candle onto layer 8 to make it reachable.
    /// </summary>
    private int layerMask = 1 << 8;

    /// <summary>
    /// Makes the coffee maker hint appear once per lifetime of this component.
    /// </summary>
    private bool objectHintShown = false;

	void Start () 
	{
		// Assumes this object has a parent carrying PlayerMove; the chair and screen cases read
		// and write its seating and position state.
		player = transform.parent.GetComponent<PlayerMove>();
		// Init on this same object, used for objectTextures and hidingMode; most other calls go to
		// the Init on the main camera instead.
		initObj = this.GetComponent<Init>();
        canInteract = true;
        dialogues = Camera.main.GetComponent<GUIMessage>();
	}
	
	void Update () 
	{
        // only the editor can do this for troubleshooting
        if (Application.isEditor){
            // Red ray drawn at full reach each frame in the editor; the green ray below is drawn
            // over it when something is hit.
            Debug.DrawRay(transform.position, transform.forward * rayCastHitObject, Color.red);
        }

        RaycastHit hit;
        Transform target = null;

        // All targeting and click handling pauses while any scripted sequence runs, so cases that
        // set cutScene or animationSequence also stop further interaction on later frames.
        if (!Init.animationSequence && !Init.cutScene && !Init.intro)
        {
            if (Physics.Raycast(transform.position, transform.forward, out hit, rayCastHitObject, layerMask))
            {
                // only the editor can do this for troubleshooting
                if (Application.isEditor)
                {
                    Debug.DrawRay(transform.position, transform.forward * rayCastHitObject, Color.green);
                }

                // A collider whose parent holds a DrawerInstance counts only while that drawer is
                // open, so contents of a closed drawer cannot be targeted through it.
                if (hit.collider.transform.parent && hit.collider.transform.parent.GetComponent<DrawerInstance>())
                {
                    if (hit.collider.transform.parent.GetComponent<DrawerInstance>().isOpen)
                    {
                        targetHit = true;
                        target = hit.collider.transform;
                    }
                    else
                    {
                        targetHit = false;
                    }
                }
                else if (hit.collider.transform.parent && hit.collider.transform.parent.GetComponent<DoorInstance>())
                {
                    // Same rule for doors: a DoorInstance parent must be open for the hit to
                    // count.
                    if (hit.collider.transform.parent.GetComponent<DoorInstance>().isOpen)
                    {
                        targetHit = true;
                        target = hit.collider.transform;
                    }
                    else
                    {
                        targetHit = false;
                    }
                }
                else
                {
                    // Any other layer 8 collider always counts.
                    targetHit = true;
                    target = hit.collider.transform;
                }
            }
            else
            {
                targetHit = false;
            }

            if (targetHit)
            {
                if(target != null)
                {
                    // The highlight is requested every frame the object stays in view; objects
                    // without HighlightableObject are still usable, just not lit.
                    HighlightableObject highLightObj = target.GetComponent<HighlightableObject>();

                    if (highLightObj != null)
                    {
                        highLightObj.On(Color.yellow);
                    }

                    // Reads the tag from the same hit; hint index 3 is shown through the Init on
                    // this object, once only thanks to objectHintShown.
                    if(!objectHintShown && hit.collider.tag == "coffee_maker")
                    {
                        //hints[3]
                        this.gameObject.GetComponent<Init>().ShowHints(3);
                        objectHintShown = true;
                    }
                }

                // The action cursor (cursor 1) is shown only while no GUITerminal is open on the
                // main camera, so an open terminal hides it even when aiming at something.
                if (Camera.main.gameObject.GetComponent<GUITerminal>() == null && !Init.animationSequence)
                {
                    Init.showActionCursor = true;
                    Init.cursor = 1; // action
                }
                else
                {
                    Init.showActionCursor = false;
                }

                // The sequence flags are checked again here because the highlighting above may
                // have run in the same frame a flag changed elsewhere; the click also needs an
                // empty dialogue queue and no pickup in progress.
                if (!Init.animationSequence && !Init.cutScene && !Init.intro && Input.GetMouseButtonDown(0) && !isPickingUp && dialogues.messageList.Count==0)
                {
                    // -----------------------------------------------------------------
                    // ----------------------- GRAB REACH ITEMS ------------------------
                    // -----------------------------------------------------------------
                    switch (hit.collider.tag)
                    {
                        // Coffee maker: scenario 2 plays its dialogue with a scripted hand move,
                        // scenario 3 or later shows one info line, and scenarios below 2 do
                        // nothing.
                        case "coffee_maker":

                            // starting message: logOff 1:
                            if (Init.scenario == 2)
                            {
                                // Setting animationSequence here makes the check at the top of the
                                // ray logic skip it on following frames.
                                Init.animationSequence = true;
                                Camera.main.GetComponent<Init>().StartDialogue(Init.messagesScen_2, true, 0, 0, null, "default");

                                // stop smoke from coffee cup and change screen
                                temp = GameObject.Find("CoffeeSmokeSystem");
                                // Stops the legacy particle emitter on the cup; particles already
                                // emitted finish on their own.
                                temp.particleEmitter.emit = false;
                                temp = GameObject.Find("my_screen");
                                // Material slot 2 of the player's screen gets texture 1 from Init,
                                // unlit.
                                temp.GetComponent<ObjectMaterial>().ObjectSetMaterial(2, initObj.objectTextures[1], false);
                                Camera.main.GetComponent<RotationMotor>().hand.SetActive(true);
                                // The hand is raised 0.18 units along its local y at speed 1 with
                                // linear easing; islocal makes iTween move in the parent's space,
                                // matching the localPosition values read here.
                                iTween.MoveTo(Camera.main.GetComponent<RotationMotor>().hand, iTween.Hash("position", new Vector3(Camera.main.GetComponent<RotationMotor>().hand.transform.localPosition.x, Camera.main.GetComponent<RotationMotor>().hand.transform.localPosition.y + 0.18f, Camera.main.GetComponent<RotationMotor>().hand.transform.localPosition.z), "speed", 1, "easetype", iTween.EaseType.linear, "islocal", true));
                                // Both coffee maker branches advance their message by themselves
                                // after four seconds.
                                StartCoroutine(AutoSkipMessage());
                                
                            }
                            // just an info message
                            if (Init.scenario >= 3)
                            {
                                Camera.main.GetComponent<Init>().StartDialogue(new string[] { Init.messagesExtras[0] }, false, 0, 0.5f, null, string.Empty);
                                StartCoroutine(AutoSkipMessage());
                            }
                        break;

                        //-------------------
                        case "my_chair":
                            // Sitting is refused while already seated, during sequences, in hiding
                            // mode, or within one second of the last sit.
                            if (canInteract && !transform.parent.GetComponent<PlayerMove>().isSeatedInChair && !Init.animationSequence && !Init.cutScene && !initObj.hidingMode)
                            {
                                // Remembers where the player stood before sitting.
                                player.myLastPosition = this.transform.position;
                                player.SitDown(5f);
                                canInteract = false;

                                // canInteract stays false until the coroutine restores it,
                                // blocking a second sit during the sit animation.
                                StartCoroutine(CanInteract(1f));  // allow time for sit animation to finish
                            }
                        break;
                        //-------------------
                        case "my_screen":
                            // Opening the terminal needs no terminal already open, no sequence or
                            // intro, and an empty dialogue queue; the GUITerminal added below
                            // makes the first check fail on the next click, so only one terminal
                            // can be open.
                            if (Camera.main.gameObject.GetComponent<GUITerminal>() == null && 
                                                    !Init.animationSequence && !Init.intro && dialogues.messageList.Count == 0)
                            {
                                // When seated, the position saved at sit time is kept rather than
                                // overwritten with the chair position.
                                if (!player.isSeatedInChair)
                                {
                                    player.myLastPosition = this.transform.position;
                                }

                                // cutScene halts the ray logic in Update while the terminal is in
                                // use.
                                Init.cutScene = true;
                                player.isLookingAt = true;
                                iTween.LookTo(Camera.main.gameObject, iTween.Hash("looktarget", GameObject.FindGameObjectWithTag("my_screen").transform, "time", 1, "easetype", iTween.EaseType.easeInExpo));
                                // iTween tweens from the current field of view to 35 over 2.5
                                // seconds, sending each value to a method named AnimateFieldOfView
                                // on this object.
                                iTween.ValueTo(this.gameObject, iTween.Hash("from", Camera.main.fieldOfView, "to", 35, "time", 2.5f, "onupdate", "AnimateFieldOfView", "onupdatetarget", this.gameObject, "easetype", iTween.EaseType.easeInOutCubic));
                                // The cursor is freed and shown so the terminal can be used with
                                // the mouse.
                                Screen.lockCursor = false;
                                Screen.showCursor = true;

                                Camera.main.gameObject.AddComponent<GUITerminal>();
                            }
                            break;
                        // Radio line by scenario: 9 to 12 inclusive uses extra 5, above 12 uses
                        // extra 6, anything lower uses extra 4; for example scenario 12 gives 5,
                        // 13 gives 6, and 8 gives 4.
                        case "radio":
                            // we probably would have more but for this demo we'll just keep it to these
                            if(Init.scenario >= 9  && Init.scenario <= 12)
                            {
                                 Camera.main.GetComponent<Init>().StartDialogue(new string[] { Init.messagesExtras[5] }, false, 0, 0.2f, null, string.Empty); // Robert calling
                            }
                            else if(Init.scenario > 12)
                            {
                                 Camera.main.GetComponent<Init>().StartDialogue(new string[] { Init.messagesExtras[6] }, false, 0, 0.2f, null, string.Empty); // no response           
                            }
                            else
                            {
                                Camera.main.GetComponent<Init>().StartDialogue(new string[] { Init.messagesExtras[4] }, false, 0, 0.2f, null, string.Empty); // nothing yet   
                            }
                        break;
                        // A ringing, unanswered phone is answered with argument 1 before scenario
                        // 22 and 3 from then on; otherwise extra message 7 is shown only if calls
                        // is above zero. A phone collider without EnvironmentPhone does nothing.
                        case "phone":
                            EnvironmentPhone envPhone = hit.collider.GetComponent<EnvironmentPhone>();
                            if(envPhone != null){
                                if(envPhone.isRinging && !envPhone.hasAnswered){
                                    if(Init.scenario < 22){
                                        envPhone.AnswerPhone(1);
                                    }else{
                                        envPhone.AnswerPhone(3);
                                    }
                                }else{
                                    if(envPhone.calls > 0){
                                        Camera.main.GetComponent<Init>().StartDialogue(new string[] { Init.messagesExtras[7] }, false, 0, 0.2f, null, string.Empty);
                                    }
                                }
                            }
                        break;
                    //-------------------
                        case "roberts_screen":
                            // Unlike the player's screen this ignores the dialogue queue, always
                            // saves the position, skips the zoom, and names the terminal's user
                            // and computer after it is added.
                            if (Camera.main.gameObject.GetComponent<GUITerminal>() == null && !Init.animationSequence && !Init.intro)
                            {
                                 player.myLastPosition = this.transform.position;
                                 Init.cutScene = true;
                                 player.isLookingAt = true;
                                 iTween.LookTo(Camera.main.gameObject, iTween.Hash("looktarget", GameObject.FindGameObjectWithTag("roberts_screen").transform, "time", 1, "easetype", iTween.EaseType.easeInExpo));
                                 Screen.lockCursor = false;
                                 Screen.showCursor = true;

                                 Camera.main.gameObject.AddComponent<GUITerminal>();
                                 Camera.main.gameObject.GetComponent<GUITerminal>().userName = "Robert";
                                 Camera.main.gameObject.GetComponent<GUITerminal>().computerName = "ABYSS";
                            }
                            break;
                        // ----------------------------------------------------------------
                        // scene 4 pickup
                        case "toilet":
                            // Only in scenario 4 does the toilet reveal the key; in other
                            // scenarios the click does nothing.
                            if (Init.scenario == 4)
                            {
                                // look for pickup key
                                temp = GameObject.Find("key");
                                // From here the key is the object brought up close and blurred
                                // around, with its dialogue destroying it when done.
                                isPickingUp = true;
                                Camera.main.GetComponent<Init>().BlurBackground(true, blurAmount, temp.transform);
                                Camera.main.GetComponent<Init>().StartDialogue(Init.messagesScen_4, true, 1, 0.5f, temp, "destroy");

                                // add pickup component to key
                                temp.AddComponent<ObjectPickup>();

                                temp.GetComponent<ObjectPickup>().item = Init.inventoryItemsType.ROBERTS_KEY;
                                temp.GetComponent<ObjectPickup>().itemName = "Robert's key";
                                temp.GetComponent<ObjectPickup>().pickUp = true;

                                // message clear
                                GameObject.Find("whiteboard_writing").renderer.enabled = true;

                                // turn red light permanently off
                                EnvironmentThrobbingLight.isThrobbing = false;
                                // The static throbbing flag is cleared first, then light 4 is
                                // switched off directly.
                                EnvironmentThrobbingLight.ThrobLight(GameObject.Find("point_light_throbbing4"), null, true);

                                // change screen to new message
                                temp = GameObject.Find("my_screen");
                                // Screen slot 2 changes to texture 5 from Init.
                                temp.GetComponent<ObjectMaterial>().ObjectSetMaterial(2, initObj.objectTextures[5], false);

                            }
                        break;
                        // ----------------------------------------------------------------
                        // scene 8 message
                        case "whiteboard_writing":
                            if (Init.scenario == 8)
                            {     
                            }
                        break;
                        // ----------------------------------------------------------------
                        case "water_cooler":
                            // toggle the water cooler on and off
                            temp = GameObject.Find("WaterCoolerSystem");
                            // Each click flips the cooler's particle system between on and off.
                            temp.GetComponent<EnvironmentWaterCooler>().ToggleParticleSystem();
                        break;
                        // ----------------------------------------------------------------
                        case "lamp":
                            // The glow child and the light beneath it are flipped independently,
                            // each from its own current state, so they stay in step only if they
                            // started in step.
                            temp = hit.transform.FindChild("office_lamp_glow").gameObject;
                            temp.SetActive(!temp.activeSelf);
                            temp = temp.transform.FindChild("office_lamp_light").gameObject;
                            temp.SetActive(!temp.activeSelf);
                        break;
                        // ----------------------------------------------------------------
                        // scene 10 message
                        case "balloon":
                            // The widow is spawned at the balloon's x and z but a fixed height of
                            // 0.5, starting after one second and heading for the object tagged
                            // Player.
                            temp = Instantiate(Camera.main.GetComponent<Init>().widowObject, new Vector3(hit.collider.transform.position.x, 0.5f, hit.collider.transform.position.z), Quaternion.identity) as GameObject;
                            temp.GetComponent<WidowBehavior>().delay = 1f;
                            temp.GetComponent<WidowBehavior>().targetTransform = GameObject.FindGameObjectWithTag("Player").transform;
                            audio.PlayOneShot(Camera.main.GetComponent<Init>().sound[16]);  

                            // initiate cut scene             
                            Init.cutScene = true;
                            // Popping the balloon moves the story on by exactly one scenario.
                            Init.scenario++;
                            Camera.main.GetComponent<CameraAnimation>().actionCamera1.gameObject.SetActive(true);
                            Camera.main.GetComponent<RotationMotor>().hand2.SetActive(false);
                            
                            // The post effects are turned off on the camera being retired only
                            // when their Init settings are 1.
                            if (Init.useSSAO == 1) Camera.main.GetComponent<SSAOEffect>().enabled = false;
                            if (Init.useGlow == 1) Camera.main.GetComponent<BloomAndLensFlares>().enabled = false;
                            
                            GameObject.Find("ActionCamera1").GetComponent<CameraAnimation>().animation.Play();
                            // Retagging makes Camera.main resolve to ActionCamera1 from now on;
                            // that is why the old camera is then found by name rather than through
                            // Camera.main.
                            Camera.main.gameObject.tag = "Untagged";
                            GameObject.Find("ActionCamera1").tag = "MainCamera";
                            GameObject.Find("Main Camera").GetComponent<Camera>().enabled = false;
                            // Set last so the cut scene's flags are all in place before the
                            // balloon is destroyed.
                            Init.animationSequence = true;
                            Destroy(hit.collider.gameObject);
                        break;
                        // ----------------------------------------------------------------
                        case "note1":
                            // scene 4 message
                            Camera.main.GetComponent<Init>().BlurBackground(true, blurAmount, hit.collider.transform);
                            isPickingUp = true;
                            // Each note case makes the clicked note an ObjectPickup zoomed to 0.18
                            // units and hands it to a dialogue that destroys it afterwards.
                            hit.collider.gameObject.GetComponent<ObjectPickup>().itemName = "Note from Robert #1";
                            hit.collider.gameObject.GetComponent<ObjectPickup>().zoomDistance = 0.18f;
                            hit.collider.gameObject.GetComponent<ObjectPickup>().pickUp = true;
                            Camera.main.GetComponent<Init>().StartDialogue(Init.messagesScen_7, true, 1, 0.5f, hit.collider.gameObject, "destroy");
                        
                            // bring out the next message
                            temp = Camera.main.GetComponent<Init>().notes[1];
                            temp.SetActive(true);
                            temp.AddComponent<ObjectPickup>();

                            temp.GetComponent<ObjectPickup>().item = Init.inventoryItemsType.MESSAGE_FROM_ROBERT2;
                            temp.GetComponent<ObjectPickup>().canRotate = false;

                            // allow the next drawer to slide out
                            GameObject.Find("roberts_office_drawer1_drawer_small_left").tag = "drawer";
                        break;
                        // ----------------------------------------------------------------
                        case "note2":
                            // scene 5 message
                            Camera.main.GetComponent<Init>().BlurBackground(true, blurAmount, hit.collider.transform);
                            isPickingUp = true;
                            hit.collider.gameObject.GetComponent<ObjectPickup>().itemName = "Note from Robert #2";
                            hit.collider.gameObject.GetComponent<ObjectPickup>().zoomDistance = 0.18f;
                            hit.collider.gameObject.GetComponent<ObjectPickup>().pickUp = true;
                            // The single empty string still runs the dialogue so the note is shown
                            // and then destroyed.
                            Camera.main.GetComponent<Init>().StartDialogue(new string[] { "" }, true, 1, 0.5f, hit.collider.gameObject, "destroy");

                            // bring out flashlight
                            temp = Camera.main.GetComponent<Init>().flashLight;
                            // The flashlight is enabled and made a rotatable pickup.
                            temp.SetActive(true);
                            temp.AddComponent<ObjectPickup>();

                            temp.GetComponent<ObjectPickup>().item = Init.inventoryItemsType.FLASHLIGHT;
                            temp.GetComponent<ObjectPickup>().canRotate = true;
                        break;
                        // ----------------------------------------------------------------
                        case "note4":
                            // scene 7 message
                            Camera.main.GetComponent<Init>().BlurBackground(true, blurAmount, hit.collider.transform);
                            isPickingUp = true;
                            hit.collider.gameObject.GetComponent<ObjectPickup>().itemName = "Note from Robert #3";
                            hit.collider.gameObject.GetComponent<ObjectPickup>().zoomDistance = 0.18f;
                            hit.collider.gameObject.GetComponent<ObjectPickup>().pickUp = true;
                            Camera.main.GetComponent<Init>().StartDialogue(new string[] { "" }, true, 1, 0.5f, hit.collider.gameObject, "destroy");
                  
                            // bring candle in and make highlightable
                            temp = GameObject.FindGameObjectWithTag("candle");
                            // Moving the candle to layer 8 puts it inside layerMask, so the ray
                            // can find it from now on.
                            temp.layer = 8; // layer 8 is the highlightable layer
                            temp.gameObject.AddComponent<HighlightableObject>();

                            // The candle starts flashing two seconds later and stops 2.5 seconds
                            // after that, 4.5 seconds in all.
                            StartCoroutine(TurnOnFlash(temp));
                        break;
                        // ----------------------------------------------------------------
                        case "note5":
                            // scene 11 message
                            Camera.main.GetComponent<Init>().BlurBackground(true, blurAmount, hit.collider.transform);
                            isPickingUp = true;
                            // This note gets no itemName here, unlike notes 1 to 3.
                            hit.collider.gameObject.GetComponent<ObjectPickup>().zoomDistance = 0.18f;
                            hit.collider.gameObject.GetComponent<ObjectPickup>().pickUp = true;
                            Camera.main.GetComponent<Init>().StartDialogue(Init.messagesScen_12, true, 2, 0.5f, hit.collider.gameObject, "destroy");

                            // open exit door
                            temp = GameObject.Find("door_exit");
                            // The new tag is what marks the exit door as unlocked.
                            temp.gameObject.tag = "door_unlocked";

                            RenderSettings.fog = false;
                            // Fog goes off in both endings, but the lights return only when
                            // badEnding is false.
                            if (!Init.badEnding) Camera.main.GetComponent<Init>().TurnOnLights(true);
                        break;
                        // ----------------------------------------------------------------
                        case "note6":
                            // scene 13 collect 4 sections of note...
                            Camera.main.GetComponent<Init>().BlurBackground(true, blurAmount, hit.collider.transform);
                            isPickingUp = true;
                            hit.collider.gameObject.GetComponent<ObjectPickup>().zoomDistance = 0.18f;
                            hit.collider.gameObject.GetComponent<ObjectPickup>().pickUp = true;
                            Camera.main.GetComponent<Init>().StartDialogue(new string[] { "" }, false, 1, 0.5f, hit.collider.gameObject, "destroy"); 
                            // Notes 6 and 7 each add one to the shared clue counter.
                            Init.cluesFound++;

                        break;
                        // ----------------------------------------------------------------
                        case "note7":
                            // scene 13 collect 4 sections of note...
                            Camera.main.GetComponent<Init>().BlurBackground(true, blurAmount, hit.collider.transform);
                            isPickingUp = true;
                            hit.collider.gameObject.GetComponent<ObjectPickup>().zoomDistance = 0.18f;
                            hit.collider.gameObject.GetComponent<ObjectPickup>().pickUp = true;
                            Camera.main.GetComponent<Init>().StartDialogue(new string[] { "" }, false, 1, 0.5f, hit.collider.gameObject, "destroy");  
                            Init.cluesFound++;

                        break;
                        // ----------------------------------------------------------------
                        case "flashlight":
                            // scene 8 pickup flashlight
                            Camera.main.GetComponent<Init>().BlurBackground(true, blurAmount, hit.collider.transform);
                            isPickingUp = true;
                            hit.collider.gameObject.GetComponent<ObjectPickup>().itemName = "Flashlight";
                            hit.collider.gameObject.GetComponent<ObjectPickup>().zoomDistance = 0.15f;
                            hit.collider.gameObject.GetComponent<ObjectPickup>().pickUp = true;
                            // Detaching from the parent frees the flashlight from whatever it
                            // rested in before it is brought up close.
                            hit.collider.transform.parent = null;
                            Camera.main.GetComponent<Init>().StartDialogue(Init.messagesScen_8, true, 2, 0.5f, hit.collider.gameObject, "destroy");

                            // activate batteries
                            Camera.main.GetComponent<Batteries>().ActivateBatteries(true, null);
                        break;
                        // ----------------------------------------------------------------
                        case "android_mascot":
                            if(!Init.animationSequence && !Init.intro){
                                // scene 11 pickup android mascot
                                Camera.main.GetComponent<Init>().BlurBackground(true, blurAmount, hit.collider.transform);
                                isPickingUp = true;
                                hit.collider.gameObject.GetComponent<ObjectPickup>().itemName = "Android mascot";
                                hit.collider.gameObject.GetComponent<ObjectPickup>().zoomDistance = 0.18f;
                                hit.collider.gameObject.GetComponent<ObjectPickup>().pickUp = true;
                                hit.collider.gameObject.GetComponent<ObjectPickup>().canRotate = true;
                                // "putBack" is passed where other pickups pass "destroy", and the
                                // mascot alone checks the sequence flags again.
                                Camera.main.GetComponent<Init>().StartDialogue(new string[] { Init.messagesExtras[3] }, false, 1, 0.5f, hit.collider.gameObject, "putBack");
                            }
                        break;
                        // ----------------------------------------------------------------
                        case "battery":
                            // scene 12 pickup batteries until battery level is raised to 100
                            Camera.main.GetComponent<Init>().BlurBackground(true, blurAmount, hit.collider.transform);
                            isPickingUp = true;
                            hit.collider.gameObject.GetComponent<ObjectPickup>().pickUp = true;             
                            Camera.main.GetComponent<Init>().StartDialogue(new string[] { "" }, true, 1, 0.5f, hit.collider.gameObject, "destroy");
                            hit.collider.transform.parent = null;

                            // Only the first four batteries count; a new battery adds 25 and any
                            // other adds 15, so four new give 100 and two new plus two old give
                            // 80.
                            if (Camera.main.GetComponent<Init>().batteries < 4)
                            {
                                Camera.main.GetComponent<Init>().batteries += 1;
                                Camera.main.GetComponent<Init>().batteryLevel += hit.collider.GetComponent<ObjectPickup>().itemName=="Battery (new)" ? 25:15 ;
                                // The changed tag no longer matches this case, so the same battery
                                // cannot be counted twice.
                                hit.collider.tag= "battery_final"; // stop reusing this battery

                                // On the fourth battery the flashlight's current and total level
                                // are both set to the collected sum, the remaining batteries are
                                // removed, and the emergency key is enabled as a pickup.
                                if (Camera.main.GetComponent<Init>().batteries == 4)
                                {
                                    EnvironmentFlashLight flashlightScript = Camera.main.GetComponent<EnvironmentFlashLight>();
                                    flashlightScript.batteryLevel = flashlightScript.batteryLevelTotal = Camera.main.GetComponent<Init>().batteryLevel;
                                    Camera.main.GetComponent<Batteries>().DestroyBatteries();

                                    Camera.main.GetComponent<Init>().emergencyKey.SetActive(true);
                                    temp = Camera.main.GetComponent<Init>().emergencyKey;
                                    temp.AddComponent<ObjectPickup>();
                                    temp.GetComponent<ObjectPickup>().item = Init.inventoryItemsType.EMERGENCY_KEY;
                                    temp.GetComponent<ObjectPickup>().itemName = "Emergency key";
                                }

                            }
                        break;
                        // ----------------------------------------------------------------
                        case "emergency_key":
                            // scene 12 pickup emergency key
                            Camera.main.GetComponent<Init>().BlurBackground(true, blurAmount, hit.collider.transform);
                            isPickingUp = true;
                            hit.collider.gameObject.GetComponent<ObjectPickup>().pickUp = true;
                            hit.collider.transform.parent = null;
                            // The emergency key is detached and shown close up, then destroyed by
                            // its dialogue.
                            Camera.main.GetComponent<Init>().StartDialogue(new string[] { "" }, true, 1, 0.5f, hit.collider.gameObject, "destroy");
                        break;
                        // ----------------------------------------------------------------
                        case "candle":
                            // scene 8 pickup candle
                            Camera.main.GetComponent<Init>().BlurBackground(true, blurAmount, hit.collider.transform);
                            isPickingUp = true;
                            hit.collider.gameObject.GetComponent<ObjectPickup>().itemName = "Candle";
                            hit.collider.gameObject.GetComponent<ObjectPickup>().zoomDistance = 0.2f;
                            hit.collider.gameObject.GetComponent<ObjectPickup>().canRotate = true;
                            hit.collider.gameObject.GetComponent<ObjectPickup>().pickUp = true;
                            Camera.main.GetComponent<Init>().StartDialogue(Init.messagesScen_9, true, 3, 0.5f, hit.collider.gameObject, "destroy");

                            // Picking up the candle brings the Zippo into play through Init.
                            Camera.main.GetComponent<Init>().ActivateZippo();
                            break;
                        // ----------------------------------------------------------------
                        case "zippo":
                            // scene 10 pickup Zippo
                            Camera.main.GetComponent<Init>().BlurBackground(true, blurAmount, hit.collider.transform);
                            isPickingUp = true;
                            hit.collider.gameObject.GetComponent<ObjectPickup>().pickUp = true;
                            Camera.main.GetComponent<Init>().StartDialogue(Init.messagesScen_10, true, 2, 0.5f, hit.collider.gameObject, "destroy");
                            break;
                        // ----------------------------------------------------------------
                        case "fire_extinguisher1":
                            // scene  pickup fire extinguisher
                            Camera.main.GetComponent<Init>().BlurBackground(true, blurAmount, hit.collider.transform);
                            isPickingUp = true;
                            hit.collider.gameObject.GetComponent<ObjectPickup>().pickUp = true;
                            // Both extinguisher tags run the same steps, ending with the
                            // activateFireExtinguisher action instead of destroying the object.
                            Camera.main.GetComponent<Init>().StartDialogue(Init.messagesScen_11, true, 2, 0.5f, hit.collider.gameObject, "activateFireExtinguisher");
                            break;
                        case "fire_extinguisher2":
                            // scene  pickup fire extinguisher
                            Camera.main.GetComponent<Init>().BlurBackground(true, blurAmount, hit.collider.transform);
                            isPickingUp = true;
                            hit.collider.gameObject.GetComponent<ObjectPickup>().pickUp = true;
                            Camera.main.GetComponent<Init>().StartDialogue(Init.messagesScen_11, true, 2, 0.5f, hit.collider.gameObject, "activateFireExtinguisher");
                            break;

                    }
                }
            }
            else
            {
                // Nothing usable is targeted, so the action cursor is hidden.
                Init.showActionCursor = false;
            }
        }

	}

    /// <summary>
    /// Advances the dialogue after four seconds, if the current main camera still has a GUIMessage.
    /// </summary>
    IEnumerator AutoSkipMessage()
    {
        yield return new WaitForSeconds(4);
        if (Camera.main.GetComponent<GUIMessage>()) 
        {
            Camera.main.GetComponent<GUIMessage>().NextMessage();
        }
    }

    /// <summary>
    /// After two seconds the highlight flashes between yellow and clear, then TurnOffFlash is
    /// chained to stop it.
    /// </summary>
    IEnumerator TurnOnFlash(GameObject obj)
    {
        yield return new WaitForSeconds(2);
        obj.GetComponent<HighlightableObject>().FlashingOn(Color.yellow, Color.clear);
        StartCoroutine(TurnOffFlash(obj));
    }

    /// <summary>
    /// 2.5 seconds after flashing starts, the highlight component is told to die.
    /// </summary>
    IEnumerator TurnOffFlash(GameObject obj)
    {
        yield return new WaitForSeconds(2.5f);
        obj.GetComponent<HighlightableObject>().Die();
    }

    /// <summary>
    /// Restores canInteract after the given delay; the chair case passes one second.
    /// </summary>
    IEnumerator CanInteract(float wait)
    {
        yield return new WaitForSeconds(wait);
        canInteract = true;
    }
}
