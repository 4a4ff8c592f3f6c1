/*
 * Checks the splash scene's fades and the title screen's timing by resetting the game's statics
 * and loading a scene directly. While the splash scene stays loaded, the splash test samples the
 * music volume and every drawn item's alpha each 0.05 s. For each item it keeps the highest and
 * the last alpha seen.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Issue 2: the splash, the title screen, quit
public class SplashTitleTests {

	// a fresh run of the start on that scene (as the program starts it), the statics as a new run has them
	static void Start(string scene){
		Play.Title();
		// Play.Title has already loaded the title scene, so canClick and Host are reset again
		// before the requested scene loads, as on a fresh start.
		GUITitleScreen.canClick = false;
		Host.Reset();
		Host.LoadScene(scene);
	}

	[Fact]
	public void SplashFadesItsPictureAndLinesThenLoadsTheTitle(){
		Start("splash");
		AudioSource music = GameObject.Find("Main Camera").audio;
		Dictionary<string, float> peak = new Dictionary<string, float>(), last = new Dictionary<string, float>();
		float quietest = 1f;
		// Runs at most 600 steps of 0.05 s, 30 s in all, and stops early once the title scene
		// loads.
		for(int i = 0; i < 600 && Host.loadedScene == "splash"; i++){
			quietest = Mathf.Min(quietest, music.volume);
			Play.Wait(0.05f);
			foreach(Drawn d in Host.screen){
				string key = d.ToString();
				peak[key] = Mathf.Max(peak.ContainsKey(key) ? peak[key] : 0f, d.alpha);
				last[key] = d.alpha;
			}
		}
		Assert.Contains("splash_music", Host.sounds);
		foreach(string shown in new string[]{ "[splash]", "Presents", "A Short Horror-Game Experience" }){
			Assert.True(peak[shown] > 0.99f, shown + " fades in");
			Assert.True(last[shown] < 0.05f, shown + " fades out");
		}
		Assert.True(quietest < 0.1f, "the music fades");
		Assert.Equal("titlescreen", Host.loadedScene);
		Play.Wait(0.1f);
		Assert.Contains("[titleScreenBackground]", Play.Screen());
	}

	[Fact]
	public void TitleShowsItsPictureVersionAndMusicAndItsButtonsWait(){
		Start("titlescreen");
		Play.Wait(0.1f);
		Assert.Contains("[titleScreenBackground]", Play.Screen());
		Assert.Contains("Build Version: 10 of ", Play.Screen());
		AudioSource music = GameObject.Find("Main Camera").audio;
		Assert.True(music.isPlaying && music.clip.name == "title_music");
		// before 1.5 s a click does nothing
		Play.Wait(1f);
		Play.Do("click New Game");
		Play.Wait(0.1f);
		Assert.Contains("[titleScreenBackground]", Play.Screen());
		Assert.False(Init.animationSequence);
		// after it the button answers
		Play.Wait(0.5f);
		// The first click came 1.1 s after the load; this one comes at 1.7 s.
		Play.Do("click New Game");
		Play.Wait(0.1f);
		Assert.DoesNotContain("[titleScreenBackground]", Play.Screen());
		Assert.True(Init.animationSequence);
	}

	[Fact]
	public void QuitButtonEndsTheProgram(){
		Play.Title();
		Assert.False(Host.quit);
		Play.Do("click Quit");
		Assert.True(Host.quit);
	}
}
