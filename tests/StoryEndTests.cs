using System.Linq;
using UnityEngine;
using Xunit;

// Issue 6: the story's end, scenarios 21 to 28: warp, candle, fire, extinguisher, exit, the ending
public class StoryEndTests {

	static bool LightsOn(){
		// All is true on an empty set, so a scene with no dynamic_light objects counts as lit.
		return GameObject.FindGameObjectsWithTag("dynamic_light").All(l => l.GetComponent<Light>().enabled);
	}

	[Fact]
	public void WarpThroughTheEmergencyDoorThenNoteCandleAndZippo(){
		Play.At(21);
		Init game = Play.Game();
		Play.Do("goto door_emergency2");
		Play.Do("click");
		Play.Wait(8f);
		Assert.Equal(22, Init.scenario);
		// The warp puts the player exactly at startPoint, within 1 cm.
		Assert.True(Vector3.Distance(GameObject.Find("Player").transform.position, game.startPoint) < 0.01f);
		// startPoint: lights out, fog, the haunting music, note 3
		Assert.True(RenderSettings.fog);
		Assert.True(GameObject.FindGameObjectsWithTag("dynamic_light").All(l => !l.GetComponent<Light>().enabled));
		Assert.Equal("haunting_music", Camera.main.audio.clip.name);
		Assert.True(game.notes[3].activeSelf);

		Play.PickUp("note4", 1);
		Assert.Equal(23, Init.scenario);
		Assert.Contains("Picked up Note from Robert #3", Play.Screen());
		Assert.NotNull(GameObject.Find("bar_stool_moveable").GetComponent<EnvironmentExplosiveForce>());

		Play.Do("goto candle");
		Play.Do("click");
		Play.Wait(1f);
		Assert.Contains("A candle.", Play.Screen());
		// Three more clicks read through the candle's lines; the last one picks it up.
		for(int i = 0; i < 3; i++){
			Play.Do("click");
			Play.Wait(1f);
		}
		Assert.Equal(24, Init.scenario);
		Assert.Contains("Picked up Candle\nThrowable when lit (\"LMB\")", Play.Screen());

		// Single throws unless exactly one zippo is active.
		Play.PickUp(game.zippos.Single(z => z.activeSelf).name, 2);
		Assert.Equal(25, Init.scenario);
		Assert.Contains(Init.inventoryItemsType.ZIPPO, game.inventoryItems);

		// F: the candle arm comes up and the zippo lights it
		Play.Do("press F");
		Play.Wait(4f);
		EnvironmentFlashLight light = game.GetComponent<EnvironmentFlashLight>();
		Assert.True(light.candleIsLit && light.candleArm.activeSelf);
		Assert.True(light.candleArm.transform.FindChild("candle").FindChild("FireTorch").gameObject.activeSelf);
		Assert.False(Init.badEnding);
		// A script exception fails the test even when every assert above passed.
		Assert.DoesNotContain(Host.log, l => l.StartsWith("Exception in"));
	}

	[Fact]
	public void ThrowTheLitCandleThenPutOutTheFire(){
		Play.At(25);
		Init game = Play.Game();
		// what the story gave: the candle and the zippo
		game.inventoryItems.AddRange(new[]{ Init.inventoryItemsType.CANDLE, Init.inventoryItemsType.ZIPPO });
		game.inventoryItemsNames.AddRange(new[]{ "Candle", "Zippo lighter" });
		Play.Do("press F");
		Play.Wait(4f);

		// out of Robert's office into the hallway: the widow appears behind; turn round to her and throw
		Play.Do("goto startPoint");
		Play.Do("goto trigger_final");
		Assert.Contains("Throw the candle!", Play.Screen());
		Assert.True(game.widowInstance != null);
		// 60 units at 3 degrees each makes 180 degrees, to face her.
		Play.Do("turn 60 0");   // half a turn (3 degrees a unit)
		Play.Wait(0.5f);
		Play.Do("click");
		Play.Wait(1f);
		Assert.True(game.fireInstance != null);
		Vector3 flight = game.fireInstance.transform.position - game.transform.position;
		// Only the horizontal distance is measured, so the drop itself doesn't count as flight.
		Assert.True(new Vector2(flight.x, flight.z).magnitude > 1f);   // it flew before it fell
		Assert.Contains("I need to put this fire out!", Play.Screen());
		Play.Wait(8f);
		// A destroyed Unity object compares equal to null.
		Assert.True(game.widowInstance == null);   // burned by the fire and gone
		Play.Do("click");

		Play.PickUp("fire_extinguisher1", 1);
		Assert.Equal(26, Init.scenario);
		Assert.True(Camera.main.GetComponent<RotationMotor>().hand6.activeSelf);
		// aim at the fire, not dead centre, and hold the button
		Play.Do("goto Fire(Clone)");
		// One unit turns 3 degrees off dead centre.
		Play.Do("turn 1 0");
		Play.Do("hold 13");
		Play.Wait(1f);
		Assert.True(game.fireInstance == null);
		Assert.Equal(27, Init.scenario);
		Assert.True(game.notes[4].activeSelf);
		Assert.False(Camera.main.GetComponent<RotationMotor>().hand6.activeSelf);
		Assert.DoesNotContain(Host.log, l => l.StartsWith("Exception in"));
	}

	// at 27: the lights went out at 22, the fire is out, Robert's last words lie on his desk
	static void AtLastWords(bool badEnding){
		Play.At(27);
		Init game = Play.Game();
		// Set before anything in the ending reads it.
		Init.badEnding = badEnding;
		// Play.At(27) skips scenario 22, so its lights out is applied here.
		game.TurnOnLights(false);
		// Note 5's pickup is set up by hand with its item and name, which the story would
		// otherwise have done.
		ObjectPickup words = game.notes[4].AddComponent<ObjectPickup>();
		words.item = Init.inventoryItemsType.MESSAGE_FROM_ROBERT4;
		words.itemName = "Robert's last words";
		game.notes[4].SetActive(true);
	}

	// Robert's last words, out through the exit door; returns the ending's screen
	static string LeaveThroughTheExit(string outroCamera){
		Play.Do("goto note5");
		Play.Do("click");
		Play.Wait(1f);
		Assert.Contains("I guess it's time to head home.", Play.Screen());
		Play.Do("click");
		Play.Wait(1f);
		Assert.Contains("...Thank you, Robert.", Play.Screen());
		Play.Do("click");
		Play.Wait(1f);
		Assert.Equal(28, Init.scenario);
		Assert.Equal("door_unlocked", GameObject.Find("door_exit").tag);
		// The lights come back on only for the good ending.
		Assert.Equal(!Init.badEnding, LightsOn());

		Play.Do("goto door_exit");
		Play.Do("click");
		Play.Wait(3f);
		// The good ending's outro runs on ActionCamera2 and the bad ending's on ActionCamera3.
		Assert.Equal(outroCamera, Camera.main.name);
		Play.Wait(24f);
		Assert.True(Init.canOpenExit && Init.theEnd);
		// Captured mid-ending, before the return to the title clears it.
		string ending = Play.Screen();
		Assert.StartsWith("[black]", ending);   // the fade lies under the ending's lines
		Play.Wait(15f);
		Assert.Equal("Main Camera", Camera.main.name);
		Assert.Contains("New Game", Play.Screen());
		return ending;
	}

	[Fact]
	public void GoodEndingWithAClue(){
		AtLastWords(false);
		// This clue makes cluesFound 1, the number the ending text reports.
		Play.PickUp("note6", 1);
		Assert.Equal(1, Init.cluesFound);
		string ending = LeaveThroughTheExit("ActionCamera2");
		Assert.Contains("You survived the night and escaped the threat of the black widow.\n...However, you found\n1 of the clues.\nOne question remains: will you be back tomorrow?", ending);
		Assert.Contains("narrator_good_clues", Host.sounds);
	}

	[Fact]
	public void BadEndingWithNoClues(){
		AtLastWords(true);
		string ending = LeaveThroughTheExit("ActionCamera3");
		Assert.Contains("You escaped the threat of the black widow...Or did you?\n...Unfortunately, you found\nno clues.\nOne question remains: will you be back tomorrow?", ending);
		Assert.Contains("narrator_bad_noclues", Host.sounds);
	}
}
