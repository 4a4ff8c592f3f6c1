using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

// Issue 7: the black widow (WidowBehavior), the lights, hiding and game over
public class WidowTests {

	// a new game at that scenario; the radio spawns her at spawn_point2 (10.5 m behind the player) after its 20 s delay
	static Init Spawned(int scenario, Action<Init> before = null){
		Play.At(scenario);
		Init init = Play.Game();
		if(before != null) before(init);
		// One spawn point, so she always appears at the same known place.
		init.spawnPoints = new GameObject[]{ GameObject.Find("spawn_point2") };
		// 25 s covers the radio's 20 s delay.
		Until(() => init.widowInstance != null, 25f);
		Assert.True(init.widowAppear);
		Assert.Contains("radio_song", Host.sounds);
		// She spawns behind the player, so she is not in view yet.
		Assert.False(init.widowIsInView);
		return init;
	}

	// the player turns the view to her face (the mouse's two axes; RotationMotor turns 3 degrees a unit; Y inverted by default)
	static void LookAtHer(Init init){
		Transform cam = Camera.main.transform;
		Vector3 d = init.widowInstance.transform.FindChild("widowFace").position - cam.position;
		// Unity's yaw is measured from +z toward +x, hence Atan2(x, z).
		float yaw = Delta(cam.eulerAngles.y, Mathf.Atan2(d.x, d.z) * Mathf.Rad2Deg);
		// A positive Euler x looks down, so the target pitch is negated.
		float pitch = Delta(-Mathf.Atan2(d.y, new Vector2(d.x, d.z).magnitude) * Mathf.Rad2Deg, cam.eulerAngles.x);
		// Yaw and pitch are divided by 3 degrees a unit, and the pitch sign is flipped for the
		// inverted Y. InvariantCulture keeps "." as the decimal point.
		Play.Do(string.Format(CultureInfo.InvariantCulture, "turn {0} {1}", yaw / 3f, -pitch / 3f));
	}

	/// <summary>
	/// The shortest signed turn, in [-180, 180). For example, a=350, b=10 gives ((-340 + 540) %
	/// 360) - 180 = 20.
	/// </summary>
	static float Delta(float a, float b){ return ((b - a) % 360f + 540f) % 360f - 180f; }

	// waits until the condition holds (at most that long)
	static void Until(Func<bool> done, float seconds){
		// The condition is checked once more after the loop, so a timeout fails the test.
		for(float t = 0; t < seconds && !done(); t += 0.5f) Play.Wait(0.5f);
		Assert.True(done());
	}

	static float Distance(Init init){
		return Vector3.Distance(init.widowInstance.transform.position, GameObject.Find("Player").transform.position);
	}

	static bool LightsOn(Init init){
		return init.lightsAll.All(l => l.GetComponent<Light>().enabled);
	}

	[Fact]
	public void SheAppearsStaresChasesAndEndsTheGame(){
		Init init = Spawned(16);
		WidowBehavior widow = init.widowInstance.GetComponent<WidowBehavior>();
		float far = Distance(init);

		// seen: the camera turns to her face and zooms in, she screams, the player is held
		LookAtHer(init);
		Play.Wait(0.5f);
		Assert.True(init.widowIsInView);
		Assert.True(widow.hasStaredIntoFace);
		Assert.True(Init.cutScene);
		// The field of view drops below the normal 50 degrees.
		Assert.True(Camera.main.fieldOfView < 50f);
		Assert.Contains("widow_scream", Host.sounds);

		// after 3 s she comes for the player, and the lights start going out
		Play.Wait(3.5f);
		Assert.False(Init.cutScene);
		Assert.True(Distance(init) < far);
		Until(() => !LightsOn(init), 10f);

		// she reaches the player: game over, the vignette grows, then the title screen
		Until(() => Play.Screen().Contains("Game over, man."), 20f);
		// Game over comes within 2 m.
		Assert.True(Distance(init) <= 2f);
		Play.Wait(1f);
		// Only one game-over notification is shown.
		Assert.Single(init.GetComponent<GUINotification>().notifications);
		Vignetting vignette = init.GetComponent<Vignetting>();
		Assert.True(vignette.enabled);
		float intensity = vignette.intensity;
		Play.Wait(1f);
		Assert.True(vignette.intensity > intensity);
		Until(() => Play.Screen().Contains("New Game"), 12f);
		Assert.True(GameObject.Find("widow") == null);
		Assert.DoesNotContain("Game over, man.", Play.Screen());
		// The return to the title resets the scenario to 0.
		Assert.Equal(0, Init.scenario);
	}

	[Fact]
	public void BeforeHerTimeTheRadioPlaysItsSongAlone(){
		Play.At(14);
		Init init = Play.Game();
		Until(() => Host.sounds.Contains("radio_song"), 25f);
		Assert.True(Play.Get<EnvironmentRadio>("radio").isPlayingSong);
		Assert.True(init.widowInstance == null);
	}

	[Fact]
	public void TheFlashlightBurnsHerAway(){
		// the flashlight with four batteries, switched on
		Init init = Spawned(20, i => {
			i.inventoryItems.Add(Init.inventoryItemsType.FLASHLIGHT);
			i.batteries = 4;
			// The chained assignment sets both the level and the total to 100.
			i.GetComponent<EnvironmentFlashLight>().batteryLevel = i.GetComponent<EnvironmentFlashLight>().batteryLevelTotal = 100f;
			// F is pressed before she spawns, so the light is already on.
			Play.Do("press F");
			Assert.True(i.GetComponent<EnvironmentFlashLight>().flashlightOn);
		});
		WidowBehavior widow = init.widowInstance.GetComponent<WidowBehavior>();
		LookAtHer(init);

		// the player backs off with the light on her, keeping her within its 5 m
		bool smoke = false;
		for(float t = 0; t < 60f && init.widowInstance != null; t += 0.5f){
			if(Distance(init) < 3.5f) Play.Do("move 0 -0.4 0.5");
			else Play.Wait(0.5f);
			// She can be destroyed mid-loop, so the check is repeated before she is read.
			if(init.widowInstance != null && init.widowInstance.transform.FindChild("BurningSmokeSystem").particleEmitter.emit) smoke = true;
		}
		Assert.True(smoke);
		Assert.True(widow.currentHealth <= 0f);
		Assert.True(init.widowInstance == null);
		Assert.Contains("widow_burn", Host.sounds);

		// she is gone: the effects stop and the lights come back
		Assert.False(init.widowAppear);
		Assert.False(init.GetComponent<NoiseEffect>().enabled);
		Assert.True(LightsOn(init));
		Assert.DoesNotContain("Game over, man.", Play.Screen());
	}

	[Fact]
	public void HidingKeepsThePlayerSafe(){
		Init init = Spawned(16);
		Transform player = GameObject.Find("Player").transform;

		// by the cabinet the player sees her; she stares and comes
		Play.Do("goto cabinet_hide1");
		LookAtHer(init);
		Play.Wait(3.5f);
		Assert.True(init.widowInstance.GetComponent<WidowBehavior>().hasStaredIntoFace);
		Assert.False(Init.cutScene);

		// aiming at the furniture shows the hint; a click moves the player in
		Play.Do("goto cabinet_hide1");
		Play.Wait(0.5f);
		Assert.Contains("[guiHideIcon]", Play.Screen());
		Play.Do("click");
		Play.Wait(1.5f);
		Assert.True(init.hidingMode);
		Assert.False(player.GetComponent<CharacterController>().enabled);

		// she comes right up to the hiding place, and nothing happens
		Until(() => Distance(init) <= 2f, 15f);
		Play.Wait(3f);
		Assert.True(Distance(init) <= 2f);
		Assert.DoesNotContain("Game over, man.", Play.Screen());
		Assert.False(init.GetComponent<Vignetting>().enabled);
		// there she wanders, one waypoint at a time
		Play.Wait(3f);
		Assert.True(init.widowInstance.GetComponent<WidowBehavior>().waypoints.Count < 10);

		// Space brings the player out, where she still waits
		Play.Do("press Space");
		Until(() => !init.hidingMode, 5f);
		Assert.True(player.GetComponent<CharacterController>().enabled);
		// Once out of hiding, game over follows within 5 s.
		Until(() => Play.Screen().Contains("Game over, man."), 5f);
	}
}
