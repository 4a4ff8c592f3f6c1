using System.Linq;
using UnityEngine;
using Xunit;

// Issue 8: the office's objects: doors, drawers, the phone, the printer, the blue chair
public class OfficeTests {

	/// <summary>
	/// Shared by all tests: each test calls Sounds() once first to step past what earlier steps or
	/// tests played.
	/// </summary>
	static int mark;

	// the clips that started to sound since the last call
	static string[] Sounds(){
		string[] s = Host.sounds.Skip(mark).ToArray();
		mark = Host.sounds.Count;
		return s;
	}

	[Fact]
	public void ADoorAndADrawerOpenAndCloseByClicks(){
		Play.NewGame();
		HighlightingEffect outline = Play.Get<HighlightingEffect>("Main Camera");
		// Off until the view rests on something highlightable.
		Assert.False(outline.enabled);
		// a door tagged open at the start stands open
		Assert.True(Play.Get<DoorInstance>("door_conference").isOpen);

		GameObject door = GameObject.Find("door_bathroom");
		Play.Do("goto door_bathroom");
		// 0.1 s is enough for the highlight to follow the view.
		Play.Wait(0.1f);
		Assert.True(outline.enabled && door.GetComponent<HighlightableObject>().highlighted);
		Sounds();
		Play.Do("click");
		// Five seconds lets the swing finish; open is 70°, closed 0°, compared to whole degrees.
		Play.Wait(5f);
		Assert.True(door.GetComponent<DoorInstance>().isOpen);
		Assert.Equal(70f, door.transform.eulerAngles.y, 0);
		Assert.Contains("door_open", Sounds());
		Play.Do("click");
		Play.Wait(5f);
		Assert.False(door.GetComponent<DoorInstance>().isOpen);
		Assert.Equal(0f, door.transform.eulerAngles.y, 0);
		Assert.Contains("door_close", Sounds());

		// the right drawer slides 0.4 m to the right and back
		GameObject drawer = GameObject.Find("desk_drawer_right1");
		float x = drawer.transform.position.x;
		Play.Do("goto desk_drawer_right1");
		Play.Do("click");
		Play.Wait(4f);
		Assert.True(drawer.GetComponent<DrawerInstance>().isOpen);
		// Compared to one decimal: 0.4 m to the right of where it started.
		Assert.Equal(x + 0.4f, drawer.transform.position.x, 1);
		Assert.Contains("drawer_slide", Sounds());
		Play.Do("goto desk_drawer_right1");
		Play.Do("click");
		Play.Wait(4f);
		Assert.False(drawer.GetComponent<DrawerInstance>().isOpen);
		Assert.Equal(x, drawer.transform.position.x, 1);

		// looking away: nothing outlined
		Play.Do("goto trigger_coffe");
		Play.Wait(0.1f);
		Assert.False(outline.enabled);
	}

	[Fact]
	public void ThePhoneRingsAndIsAnswered(){
		Play.At(5);
		EnvironmentPhone phone = Play.Get<EnvironmentPhone>("phone");
		// With the ring due after 2 s, the 3 s wait below hears it.
		phone.delayRingPlay = 2f; // the call comes soon
		Play.Do("goto phone");
		Sounds();
		Play.Wait(3f);
		Assert.True(phone.isRinging && phone.audio.isPlaying);
		// Exactly one new clip: the ring and nothing else.
		Assert.Equal(new[]{ "phone_ring" }, Sounds());
		Play.Do("click");
		Play.Wait(1f);
		Assert.True(phone.hasAnswered);
		Assert.Equal(1, phone.calls);
		Assert.Equal(new[]{ "phone_frank" }, Sounds());
		// Nine more seconds reach the idle tone after the call.
		Play.Wait(9f);
		Assert.Contains("phone_idle_tone", Sounds());
		// a click after the call only wonders
		Play.Do("click");
		Play.Wait(1f);
		Assert.Contains("Who was that on the phone?", Play.Screen());
		// a ring still sounding when the story leaves the phone's scenarios stops
		phone.InstantRing(1f);
		// After 1.5 s the ring is still sounding, so the stop below comes from the scenario
		// change.
		Play.Wait(1.5f);
		Assert.True(phone.audio.isPlaying);
		Init.scenario = 25;
		Play.Wait(0.5f);
		Assert.False(phone.audio.isPlaying);
	}

	[Fact]
	public void ThePrinterPrintsASheetAndTheBathroomDoorOpensByItself(){
		Play.At(4);
		Sounds();
		// At 45 s into scenario 4 the sheet is out but the door is still shut.
		Play.Wait(45f);
		Assert.Contains("printer_warmup", Sounds());
		PrinterPaper paper = (PrinterPaper)Object.FindObjectsOfType(typeof(PrinterPaper)).FirstOrDefault();
		Assert.NotNull(paper);
		Assert.Equal(-20.05f, paper.transform.position.z, 2); // slid out of the printer and lying there
		// the bathroom door opens 60 s into scenario 4
		DoorInstance door = Play.Get<DoorInstance>("door_bathroom");
		Assert.False(door.isOpen);
		// 45 + 20 = 65 s, past the 60 s mark.
		Play.Wait(20f);
		Assert.True(door.isOpen);
	}

	[Fact]
	public void TheBlueChairIsPushedAwayFromTheCooler(){
		Play.At(7);
		GameObject chair = GameObject.Find("chair_standard_blue_moveable");
		Vector3 start = chair.transform.position;
		Sounds();
		Play.Do("goto trigger_movechair");
		Play.Wait(1.5f);
		Vector3 now = chair.transform.position;
		// More than 0.3 m lower on z than at the start.
		Assert.True(now.z < start.z - 0.3f); // away from the cooler
		Assert.True(Mathf.Abs(now.y - start.y) < 0.01f); // back on the floor
		Assert.Contains(Sounds(), s => s.StartsWith("chair_hit"));
	}
}
