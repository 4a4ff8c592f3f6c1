using System.Linq;
using UnityEngine;
using Xunit;

// Issue 9: save from the terminal, continue from the title screen, the settings
public class SaveTests {

	// at my desk: log on, save, log off
	static void SaveAtMyComputer(){
		Play.Do("goto my_screen");
		Play.Do("click");
		// Seven seconds passes the password line before anything is typed.
		Play.Wait(7f); // past the password line
		Play.Do("type me");
		Play.Do("type echelon");
		Play.Do("type save");
		// The save must report success here, because the exit that follows would pass either way.
		Assert.Contains("Game state saved!", Play.Get<GUITerminal>("Main Camera").inputTerminal);
		Play.Do("type exit");
		Play.Wait(3f);
	}

	// the start run again on the saved prefs, and Continue clicked
	static void Continue(){
		// The saved game is read from the prefs, so without keepPrefs Continue would have nothing
		// to load.
		Play.Title(keepPrefs: true);
		// Cleared so that the door_open check below only sees sounds played after Continue.
		Host.sounds.Clear();
		Play.Do("click Continue");
		Play.Wait(4f);
	}

	[Fact]
	public void ASavedGameContinuesWhereItWasLeft(){
		Play.At(4);
		Play.Do("goto toilet");
		Play.Do("click");
		Play.Wait(2f);
		Play.Do("click");
		Play.Wait(3f);
		Play.Do("goto trigger_robertsoffice");
		Play.Do("goto roberts_door");
		Play.Do("click");
		Play.Wait(4f);
		Assert.True(Play.Game().robertsDoorOpen);
		// later on, the blue chair is pushed by the cooler
		Init.scenario = 7;
		Play.Do("goto trigger_movechair");
		Play.Wait(1.5f);
		// Read after the push and before the save, so the comparison after Continue checks the
		// restored position.
		Vector3 chair = GameObject.Find("chair_standard_blue_moveable").transform.position;
		SaveAtMyComputer();
		// This is where the save put the player; the player's transform must match it after
		// Continue.
		Vector3 saved = Play.Get<PlayerMove>("Player").myLastPosition;

		Continue();
		Init game = Play.Game();
		Assert.Equal(7, Init.scenario);
		Assert.Equal(new[]{ Init.inventoryItemsType.ROBERTS_KEY }, game.inventoryItems);
		Assert.Equal(new[]{ "Robert's key" }, game.inventoryItemsNames);
		Assert.Equal(saved, GameObject.Find("Player").transform.position);
		Assert.Equal(chair, GameObject.Find("chair_standard_blue_moveable").transform.position);
		// Robert's door opens without its sound; the whiteboard's writing shows
		Assert.True(game.robertsDoorOpen && Play.Get<DoorInstance>("roberts_door").isOpen);
		Assert.DoesNotContain("door_open", Host.sounds);
		Assert.True(GameObject.Find("whiteboard_writing").renderer.enabled);
		// the title screen and its camera are gone; the player has control
		Assert.DoesNotContain("New Game", Play.Screen());
		Assert.Null(GameObject.Find("PortalCamera"));
		// Every one of these flags must be cleared after loading, or the player would stay without
		// control.
		Assert.False(Init.intro || Init.cutScene || Init.animationSequence || Init.hasContinued);
		Assert.False(game.audio.isPlaying);   // the title music has stopped
	}

	[Fact]
	public void FromScenario22TheLightsStayOutAndTheCandleIsCarried(){
		Play.At(23);
		Init game = Play.Game();
		// Play.At does not hand out earlier items, so the candle is added by hand. Both lists are
		// kept in step: item and name at the same index.
		game.inventoryItems.Add(Init.inventoryItemsType.CANDLE);
		game.inventoryItemsNames.Add("Candle");
		SaveAtMyComputer();

		Continue();
		game = Play.Game();
		Assert.Equal(23, Init.scenario);
		// The lights out, the fog and the music from scenario 22 must be applied again on load,
		// not only when played into.
		Assert.True(GameObject.FindGameObjectsWithTag("dynamic_light").All(l => !l.GetComponent<Light>().enabled));
		Assert.True(RenderSettings.fog);
		Assert.Equal("haunting_music", Camera.main.audio.clip.name);
		Assert.True(Camera.main.audio.isPlaying);
		// the candle is in the pocket, not on the shelf; a zippo waits to be found
		Assert.Null(GameObject.FindGameObjectWithTag("candle"));
		Assert.Single(game.zippos, z => z.activeSelf && z.GetComponent<ObjectPickup>() != null);
	}

	[Fact]
	public void SettingsAreReadAndApplied(){
		Play.Title();
		PlayerPrefs.SetInt("quality", 1);
		// invert_y 0 overrides the inverted default that WidowTests relies on.
		PlayerPrefs.SetInt("use_halos", 0);
		PlayerPrefs.SetInt("ssao", 0);
		PlayerPrefs.SetInt("glow", 1);
		PlayerPrefs.SetInt("invert_y", 0);
		PlayerPrefs.Save();
		// The title is run again so the start reads these prefs; saving them alone applies
		// nothing.
		Play.Title(keepPrefs: true);
		Assert.Equal(1, QualitySettings.GetQualityLevel());
		Assert.Empty(GameObject.FindGameObjectsWithTag("halo"));
		Assert.Null(Play.Get<SSAOEffect>("Main Camera"));
		Assert.NotNull(Play.Get<BloomAndLensFlares>("Main Camera"));
		// the Y axis not inverted: the mouse pushed up looks up
		Play.Do("click New Game");
		// Wait long enough that a mouse turn moves the camera.
		Play.Wait(20f);
		Play.Do("turn 0 1");
		// A positive forward.y means looking up; 0.01 leaves room for rounding.
		Assert.True(Camera.main.transform.forward.y > 0.01f);
	}
}
