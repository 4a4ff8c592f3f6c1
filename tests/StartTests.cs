using System.Linq;
using UnityEngine;
using Xunit;

// Issue 2: the splash, the title screen, a new game, quit
public class StartTests {

	[Fact]
	public void NewGameStartsTheIntroAndGivesControl(){
		Play.Title();
		Assert.Contains("Build Version: 10 of", Play.Screen());
		Play.Do("click New Game");
		Play.Wait(3f);
		Assert.Contains("Phew.. I'm exhausted.", Play.Screen());
		Assert.Equal(1, Init.scenario);
		Play.Wait(20f);
		Assert.False(Init.intro);
		Vector3 before = GameObject.Find("Player").transform.position;
		Play.Do("move 0 1 1");
		Assert.True(Vector3.Distance(before, GameObject.Find("Player").transform.position) > 0.5f);
	}
}
