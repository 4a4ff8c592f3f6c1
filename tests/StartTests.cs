using System.Linq;
using UnityEngine;
using Xunit;

// Issue 2: a new game (the splash, the title and quit: SplashTitleTests)
public class StartTests {

	[Fact]
	public void NewGameStartsTheIntroAndGivesControl(){
		Play.Title();
		Play.Do("click New Game");
		Play.Wait(3f);
		// The title's PortalCamera is removed as soon as New Game starts.
		Assert.True(GameObject.Find("PortalCamera") == null);
		Assert.Contains("[guiBlackedOut]", Play.Screen());
		Assert.Contains("Phew.. I'm exhausted.", Play.Screen());
		Assert.Equal(1, Init.scenario);
		// 3 s plus 7.5 s: the second line is on screen 10.5 s after the click.
		Play.Wait(7.5f);
		Assert.Contains("Time to check if the coffee's ready.", Play.Screen());
		// the title music fades out, the lines end, the player walks and looks
		Play.Wait(12f);
		Assert.False(Init.intro || Init.cutScene);
		Assert.False(Play.Game().audio.isPlaying);
		Transform player = GameObject.Find("Player").transform;
		Vector3 before = player.position;
		Play.Do("move 0 1 1");
		Assert.True(Vector3.Distance(before, player.position) > 0.5f);
		float yaw = player.eulerAngles.y;
		Play.Do("turn 5 0");
		// 5 units at 3 degrees a unit make 15 degrees, compared to one decimal place.
		Assert.Equal(yaw + 15f, player.eulerAngles.y, 1);
	}
}
