/*
 * Drives two scripted play sessions through the office computers' terminal and checks both its
 * text buffer and the rendered screen. Each test walks to a screen, clicks it, logs in, runs
 * shell-like commands and checks the clue counter. It then closes the terminal and checks that the
 * camera and controls are handed back.
 */
using UnityEngine;
using Xunit;

// Issue 3: the office computers' terminal (GUITerminal)
public class TerminalTests {

	/// <summary>
	/// Returns the whole accumulated terminal text, so a check can match any earlier line, not just
	/// the latest output.
	/// </summary>
	static string Terminal(){
		return Play.Get<GUITerminal>("Main Camera").inputTerminal;
	}

	[Fact]
	public void MyComputerLogsInListsReadsAClueAndCloses(){
		Play.NewGame();
		Play.Wait(3f); // past the intro's last timed NextMessage (22.5 s after it began)
		Play.Do("goto my_screen");
		Play.Do("click");
		Play.Wait(3f);
		Camera cam = Camera.main;
		Assert.Contains("Please log in.", Play.Screen());
		Assert.Contains("My password? I had a note here somewhere...", Play.Screen());
		Assert.True(Screen.showCursor && Play.Get<PlayerMove>("Player").isLookingAt);
		Assert.Equal(35f, cam.fieldOfView, 1);
		// the line moves on by itself; the password note appears and fades in
		Play.Wait(4f);
		Assert.DoesNotContain("My password?", Play.Screen());
		GameObject note = GameObject.FindGameObjectWithTag("note3");
		Assert.True(note != null && note.renderer.material.color.a > 0.99f);
		// walking and looking do nothing while it is open
		Vector3 at = cam.transform.position;
		Quaternion facing = cam.transform.rotation;
		Play.Do("move 0 1 0.5");
		Play.Do("turn 5 5");
		Assert.True(Vector3.Distance(at, cam.transform.position) < 0.01f);
		Assert.True(Quaternion.Angle(facing, cam.transform.rotation) < 0.1f);

		Play.Do("type bob");
		Play.Do("type me");
		Play.Do("type wrong");
		// Splitting on the phrase gives one more piece than there are occurrences, so two failed
		// attempts give Length 3 and a count of 2.
		Assert.Equal(2, Terminal().Split("Bad login attempt").Length - 1);
		Play.Do("type me");
		// Typed as raw keys so the backspace counts: the nine keystrokes leave seven characters,
		// shown masked as seven asterisks.
		Host.Type("echelonX\b");
		Play.Wait(0.1f);
		Assert.Contains("Password: *******", Play.Screen());
		Play.Do("type ");
		Assert.Contains("Welcome, me", Terminal());

		Play.Do("type ls");
		Assert.Contains("home/", Terminal());
		Play.Do("type cd home/TheBoss");
		Play.Do("type cat staff_evaluation.odt");
		Assert.Contains("Employee name: Robert", Terminal());
		// Reading this file is the first clue found in a fresh game.
		Assert.Equal(1, Init.cluesFound);
		Play.Do("type cat journal.txt");
		Assert.Contains("File does not exist or is protected!", Terminal());
		Play.Do("type dance");
		Assert.Contains("Unknown command: dance", Play.Screen());
		Assert.Contains("/home/TheBoss$", Play.Screen());

		// exit: the terminal closes, the camera zooms back, control returns
		Play.Do("type exit");
		Play.Wait(3f);
		// After the wait, the component is gone from the camera and the field of view is back from
		// 35 to 50.
		Assert.Null(cam.GetComponent<GUITerminal>());
		Assert.DoesNotContain("Please log in.", Play.Screen());
		Assert.Equal(50f, cam.fieldOfView, 1);
		Assert.True(Screen.lockCursor && !Play.Get<PlayerMove>("Player").isLookingAt);
		Play.Do("move 0 -1 0.5");
		// The same kind of move that left the camera within 0.01 m while the terminal was open now
		// shifts it more than 0.2 m.
		Assert.True(Vector3.Distance(at, cam.transform.position) > 0.2f);
	}

	[Fact]
	public void RobertsComputerTakesOnlyRobertAndShowsHisHome(){
		Play.At(5);
		Play.Do("goto roberts_screen");
		Play.Do("click");
		Play.Wait(1f);
		Assert.Contains("ABYSS", Play.Screen());
		Play.Do("type me");
		// On this machine a wrong name alone already produces the refusal.
		Assert.Contains("Bad login attempt", Terminal());
		Play.Do("type Robert");
		Play.Do("type michelangelo");
		Assert.Contains("Welcome, Robert", Terminal());
		Play.Do("type ls home");
		Assert.Contains("Robert/", Terminal());
		Play.Do("type cd home/Robert");
		Play.Do("type cat the_black_widow.txt");
		Assert.Equal(1, Init.cluesFound);
		// Escape closes the terminal, no exit popup
		Play.Do("press Escape");
		Play.Wait(0.5f);
		Assert.Null(Camera.main.GetComponent<GUITerminal>());
		Assert.Null(Camera.main.GetComponent<GUIPopup>());
	}
}
