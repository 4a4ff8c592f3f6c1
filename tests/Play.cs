using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// the game keeps statics: one test at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives the game through the start's scenes and commands, as a player does
public static class Play {

	static bool registered;

	// a fresh run of the start on "titlescreen"; the statics as a new run of the program has them
	public static void Title(bool keepPrefs = false){
		// Registering the scenes once per process is enough.
		if(!registered){
			Scenes.Register();
			registered = true;
		}
		if(!keepPrefs){
			// The process id in the name keeps separate test runs from sharing one file; deleting
			// a missing file does not throw.
			Host.prefsPath = Path.Combine(Path.GetTempPath(), "webcom-test-prefs-" + System.Environment.ProcessId + ".txt");
			System.IO.File.Delete(Host.prefsPath);
		}
		// Host.Reset reloads the prefs, so the path is set and the file removed before it.
		Host.Reset();
		// A fixed seed makes the game's random choices the same in every run.
		Random.seed = 7;
		Init.hasLoadedGame = Init.hasContinued = Init.theEnd = Init.canOpenExit = Init.badEnding = false;
		Init.hasLoggedOnComputer = Init.cutScene = Init.gameOver = Init.animationSequence = false;
		Init.showActionCursor = Init.globalIsPickingUpItem = false;
		Init.intro = true;
		Init.scenario = Init.cluesFound = Init.cursor = 0;
		GUITitleScreen.optionsIsOpen = GUITitleScreen.popupIsOpen = GUITitleScreen.canClick = false;
		EnvironmentThrobbingLight.isThrobbing = false;
		Host.LoadScene("titlescreen");
		Wait(2f);
	}

	// a new game, through the intro's lines until the player has control
	public static void NewGame(){
		Title();
		Do("click New Game");
		Wait(20f);
	}

	// a new game with the story set where a job begins
	public static void At(int scenario){
		NewGame();
		// Set after the intro, so the intro runs as in a new game.
		Init.scenario = scenario;
	}

	public static void Do(string command){
		Commands.Run(command);
	}

	public static void Wait(float seconds){
		// Invariant culture keeps "0.1" from becoming "0,1" under a comma locale.
		Commands.Run("wait " + seconds.ToString(System.Globalization.CultureInfo.InvariantCulture));
	}

	// walk to a thing, click it and click through its lines
	public static void PickUp(string name, int lines){
		Do("goto " + name);
		Do("click");
		for(int i = 0; i < lines; i++){
			Wait(1f);
			Do("click");
		}
		Wait(1f);
	}

	// what the screen shows now, one drawn thing a line
	public static string Screen(){
		return string.Join("\n", Host.screen.Select(d => d.ToString()));
	}

	public static Init Game(){
		return GameObject.Find("Main Camera").GetComponent<Init>();
	}

	public static T Get<T>(string name) where T : Component {
		return GameObject.Find(name).GetComponent<T>();
	}
}
