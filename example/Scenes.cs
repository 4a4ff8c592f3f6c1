/*
 * Builds the game's two scenes in code for the host. Register hands each build method to Host
 * under its scene name, and Host runs it when that scene loads. BuildTitleScreen parses three text
 * tables (sounds, solid objects, trigger boxes) into clips and objects, then adds components and
 * sets fields one by one. Make records every object it creates in objs by name, and later steps
 * find objects again with Get, so the order of steps matters: Get only finds names already made,
 * and a later object with the same name replaces the earlier entry.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

// The game's two scenes, built as Unity's loading of a scene would build them (what an inspector would have set)
public static class Scenes {

	/// <summary>
	/// Name to object for the build in progress; assigning through the indexer means a repeated
	/// name overwrites, so Get returns the newest object with that name.
	/// </summary>
	static Dictionary<string, GameObject> objs = new Dictionary<string, GameObject>();

	/// <summary>
	/// These keys are the names Program passes to Host.LoadScene ("splash", or "titlescreen" when
	/// there is an argument).
	/// </summary>
	public static void Register(){
		Host.RegisterScene("splash", BuildSplash);
		Host.RegisterScene("titlescreen", BuildTitleScreen);
	}

	// "splash": the logo, two lines and music; GUISplash loads "titlescreen"
	static void BuildSplash(){
		// The splash scene's only object: a camera at (0, 1, -10) carrying the listener, an audio
		// source and the splash script with its logo, music and style.
		GameObject cam = Make("Main Camera", 0, 1, -10, "MainCamera");
		cam.AddComponent<Camera>();
		cam.AddComponent<AudioListener>();
		cam.AddComponent<AudioSource>();
		GUISplash splash = cam.AddComponent<GUISplash>();
		splash.splash = Tex("splash", 512, 512);
		splash.music = new AudioClip("splash_music", 60f);
		splash.style = Style();
	}

	// Init.sound[0..43]: name and length in seconds (narrators 38-41 outlast the ending's four lines)
	const string Sounds = @"door_open 1.5|door_close 1|door_stall_locked 1|footsteps 0.5|ambience_office 30|ambience_rain 30|thunder 4|door_locked 1|
printer_warmup 6|keyboard 2|door_unlock 1|knock_light_single 1.5|knock_hard_single 1.5|knock_light_three 3|knock_hard_three 3|widow_outro 20|
widow_scream 2|projector_screen 3|light_off 0.5|widow_loop 8|radio_song 60|widow_burn 3|cupboard_close 1|drawer_slide 1|warp 5|haunting_music 60|
screen_switch 1|zippo_open 0.5|zippo_flame 0.5|zippo_close 0.5|phone_ring 4|phone_frank 8|phone_idle_tone 3|phone_harkness 10|fire_loop 5|
water_flow 4|extinguisher_spray 3|chair_move 1.5|narrator_bad_clues 15|narrator_bad_noclues 15|narrator_good_clues 15|narrator_good_noclues 15|
chair_hit1 0.5|chair_hit2 0.5";

	// the office's solid things (a box collider and a renderer): name tag layer x y z sx sy sz ("-": untagged)
	// plan: my desk north (z 0..4), main hallway x -3..0 south to the emergency door (z -26), kitchen east (x 5..9),
	// exit at x 3.5 z -7, Robert's office west (x -9..-3, z -7..-13), conference room (x 4..9, z -10..-16),
	// printer and IT room at z -20, emergency hallway z -26..-40
	const string Solids = @"
floor - 0 0 -0.05 -18 30 0.1 50
my_desk - 0 2 0.4 3.2 1.6 0.8 0.8
my_screen my_screen 8 2 1.15 3.4 0.6 0.4 0.05
my_chair my_chair 8 2 0.45 2.3 0.5 0.9 0.5
desk_drawer_right1 drawer 0 2.6 0.6 2.75 0.4 0.2 0.1
desk_drawer_left1 drawer 0 1.4 0.6 2.75 0.4 0.2 0.1
lamp lamp 8 3.2 1.0 3.4 0.2 0.4 0.2
radio radio 8 0.9 0.95 3.4 0.3 0.2 0.2
android_mascot android_mascot 8 1.3 0.95 3.3 0.1 0.2 0.1
note3 note3 0 2.5 1.35 3.42 0.1 0.1 0.01
door_bathroom door_unlocked 0 -3 1 2.5 0.1 2 1
door_bathroom_stalls2 door_locked 0 -4.5 1 3.5 1 2 0.1
toilet toilet 8 -4.5 0.45 4.5 0.5 0.9 0.6
key - 0 -4.5 0.92 4.5 0.05 0.02 0.1
coffee_maker coffee_maker 8 8.5 1.0 -1 0.3 0.4 0.3
water_cooler water_cooler 8 4.5 1.1 -1.5 0.3 0.3 0.3
cooler_stand - 0 4.5 0.45 -1.5 0.4 0.9 0.4
chair_standard_blue_moveable - 0 4 0.45 -3.3 0.5 0.9 0.5
door_conference door_unlocked_open 0 4 1 -10.5 0.1 2 1
table_conference - 0 6.5 0.4 -13.5 2 0.8 1
chair_standard_black1 moveable_chair1 0 6.5 0.45 -12.8 0.5 0.9 0.5
chair_standard_black2 moveable_chair1 0 6.5 0.45 -14.2 0.5 0.9 0.5
projector_screen projector_screen 0 6.5 3.06 -15.8 2 1.5 0.05
roberts_door door_locked 0 -3 1 -10 0.1 2 1
roberts_desk - 0 -5 0.4 -12 1.6 0.8 0.8
roberts_screen roberts_screen 8 -5 1.15 -12.3 0.6 0.4 0.05
roberts_office_drawer1_drawer_small_left - 0 -5.6 0.6 -11.55 0.4 0.2 0.1
roberts_whiteboard - 0 -8.9 1.5 -9 0.05 1 2
whiteboard_writing whiteboard_writing 0 -8.87 1.5 -9 0.01 0.8 1.8
phone phone 8 -8.5 0.9 -12.5 0.2 0.1 0.2
bar_stool_moveable - 0 -5.2 0.4 -10.3 0.4 0.8 0.4
note1 note1 8 -4.6 0.85 -11.9 0.2 0.01 0.3
note2 note2 8 -5.6 0.65 -11.55 0.2 0.01 0.08
note4 note4 8 -5.6 0.85 -12.3 0.2 0.01 0.3
note5 note5 8 -6.2 0.85 -12.4 0.2 0.01 0.3
flashlight flashlight 8 -4.4 0.85 -12.3 0.25 0.05 0.05
candle candle 0 -8.5 0.9 -7.8 0.05 0.2 0.05
zippo1 zippo 8 -3.8 0.9 -7.6 0.05 0.08 0.02
zippo2 zippo 8 2.6 0.85 3.6 0.05 0.08 0.02
note6 note6 8 -2.6 0.95 -17 0.2 0.01 0.3
printer - 0 0.08 0.75 -19.9 0.5 1.5 0.4
note7 note7 8 0.6 1.0 -19.6 0.2 0.01 0.3
key2 emergency_key 8 -2.6 1.0 -20 0.05 0.02 0.1
door_it_room door_unlocked_open 0 3 1 -19 0.1 2 1
door_emergency door_locked 0 -1.13 1 -26 1 2 0.1
door_emergency2 door_unlocked 0 -0.75 1 -38 1 2 0.1
fire_extinguisher1 fire_extinguisher1 0 -2.8 0.6 -14.5 0.2 0.6 0.2
fire_extinguisher2 fire_extinguisher2 0 4.8 0.6 -5 0.2 0.6 0.2
cabinet_hide1 - 14 -2.7 0.6 -6 0.6 1.2 0.8
desk_hide_it - 14 7.5 0.4 -20.5 1.6 0.8 0.8
balloon balloon 8 6 1.2 -2.5 0.3 0.4 0.3";

	// trigger boxes (TriggerEvent): name x y z sx sy sz
	const string Triggers = @"
trigger_coffe 5 1 -0.5 1.5 2 1.5
trigger_computermessage 2 1 1.8 2 2 1.2
trigger_holding_pen -1.5 1 2.5 3 2 1.5
trigger_robertsoffice -1.5 1 -10 1.5 2 2
trigger_movechair 3 1 -2.5 1.5 2 1.5
trigger_kitchen_appliances 7 1 -1.5 2 2 2
trigger_widow_moving_hallway -1.5 1 -7 3 2 1.5
trigger_final -1.5 1 -12.5 3 2 1.5
trigger_robert_whiteboard -7.5 1 -9 1.5 2 1.5
robertsoffice_safezone -7.5 1 -10 3 2 6
startPoint -4.2 1 -11.5 1 2 1
trigger_conference_room 4.5 1 -11.5 1.5 2 1.5
trigger_projector_screen 6.5 1 -13.2 1.5 2 0.8
trigger_it_room 4 1 -20.5 1.5 2 1.5
trigger_doorknock -1.13 1 -23.5 3 2 2
trigger_emergency_hallway -0.75 1 -29 2.5 2 1.5";

	// "titlescreen": the title screen and the office it sits in
	static void BuildTitleScreen(){
		// A fresh map for each title-screen build, so objects from the splash scene or an earlier
		// build are not found by Get.
		objs = new Dictionary<string, GameObject>();

		// sounds, textures, styles
		List<AudioClip> sound = new List<AudioClip>();
		// The table spans several source lines; dropping \r and \n joins them before the split on
		// '|', so each entry keeps its place as its Init.sound index (entry 35 is "water_flow 4",
		// entry 16 "widow_scream 2"). A source line must end in '|' or its last entry would merge
		// with the next.
		foreach(string s in Sounds.Replace("\r", "").Replace("\n", "").Split('|')){
			string[] p = s.Split(' ');
			// p[0] is the clip name and p[1] its length in seconds, parsed with the invariant
			// culture so "1.5" reads the same in any locale.
			sound.Add(new AudioClip(p[0], F(p[1])));
		}
		// One texture object shared by Init and the title screen.
		Texture blackedOut = Tex("guiBlackedOut", 1024, 768);
		// The same style object goes to Init and to the popup handler.
		GUIStyle popupStyle = Style();

		// the player, the camera on its shoulders and what it carries
		GameObject player = Make("Player", 2, 1, 0.5f, "Player");
		// RotationMotor's Start reads PlayerMove from the camera's parent, so the camera below
		// must be this object's child.
		player.AddComponent<CharacterController>();
		player.AddComponent<PlayerMove>();
		// Child sets a local offset, so with the player at (2, 1, 0.5) and unrotated the camera
		// sits at (2, 1.6, 0.5). Commands' goto finds it by this name under Player.
		GameObject cam = Child("Main Camera", player, 0, 0.6f, 0, "MainCamera");
		cam.AddComponent<Camera>();
		cam.AddComponent<AudioListener>();
		cam.AddComponent<AudioSource>();

		// Init sits on the camera itself because RotationMotor fetches it with GetComponent on its
		// own object.
		Init init = cam.AddComponent<Init>();
		init.sound = sound.ToArray();
		init.audioVolume = 1f;
		init.inventoryItemsNames = new List<string>();
		init.lightsDeactivated = new List<int>();
		init.guiStyleDefault = Style();
		init.guiStyleEnding = Style();
		init.guiStyleNotification = Style();
		init.guiStyleTerminal = Style();
		init.guiStylePopup = popupStyle;
		init.guiSkinTerminal = new GUISkin();
		init.guiIconHand = Tex("guiIconHand", 64, 64);
		init.guiSpaceIcon = Tex("guiSpaceIcon", 64, 64);
		init.guiLmbIcon = Tex("guiLmbIcon", 64, 64);
		init.guiHideIcon = Tex("guiHideIcon", 64, 64);
		init.guiVignette = Tex("guiVignette", 1024, 768);
		init.guiBlackedOut = blackedOut;
		init.guiBlackedOut2 = Tex("guiBlackedOut2", 1024, 768);
		init.guiCellphone = Tex("guiCellphone", 256, 512);
		init.guiTerminalBg = Tex("guiTerminalBg", 512, 512);
		init.guiPopup = Tex("guiPopup", 512, 512);
		init.guiSelector = Tex("guiSelector", 256, 128);
		init.guiHowToPlay = Tex("guiHowToPlay", 512, 612);
		init.objectTextures = new Texture[8];
		// Eight textures named objectTextures0 to objectTextures7.
		for(int i = 0; i < 8; i++) init.objectTextures[i] = Tex("objectTextures" + i, 256, 256);

		GUITitleScreen title = cam.AddComponent<GUITitleScreen>();
		title.titleScreenBackground = Tex("titleScreenBackground", 1024, 768);
		title.guiBlackedOut = blackedOut;
		title.style = Style();
		title.titleSound[0] = new AudioClip("title_music", 120f);
		cam.AddComponent<LoadURL>();
		// The popup handler reuses Init's popup style and textures rather than its own copies.
		GUIPopupHandler popups = cam.AddComponent<GUIPopupHandler>();
		popups.guiStylePopup = popupStyle;
		popups.guiPopup = init.guiPopup;
		popups.guiSelector = init.guiSelector;
		cam.AddComponent<GUIMessage>();
		cam.AddComponent<GUINotification>();
		cam.AddComponent<ObjectInteract>();
		cam.AddComponent<DoorDetectAndOpen>();
		cam.AddComponent<EnvironmentHiding>();
		// Kept so its battery array can be filled once the batteries are made further down.
		Batteries batteries = cam.AddComponent<Batteries>();

		// the arms, below the view until the story raises them
		RotationMotor motor = cam.AddComponent<RotationMotor>();
		motor.hand = Hand("arm_coffee_cup", cam);
		motor.hand2 = Hand("arm_pen", cam);
		motor.hand3 = Hand("arm_flashlight", cam);
		// Chain: a "flashlight" child 0.2 forward of the arm, with a spotlight 0.15 further
		// forward. Its objs entry is later replaced by the office flashlight of the same name.
		Child("Spotlight", Child("flashlight", motor.hand3, 0, 0, 0.2f), 0, 0, 0.15f).AddComponent<Light>();
		motor.hand4 = Hand("arm_candle", cam);
		// This object is also named "candle", but the Solids table makes another "candle"
		// afterwards, so Get("candle") returns the office candle, not this held one.
		GameObject heldCandle = Child("candle", motor.hand4, 0, 0.1f, 0.1f);
		Rend(heldCandle);
		CapsuleCollider candleCap = heldCandle.AddComponent<CapsuleCollider>();   // the thrown candle's own size
		candleCap.radius = 0.03f;
		candleCap.height = 0.2f;
		GameObject torch = Child("FireTorch", heldCandle, 0, 0.12f, 0);
		torch.AddComponent<Light>();
		torch.AddComponent<ParticleSystem>();
		// The flame stays off until the candle is lit.
		torch.SetActive(false);
		motor.hand5 = Hand("arm_zippo", cam);
		Rend(Child("zippo_lighter", motor.hand5, 0, 0.05f, 0.1f));
		motor.hand6 = Hand("arm_fire_extinguisher", cam);
		motor.hand6.AddComponent<AudioSource>();
		Child("ExtinguisherSystem", motor.hand6, 0, 0.2f, 0.3f).AddComponent<ParticleEmitter>().emit = false;

		CameraAnimation camAnim = cam.AddComponent<CameraAnimation>();
		camAnim.arms = new GameObject[]{ Hand("arms_hide", cam), Hand("arms_crouch", cam) };

		cam.AddComponent<HighlightingEffect>();
		// Twirl, noise, vignetting and depth of field start off; SSAO and bloom start on, and
		// CameraAnimation.EndCutScene turns those two back on for the main camera according to
		// Init's flags.
		cam.AddComponent<TwirlEffect>().enabled = false;
		cam.AddComponent<NoiseEffect>().enabled = false;
		cam.AddComponent<Vignetting>().enabled = false;
		cam.AddComponent<SSAOEffect>();
		cam.AddComponent<BloomAndLensFlares>();
		cam.AddComponent<DepthOfFieldScatter>().enabled = false;

		// the title screen's camera, its layers and buttons
		Make("PortalCamera", 0, 3, 8).AddComponent<Camera>();
		// Four objects at the origin, each carrying GUIEffects.
		foreach(string layer in new string[]{ "GUILayer1", "GUILayer2", "GUILayer3", "blackOut" })
			Make(layer, 0, 0, 0).AddComponent<GUIEffects>();
		// Heights are viewport fractions: New Game at 0.78, Quit at 0.64, and the Continue prefab
		// below between them at 0.71.
		Button("button_newgame", "New Game", 0.78f);
		Button("button_quit", "Quit", 0.64f);

		// prefabs: Instantiate's originals, kept out of the running scene
		title.loadGameButton = Prefab(Button("loadGameButton", "Continue", 0.71f));
		GameObject thunder = Make("thunder", 0, 10, 0);
		thunder.AddComponent<Light>();
		thunder.AddComponent<AudioSource>();
		// Each prefab is made as an ordinary object and then registered with Host.Prefab, which
		// takes it out of the running scene.
		init.thunderObject = Prefab(thunder);
		init.widowObject = Prefab(Widow());
		GameObject fire = Make("Fire", 0, 0.5f, 0);
		fire.AddComponent<ParticleSystem>().startSize = 1f;
		fire.AddComponent<AudioSource>();
		init.fireObject = Prefab(fire);
		GameObject paper = Make("printer_paper", 0, 0, 0);
		// Becomes a prefab only when it is handed to the printer further down.
		Rend(paper);

		// the office
		foreach(string line in Lines(Solids)){
			// Columns are name, tag, layer, x y z, then box size. For "my_screen my_screen 8 2
			// 1.15 3.4 0.6 0.4 0.05" that is tag my_screen, layer 8, centre (2, 1.15, 3.4) and a
			// 0.6 × 0.4 × 0.05 box.
			string[] p = line.Split(' ');
			// A "-" tag becomes null, which Make treats as untagged.
			GameObject go = Make(p[0], F(p[3]), F(p[4]), F(p[5]), p[1] == "-" ? null : p[1], int.Parse(p[2]));
			Box(go, F(p[6]), F(p[7]), F(p[8]));
			Rend(go);
			// Layer 14 rows (cabinet_hide1, desk_hide_it) get no highlight.
			if(go.layer == 8) go.AddComponent<HighlightableObject>(); // interactables outline when aimed
		}
		foreach(string line in Lines(Triggers)){
			// For example trigger_coffe is centred at (5, 1, -0.5) with a 1.5 × 2 × 1.5 box,
			// spanning x 4.25 to 5.75; goto puts the player at that centre.
			string[] p = line.Split(' ');
			GameObject go = Make(p[0], F(p[1]), F(p[2]), F(p[3]));
			Box(go, F(p[4]), F(p[5]), F(p[6])).isTrigger = true;
			go.AddComponent<TriggerEvent>();
		}

		// screens that change their picture (material 2)
		Mats(Get("my_screen"), 3).AddComponent<ObjectMaterial>();
		// Three materials but no ObjectMaterial on Robert's screen.
		Mats(Get("roberts_screen"), 3);
		// note3 keeps the single material its Solids row gave it.
		Get("note3").AddComponent<ObjectMaterial>();
		for(int i = 1; i <= 3; i++){
			// The three IT-room screens land at x 5, 6 and 7, z -22.5, on layer 0, so they get no
			// highlight.
			GameObject screen = Make("computer_screen_it" + i, 4 + i, 1.15f, -22.5f, "computer_screens1");
			Box(screen, 0.6f, 0.4f, 0.05f);
			Mats(screen, 3).AddComponent<ObjectMaterial>();
			screen.AddComponent<AudioSource>();
			// A light 0.2 in front of each screen, switched off.
			Child("monitor_light", screen, 0, 0, 0.2f).AddComponent<Light>().enabled = false;
		}
		// A bare object with no components.
		Make("roberts_computer_monitor", -5, 1.15f, -12.33f);
		// Hides the renderer that the Solids loop added; that row has to be built before this.
		Get("whiteboard_writing").renderer.enabled = false;

		// pickups an inspector set up; the rest get theirs from the story
		Pickup("android_mascot", Init.inventoryItemsType.ANDROID_MASCOT, "Android mascot");
		Pickup("note6", Init.inventoryItemsType.MESSAGE_FROM_ROBERT5, "Note");
		Pickup("note7", Init.inventoryItemsType.MESSAGE_FROM_ROBERT6, "Print-out");
		// Resolves to the office candle from the table, since that object was made after the held
		// one.
		Pickup("candle", Init.inventoryItemsType.CANDLE, "Candle");

		// doors: the locked ones carry their DoorInstance (Init adds the others')
		foreach(string door in new string[]{ "roberts_door", "door_bathroom_stalls2", "door_emergency" })
			Get(door).AddComponent<DoorInstance>();
		// Make parents first and then sets the world position, so the door stays at (3.5, 1, -7)
		// whatever the container's position. It is not a table row, so it gets its own collider,
		// renderer and highlight.
		GameObject exitCont = Make("door_exit_cont", 3.5f, 0, -7);
		GameObject exitDoor = Make("door_exit", 3.5f, 1, -7, "door_locked", 0, exitCont);
		Box(exitDoor, 0.1f, 2, 1);
		Rend(exitDoor);
		exitDoor.AddComponent<DoorInstance>();
		exitDoor.AddComponent<HighlightableObject>();
		Rend(Make("window", 3.5f, 1.5f, -7.8f, null, 0, exitCont));
		GameObject drawer = Get("roberts_office_drawer1_drawer_small_left");
		drawer.AddComponent<DrawerInstance>();
		drawer.AddComponent<AudioSource>();
		drawer.AddComponent<HighlightableObject>();
		// Setting parent keeps the note's world position but makes it move with the drawer.
		Get("note2").transform.parent = drawer.transform; // note 2 lies in it

		// the kitchen: its doors open together (DoorDetectAndOpen.OpenAll("kitchen"))
		GameObject kitchen = Make("kitchen", 7, 0, -2);
		// Each entry is "name x y z"; all three get the tag door_unlocked and the kitchen as
		// parent.
		foreach(string door in new string[]{ "door_fridge_big 8.8 1 -3", "door_cupboard_secondary_uppersingle 6.5 1.8 -3.8", "door_cupboard_left1 7.5 0.5 -3.8" }){
			string[] p = door.Split(' ');
			GameObject go = Make(p[0], F(p[1]), F(p[2]), F(p[3]), "door_unlocked", 0, kitchen);
			// The fridge door is 2 high, the cupboard doors 0.6.
			Box(go, 0.8f, p[0] == "door_fridge_big" ? 2 : 0.6f, 0.05f);
			Rend(go);
		}
		Make("fridge_light", 8.6f, 1.5f, -3.2f, null, 0, kitchen).AddComponent<Light>().enabled = false;
		GameObject gurgle = Make("coffee_maker_gurgle", 8.5f, 1, -1.1f);
		gurgle.AddComponent<AudioSource>().clip = new AudioClip("coffee_gurgle", 8f);
		Make("CoffeeSmokeSystem", 8.5f, 1.3f, -1).AddComponent<ParticleEmitter>().emit = false;
		GameObject dripp = Make("dripp", 7, 1, -3.5f);
		dripp.AddComponent<AudioSource>().clip = new AudioClip("dripping", 5f);
		// dripp.audio is the source added just above, set to loop.
		dripp.audio.loop = true;
		dripp.AddComponent<ParticleEmitter>().emit = false;
		GameObject cooler = Make("WaterCoolerSystem", 4.5f, 1, -1.5f);
		cooler.AddComponent<ParticleEmitter>().emit = false;
		// sound[35] is water_flow. EnvironmentWaterCooler toggles this object's emitter and plays
		// or stops this source, so both must stay on the same object.
		cooler.AddComponent<AudioSource>().clip = sound[35];
		cooler.AddComponent<EnvironmentWaterCooler>();
		Make("cooler body", 4.5f, 0.5f, -1.7f);
		Get("balloon").AddComponent<EnvironmentBalloon>();
		Get("trigger_kitchen_appliances").GetComponent<TriggerEvent>().environmentObj = new GameObject[]{ Get("balloon") };
		init.ballon = Get("balloon");
		// Switched off only after the trigger, Init and the cut-scene camera have their
		// references; Get still finds it through objs, but GameObject.Find does not find inactive
		// objects.
		Get("balloon").SetActive(false);

		// things that act on their own
		Get("phone").AddComponent<EnvironmentPhone>();
		Get("radio").AddComponent<AudioSource>();
		// The radio's song waits 20 seconds.
		Get("radio").AddComponent<EnvironmentRadio>().delaySongPlay = 20f;
		Get("printer").AddComponent<EnvironmentPrinter>().printerPaper = Prefab(paper);
		Get("projector_screen").AddComponent<EnvironmentProjScreen>();
		Make("point_light_throbbing4", -1.5f, 2.8f, 3).AddComponent<Light>();
		Make("throbbing_lights", -1.5f, 2.8f, 3).AddComponent<EnvironmentThrobbingLight>();
		Rend(Make("light_halo_throbbing1", -1.5f, 2.7f, 3));
		// The lamp gets a glow child 0.15 above it with a renderer, and a light at that same
		// point.
		Child("office_lamp_light", Rend(Child("office_lamp_glow", Get("lamp"), 0, 0.15f, 0)), 0, 0, 0).AddComponent<Light>();
		// Rigidbodies make these two chairs physical.
		foreach(string chair in new string[]{ "chair_standard_blue_moveable", "bar_stool_moveable" })
			Get(chair).AddComponent<Rigidbody>();
		foreach(string chair in new string[]{ "chair_standard_black1", "chair_standard_black2" })
			Get(chair).AddComponent<AudioSource>();
		Make("explosion_source1", -6, 0.5f, -11);

		// ceiling lights the widow puts out, and their halos
		float[] lights = { -1.5f, 1, -1.5f, -5, -1.5f, -12, 6.5f, -13, -1.5f, -18, 5, -21, -1, -30, 2, 2 };
		// The array holds x, z pairs, giving eight lights at height 2.8: light_dynamic1 at (-1.5,
		// 2.8, 1) through light_dynamic8 at (2, 2.8, 2).
		for(int i = 0; i < lights.Length / 2; i++){
			GameObject light = Make("light_dynamic" + (i + 1), lights[2 * i], 2.8f, lights[2 * i + 1], "dynamic_light");
			light.AddComponent<Light>();
			// Only even indices get a source, so lights 1, 3, 5 and 7 can play sound.
			if(i % 2 == 0) light.AddComponent<AudioSource>();
			// Each light has a matching halo 0.1 lower, tagged halo.
			Rend(Make("light_halo" + (i + 1), lights[2 * i], 2.7f, lights[2 * i + 1], "halo"));
		}
		float[] spawns = { -1.5f, -18, 2, -10, 6, -20, -0.75f, -33 };
		// Four spawn points from x, z pairs, all at height 0.5.
		for(int i = 0; i < spawns.Length / 2; i++)
			Make("spawn_point" + (i + 1), spawns[2 * i], 0.5f, spawns[2 * i + 1], "spawn_point");

		// batteries: waiting (colliders off) until the flashlight is found
		batteries.batteries = new GameObject[10];
		// Ten x, z pairs; battery1 sits at (-4.5, 0.9, 1).
		float[] spots = { -4.5f, 1, 8.5f, -2.2f, 4.5f, -5.5f, -2.6f, -15, 7.5f, -12.5f, 1.5f, -17, 7.5f, -19.5f, -2.6f, -22, 2.5f, -5, 5.5f, -16 };
		for(int i = 0; i < 10; i++){
			// Layer 8 like other interactables, but made outside the Solids loop, so no
			// HighlightableObject.
			GameObject battery = Make("battery" + (i + 1), spots[2 * i], 0.9f, spots[2 * i + 1], "battery", 8);
			Box(battery, 0.1f, 0.1f, 0.1f).enabled = false;
			Rend(battery);
			batteries.batteries[i] = battery;
		}

		// cut-scene cameras: the balloon (played by ObjectInteract), the two outros (played on activation)
		GameObject action1 = ActionCamera("ActionCamera1", 4.5f, 1.6f, -0.5f, Get("balloon").transform.position, 6f, "EndCutScene");
		// EndCutScene on this component turns off actionCamera1, which is set just below.
		CameraAnimation action1Anim = action1.AddComponent<CameraAnimation>();
		// No end event, so ActionCamera gives these two the outro's timed steps and lets them play
		// when activated.
		GameObject action2 = ActionCamera("ActionCamera2", 1.5f, 1.6f, -8, new Vector3(3.5f, 1, -7), 0f, null);
		GameObject action3 = ActionCamera("ActionCamera3", 2, 1.6f, -5.7f, new Vector3(4.4f, 1.2f, -5.7f), 0f, null);
		// Both the main camera's and the balloon camera's animation components point at the same
		// three cameras.
		foreach(CameraAnimation a in new CameraAnimation[]{ camAnim, action1Anim }){
			a.actionCamera1 = action1;
			a.actionCamera2 = action2;
			a.actionCamera3 = action3;
		}
		foreach(GameObject outro in new GameObject[]{ action2, action3 }){
			DoorExit exit = outro.AddComponent<DoorExit>();
			// sound[16] is widow_scream; both outros get it and Init's ending style.
			exit.screamSound = sound[16];
			exit.style = init.guiStyleEnding;
		}
		// All three stay inactive until the story switches one on.
		action1.SetActive(false);
		action2.SetActive(false);
		action3.SetActive(false);
	}

	// the widow: fades away (ObjectMaterial), burns (FireSmSide, BurningSmokeSystem), stares (widowFace)
	static GameObject Widow(){
		// Made at (0, 0.5, 0) and registered as Init's widow prefab by the caller.
		GameObject widow = Make("widow", 0, 0.5f, 0);
		widow.AddComponent<AudioSource>();
		// Kinematic, so physics does not move it while its trigger box still reports contacts.
		widow.AddComponent<Rigidbody>().isKinematic = true;
		Box(widow, 0.6f, 1.6f, 0.6f).isTrigger = true;
		Rend(widow);
		widow.AddComponent<ObjectMaterial>();
		widow.AddComponent<WidowBehavior>();
		Child("FireSmSide", widow, 0, 0.5f, 0).AddComponent<ParticleSystem>().enableEmission = false;
		Child("BurningSmokeSystem", widow, 0, 0.8f, 0).AddComponent<ParticleEmitter>().emit = false;
		Child("widowFace", widow, 0, 1.1f, 0.1f);
		return widow;
	}

	// a cut-scene camera whose clip's events call its scripts: endEvent at endTime, or (endEvent null) the outro's steps, played on activation
	static GameObject ActionCamera(string name, float x, float y, float z, Vector3 look, float endTime, string endEvent){
		// Position first, then LookAt, so the aim is computed from the final position.
		GameObject go = Make(name, x, y, z);
		go.transform.LookAt(look);
		go.AddComponent<Camera>();
		go.AddComponent<AudioSource>();
		foreach(Behaviour b in new Behaviour[]{ go.AddComponent<NoiseEffect>(), go.AddComponent<TwirlEffect>(), go.AddComponent<Vignetting>() }) b.enabled = false;
		go.AddComponent<SSAOEffect>();
		go.AddComponent<BloomAndLensFlares>();
		AnimationClip clip = new AnimationClip();
		clip.name = name + "_take";
		if(endEvent != null){
			// The balloon camera gets one event, EndCutScene at 6 seconds.
			clip.AddEvent(new AnimationEvent{ time = endTime, functionName = endEvent });
		}else{
			// the outro: the fade lifts, the widow comes and stares, the exit opens, the end
			string[] steps = { "FadeIn", "EndSpawnWidow", "InstantStare", "OpenExit", "TheEnd" };
			float[] times = { 0.5f, 3f, 6f, 8f, 12f };
			// The outro calls FadeIn at 0.5 s, EndSpawnWidow at 3 s, InstantStare at 6 s, OpenExit
			// at 8 s and TheEnd at 12 s.
			for(int i = 0; i < steps.Length; i++) clip.AddEvent(new AnimationEvent{ time = times[i], functionName = steps[i] });
		}
		Animation anim = go.AddComponent<Animation>();
		anim.clip = clip;
		// True only for the outros; the balloon clip must be started by other code.
		anim.playAutomatically = endEvent == null;
		return go;
	}

	// a title button at a viewport height (x 0.37)
	static GameObject Button(string name, string label, float y){
		// Only y varies between buttons; x is fixed at 0.37 and z is 0.
		GameObject go = Make(name, 0.37f, y, 0);
		go.AddComponent<GUITitleButton>().label = label;
		return go;
	}

	static void Pickup(string name, Init.inventoryItemsType item, string itemName){
		ObjectPickup pickup = Get(name).AddComponent<ObjectPickup>();
		pickup.item = item;
		pickup.itemName = itemName;
	}

	// an arm model under the camera, out of view and hidden until used
	static GameObject Hand(string name, GameObject cam){
		// Each arm sits at local (0.2, -0.45, 0.4) below the camera and starts inactive.
		GameObject go = Child(name, cam, 0.2f, -0.45f, 0.4f);
		Rend(go);
		go.SetActive(false);
		return go;
	}

	/// <summary>
	/// Sets tag, layer and parent, then the world position, so a parented object keeps the given
	/// world coordinates rather than being offset by its parent.
	/// </summary>
	static GameObject Make(string name, float x, float y, float z, string tag = null, int layer = 0, GameObject parent = null){
		GameObject go = new GameObject(name);
		if(tag != null) go.tag = tag;
		go.layer = layer;
		if(parent != null) go.transform.parent = parent.transform;
		go.transform.position = new Vector3(x, y, z);
		objs[name] = go;
		return go;
	}

	static GameObject Child(string name, GameObject parent, float x, float y, float z, string tag = null){
		// Made at the origin under the parent; the local position then replaces that, so x, y, z
		// are offsets from the parent.
		GameObject go = Make(name, 0, 0, 0, tag, 0, parent);
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	static GameObject Get(string name){
		// Throws KeyNotFoundException if the name has not yet been made in this build.
		return objs[name];
	}

	static GameObject Prefab(GameObject go){
		// Returns the same object so a call can be nested inside an assignment.
		Host.Prefab(go);
		return go;
	}

	static BoxCollider Box(GameObject go, float sx, float sy, float sz){
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = new Vector3(sx, sy, sz);
		// Returns the collider so callers can set isTrigger or enabled.
		return box;
	}

	static GameObject Rend(GameObject go){
		go.AddComponent<MeshRenderer>().material = new Material();
		// Returns the object so the call can be nested, as with the lamp glow.
		return go;
	}

	// a renderer with n materials
	static GameObject Mats(GameObject go, int n){
		Material[] mats = new Material[n];
		for(int i = 0; i < n; i++) mats[i] = new Material();
		// A renderer already added by Rend (my_screen) has its materials replaced; objects without
		// one, such as the IT screens, get one here.
		if(go.renderer == null) go.AddComponent<MeshRenderer>();
		go.renderer.materials = mats;
		return go;
	}

	static Texture2D Tex(string name, int w, int h){
		Texture2D tex = new Texture2D(w, h);
		tex.name = name;
		return tex;
	}

	static GUIStyle Style(){
		GUIStyle style = new GUIStyle();
		style.normal.textColor = Color.white;
		return style;
	}

	static IEnumerable<string> Lines(string table){
		foreach(string line in table.Split('\n'))
			if(line.Trim().Length > 0) yield return line.Trim();
	}

	static float F(string s){
		// Invariant culture, as with the sound lengths.
		return float.Parse(s, CultureInfo.InvariantCulture);
	}
}
