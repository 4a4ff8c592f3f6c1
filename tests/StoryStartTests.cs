using System.Linq;
using UnityEngine;
using Xunit;

// Issue 4: the story's first part, scenarios 1 to 14, played as a player plays it
public class StoryStartTests {

	// the line is on the screen; a click moves on
	static void Read(string line){
		Assert.Contains(line, Play.Screen());
		Play.Do("click");
		// Half a second lets the next line replace this one.
		Play.Wait(0.5f);
	}

	[Fact]
	public void FirstPartPlaysFromANewGameToNoteOne(){
		Play.NewGame();
		Init init = Play.Game();
		Transform cam = init.transform;
		PlayerMove player = Play.Get<PlayerMove>("Player");
		Assert.Equal(1, Init.scenario);
		// the intro's last timed NextMessage (22.5 s after it began) would skip a line shown then
		Play.Wait(3f);

		// 1: at Robert's office the camera turns to his monitor for three lines, then control comes back
		Play.Do("goto trigger_robertsoffice");
		Play.Wait(2.5f);
		// The cut-scene both turns the camera and holds the player.
		Assert.True(Init.cutScene && player.isLookingAt);
		Vector3 monitor = GameObject.Find("roberts_computer_monitor").transform.position;
		// Within 5 degrees of the monitor counts as facing it.
		Assert.True(Vector3.Angle(cam.forward, monitor - cam.position) < 5f);
		Read("Robert's office...");
		Read("I wonder where he went?");
		Read("One day he's here");
		// Both flags clear only after the third line.
		Assert.False(Init.cutScene || player.isLookingAt);

		// 1 to 3: the coffee maker gurgles and smokes; the hint, then its line and the cup
		Play.Do("goto trigger_coffe");
		// The trigger alone moves the scenario, with no wait.
		Assert.Equal(2, Init.scenario);
		Assert.True(GameObject.Find("coffee_maker_gurgle").audio.isPlaying);
		Assert.True(GameObject.Find("CoffeeSmokeSystem").particleEmitter.emit);
		Play.Wait(2f);
		Play.Do("goto coffee_maker");
		Play.Wait(0.5f);
		// Aiming at the coffee maker shows the click hint.
		Assert.Contains("[guiLmbIcon]", Play.Screen());
		Play.Do("click");
		Play.Wait(0.5f);
		Assert.Contains("I better get back to work.", Play.Screen());
		Assert.Equal(3, Init.scenario);
		Assert.True(init.GetComponent<RotationMotor>().hand.activeSelf);
		// Material slot 2 of my_screen switches to the second object texture.
		Assert.Same(init.objectTextures[1], GameObject.Find("my_screen").renderer.materials[2].mainTexture);
		// After 4 s the line is gone.
		Play.Wait(4f);
		Assert.DoesNotContain("I better get back to work.", Play.Screen());
		Play.Do("click");
		Play.Wait(1f);
		Assert.Contains("I've had enough coffee for now.", Play.Screen());
		Play.Wait(4f);

		// 3 to 4: the message on the screen seats the player; Space stands them up, even when both lines
		// were clicked through before the sit; the chair seats them too
		Play.Do("goto trigger_computermessage");
		// The first line appears within 0.55 s of the trigger.
		Play.Wait(0.55f);
		Assert.Contains("What's this?", Play.Screen());
		// Both lines are clicked through before the sit finishes; Space must still stand the
		// player up.
		Play.Do("click");
		Play.Wait(0.1f);
		Assert.Contains("When did I type this?", Play.Screen());
		Play.Do("click");
		Play.Wait(1.5f);
		Assert.Equal(4, Init.scenario);
		Assert.True(player.isSeatedInChair);
		Play.Do("press Space");
		Play.Wait(1f);
		Assert.False(player.isSeatedInChair || player.isLookingAt);
		// The chair also seats the player outside the message.
		Play.Do("goto my_chair");
		Play.Do("click");
		Play.Wait(1.5f);
		Assert.True(player.isSeatedInChair);
		Play.Do("press Space");
		Play.Wait(1f);

		// 4 to 5: Robert's key in the toilet
		Play.Do("goto toilet");
		Play.Do("click");
		Play.Wait(1.5f);
		Assert.True(init.GetComponent<DepthOfFieldScatter>().enabled);
		// The key is brought within 0.5 m of the camera, under depth of field.
		Assert.True(Vector3.Distance(GameObject.Find("key").transform.position, cam.position) < 0.5f);
		Read("There's something in the toilet.");
		Assert.Equal(5, Init.scenario);
		Assert.Contains("Picked up Robert's key", Play.Screen());
		Assert.Equal(new[]{ Init.inventoryItemsType.ROBERTS_KEY }, init.inventoryItems);
		Assert.True(GameObject.Find("whiteboard_writing").renderer.enabled);
		// The throbbing stops once the key is taken.
		Assert.False(EnvironmentThrobbingLight.isThrobbing);

		// 5 to 8: the projector screen rolls, two knocks on the emergency door
		// (Robert's door: LockedDoorOpensOnlyWithItsKey)
		Play.Do("goto trigger_projector_screen");
		Assert.Equal(6, Init.scenario);
		Play.Do("goto trigger_doorknock");
		// 9 s covers both knock sequences, moving from 6 to 8.
		Play.Wait(9f);
		Assert.Equal(8, Init.scenario);
		Assert.Contains("knock_light_three", Host.sounds);
		// The projector screen has rolled up above 5.
		Assert.True(GameObject.Find("projector_screen").transform.position.y > 5f);

		// 8 to 9: Robert's whiteboard
		Play.Do("goto trigger_robert_whiteboard");
		Play.Wait(1f);
		Read("Devil in veil?");
		Read("Robert sure had some demons...");
		// The scenario moves after the second line, before the third is read.
		Assert.Equal(9, Init.scenario);
		Read("Who is he talking about?");

		// 9 to 11: hard knocks, the dripping starts (in, out and in again: one knocking)
		Play.Do("goto trigger_doorknock");
		// Stepping out and back in must not knock again: only one knock_hard_three may play.
		Play.Do("move 0 -1 0.6");
		Play.Do("goto trigger_doorknock");
		Play.Wait(6f);
		Assert.Equal(11, Init.scenario);
		Assert.Single(Host.sounds, s => s == "knock_hard_three");
		Assert.True(GameObject.Find("dripp").audio.isPlaying);

		// 11: the kitchen opens and the balloon is there
		Play.Do("goto trigger_kitchen_appliances");
		Play.Wait(4.5f);
		Assert.True(GameObject.Find("door_fridge_big").GetComponent<DoorInstance>().isOpen);
		Assert.True(init.ballon.activeSelf);

		// 11 to 12: the balloon's cut-scene on ActionCamera1, then the Main Camera and control come back
		Play.Do("goto balloon");
		Play.Do("click");
		// The click alone switches to ActionCamera1, with no wait.
		Assert.Equal(12, Init.scenario);
		Assert.Equal("ActionCamera1", Camera.main.name);
		// The Main Camera is disabled while the action camera is in use.
		Assert.False(init.GetComponent<Camera>().enabled);
		// The cut-scene creates the widow.
		Assert.NotEmpty(Object.FindObjectsOfType(typeof(WidowBehavior)));
		Play.Wait(7f);
		Assert.Equal("Main Camera", Camera.main.name);
		Assert.False(Init.cutScene || Init.animationSequence);

		// 12 to 13: the widow glides down the hallway, note 1 appears
		Play.Do("goto trigger_widow_moving_hallway");
		Play.Wait(1f);
		Assert.Equal(13, Init.scenario);
		Vector3 widow = ((WidowBehavior)Object.FindObjectsOfType(typeof(WidowBehavior)).Single()).transform.position;
		Assert.True(widow.z < -4.3f);
		Assert.True(init.notes[0].activeSelf);

		// 13 to 14: note 1; note 2 appears and Robert's small drawer can slide
		Play.Do("goto note1");
		Play.Do("click");
		Play.Wait(1f);
		Read("It's a note.");
		Assert.Equal(14, Init.scenario);
		Assert.Contains("Picked up Note from Robert #1", Play.Screen());
		// Note 1 is the last item added.
		Assert.Equal(Init.inventoryItemsType.MESSAGE_FROM_ROBERT1, init.inventoryItems.Last());
		Assert.True(init.notes[1].activeSelf);
		Assert.Equal("drawer", GameObject.Find("roberts_office_drawer1_drawer_small_left").tag);
		Assert.DoesNotContain(Host.log, l => l.StartsWith("Exception in"));
	}

	[Fact]
	public void LockedDoorOpensOnlyWithItsKey(){
		Play.NewGame();
		Init init = Play.Game();
		GameObject door = GameObject.Find("roberts_door");
		// without the key: it rattles and stays shut
		Play.Do("goto trigger_widow_moving_hallway");
		Play.Do("goto roberts_door");
		Play.Do("click");
		Play.Wait(3f);
		Assert.Contains("door_locked", Host.sounds);
		Assert.Equal("door_locked", door.tag);
		Assert.False(door.GetComponent<DoorInstance>().isOpen || init.robertsDoorOpen);
		// with it (as the toilet gives it): unlocked and open
		init.inventoryItems.Add(Init.inventoryItemsType.ROBERTS_KEY);
		Play.Do("click");
		Play.Wait(0.5f);
		Assert.Contains("Used Robert's key", Play.Screen());
		// 0.5 s plus 6.5 s gives 7 s for unlocking and opening.
		Play.Wait(6.5f);
		Assert.Equal("door_unlocked", door.tag);
		Assert.True(door.GetComponent<DoorInstance>().isOpen && init.robertsDoorOpen);
		Assert.Contains("door_unlock", Host.sounds);
	}
}
