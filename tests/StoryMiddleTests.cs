using System.Linq;
using UnityEngine;
using Xunit;

// Issue 5: the story's middle, scenarios 14 to 21: note 2, flashlight, batteries, emergency key
public class StoryMiddleTests {

	[Fact]
	public void NoteFlashlightBatteriesKeyThenTheFlashlightDrains(){
		Play.At(14);
		Init game = Play.Game();
		// what note 1 left: note 2 in Robert's small drawer, which can slide
		game.notes[1].SetActive(true);
		game.notes[1].AddComponent<ObjectPickup>().item = Init.inventoryItemsType.MESSAGE_FROM_ROBERT2;
		GameObject drawer = GameObject.Find("roberts_office_drawer1_drawer_small_left");
		// The "drawer" tag is what lets it slide, as the first part checks once note 1 is read.
		drawer.tag = "drawer";

		// in the closed drawer it can't be taken; slid out, it can
		Play.Do("goto note2");
		Play.Do("click");
		Play.Wait(1f);
		// Clicking the note while the drawer is shut must not pick it up.
		Assert.False(game.notes[1].GetComponent<ObjectPickup>().pickUp);
		Play.Do("goto roberts_office_drawer1_drawer_small_left");
		Play.Do("click");
		Play.Wait(2f);
		Assert.True(drawer.GetComponent<DrawerInstance>().isOpen);
		Play.PickUp("note2", 1);
		Assert.Equal(15, Init.scenario);
		Assert.Contains("Picked up Note from Robert #2", Play.Screen());
		Assert.True(game.flashLight.activeSelf);

		// eight batteries in the scene: all of them come out
		Batteries spots = Play.Get<Batteries>("Main Camera");
		// Only the first eight spots are kept, so the count below is fixed. This needs at least
		// eight spots.
		spots.batteries = spots.batteries.Take(8).ToArray();
		Play.Do("goto flashlight");
		Play.Do("click");
		Play.Wait(1f);
		Assert.Contains("A flashlight.", Play.Screen());
		Play.Do("click");
		Play.Wait(1f);
		Assert.Contains("Hmm, no batteries. I better look for some.", Play.Screen());
		Play.Do("click");
		Play.Wait(1f);
		Assert.Contains("Picked up Flashlight\n(\"F\" key)", Play.Screen());
		Assert.Equal(16, Init.scenario);
		// Only batteries with an enabled collider and a pickup are collectable.
		GameObject[] batteries = GameObject.FindGameObjectsWithTag("battery").Where(b => b.collider.enabled && b.GetComponent<ObjectPickup>() != null).ToArray();
		Assert.Equal(8, batteries.Length);
		Play.Do("press F");
		Play.Wait(3.5f);   // after the pickup's notification
		Assert.Contains("Not enough batteries.", Play.Screen());

		// the IT room's screens switch one after another, each with its light and a sound
		Play.Do("goto trigger_it_room");
		Play.Wait(3.5f);
		Assert.All(GameObject.FindGameObjectsWithTag("computer_screens1"), s => Assert.True(s.transform.FindChild("monitor_light").GetComponent<Light>().enabled));
		// Sounds are counted over the whole run, so exactly three switches must have played.
		Assert.Equal(3, Host.sounds.Count(s => s == "screen_switch"));

		float level = 0f;
		foreach(GameObject battery in batteries.Take(4)){
			// A new battery adds 25 and any other adds 15; for example, two new and two old make
			// 80.
			level += battery.GetComponent<ObjectPickup>().itemName == "Battery (new)" ? 25f : 15f;
			Play.PickUp(battery.name, 1);
		}
		Assert.Equal(20, Init.scenario);
		// Four batteries move the story to 20 and remove every other battery.
		Assert.Equal(4, game.batteries);
		Assert.Equal(level, game.batteryLevel);
		Assert.Empty(GameObject.FindGameObjectsWithTag("battery"));
		Assert.True(game.emergencyKey.activeSelf);
		Play.PickUp("key2", 1);
		Assert.Equal(21, Init.scenario);
		Assert.Contains(Init.inventoryItemsType.EMERGENCY_KEY, game.inventoryItems);

		// F: the arm comes up lit and the charge drains; F again lowers and hides it, the charge kept
		EnvironmentFlashLight light = game.GetComponent<EnvironmentFlashLight>();
		GameObject spot = light.flashLight.transform.FindChild("flashlight").FindChild("Spotlight").gameObject;
		Assert.Equal(level, light.batteryLevel);
		Play.Do("press F");
		Play.Wait(2f);
		Assert.True(light.flashLight.activeSelf && spot.activeSelf);
		Assert.True(light.batteryLevel < level);
		Play.Do("press F");
		Play.Wait(2f);
		Assert.False(light.flashLight.activeSelf);
		// Once switched off, the charge must not drain.
		float kept = light.batteryLevel;
		Play.Wait(2f);
		Assert.Equal(kept, light.batteryLevel);

		// on until it runs out: below half it blinks, at 0 it goes out
		Play.Do("press F");
		bool blinked = false;
		// 240 steps of 0.5 s cap the drain at 120 s.
		for(int i = 0; i < 240 && light.batteryLevel > 0f; i++){
			Play.Wait(0.5f);
			// It blinks when the spot is dark while charge remains.
			if(light.batteryLevel > 0f && !spot.activeSelf) blinked = true;
		}
		// One more step lets the depletion message show.
		Play.Wait(0.5f);
		Assert.True(blinked);
		Assert.Contains("Battery depleted.", Play.Screen());
		Assert.False(spot.activeSelf);

		// the emergency door opens with the key
		Play.Wait(3f);
		Play.Do("goto door_emergency");
		Play.Do("click");
		Play.Wait(1f);
		Assert.Contains("Used Emergency key", Play.Screen());
		Play.Wait(5f);
		Assert.True(GameObject.Find("door_emergency").GetComponent<DoorInstance>().isOpen);

		// behind it the widow appears and the player is turned to look at her
		Play.Do("goto trigger_emergency_hallway");
		Play.Wait(1f);
		Assert.True(game.widowInstance != null);
		Transform cam = Camera.main.transform;
		// A dot product above 0.8 means she is within about 37 degrees of the view's centre.
		Assert.True(Vector3.Dot(cam.forward, (game.widowInstance.transform.position - cam.position).normalized) > 0.8f);
		Assert.DoesNotContain(Host.log, l => l.StartsWith("Exception in"));
	}
}
