using System;
using System.Globalization;
using UnityEngine;

// The start's commands, each what a player does (also what the tests drive the game with):
//   wait SECONDS       let the game run
//   press KEY          a key down and up (KeyCode name: Escape, F, F2, Space, ...)
//   type TEXT          typed text, then Enter
//   click              the left button (down, up); click X Y at a screen point (x right, y down from the top-left);
//                      click LABEL at the centre of that text on the screen (New Game, YES, OK, ...)
//   hold SECONDS       the left button held
//   move H V SECONDS   the Horizontal and Vertical axes held (-1..1)
//   turn X Y           the mouse axes for one frame
//   goto NAME          walk to a named object and face it (into it when it is a trigger box)
//   quit               end the program
public static class Commands {

	public static Action onFrame;   // called after each frame the commands step (the program prints the screen)

	// one command line: wait, press, type, click, hold, move, turn, goto, quit
	public static void Run(string line){
		string[] w = line.Trim().Split(new char[]{ ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if(w.Length == 0 || w[0].StartsWith("#")) return;
		string rest = line.Trim().Substring(w[0].Length).Trim();
		switch(w[0].ToLowerInvariant()){
			case "wait":
				Wait(F(w[1]));
				break;
			case "press":
				Host.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), rest, true));
				Frames(2);
				break;
			case "type":
				Host.Type(rest + "\n");
				Frames(1);
				break;
			case "click":
				if(w.Length == 3 && IsNumber(w[1]) && IsNumber(w[2])){
					MouseAt(F(w[1]), F(w[2]));
				}else if(w.Length > 1 && !ClickLabel(rest)){
					Console.WriteLine("no label on the screen: " + rest);
					return;
				}
				Host.Click(0);
				Frames(2);
				break;
			case "hold":
				Host.MouseDown(0);
				Wait(F(w[1]));
				Host.MouseUp(0);
				Frames(1);
				break;
			case "move":
				Host.SetAxis("Horizontal", F(w[1]));
				Host.SetAxis("Vertical", F(w[2]));
				Wait(F(w[3]));
				Host.SetAxis("Horizontal", 0);
				Host.SetAxis("Vertical", 0);
				break;
			case "turn":
				Host.SetAxis("Mouse X", F(w[1]));
				Host.SetAxis("Mouse Y", F(w[2]));
				Frames(1);
				Host.SetAxis("Mouse X", 0);
				Host.SetAxis("Mouse Y", 0);
				break;
			case "goto":
				Goto(rest);
				Frames(1);
				break;
			case "quit":
				Host.quit = true;
				break;
			default:
				Console.WriteLine("unknown command: " + line.Trim());
				break;
		}
	}

	// one frame of the game
	public static void Step(){
		Host.Step();
		if(onFrame != null) onFrame();
	}

	static void Frames(int n){
		for(int i = 0; i < n && !Host.quit; i++) Step();
	}

	static void Wait(float seconds){
		Frames(Mathf.RoundToInt(seconds / Host.frameTime));
	}

	// a screen point as the screen prints it: x right, y down from the top-left corner
	static void MouseAt(float x, float y){
		Host.SetMousePosition(new Vector2(x, Screen.height - y));
	}

	// the mouse to the centre of the text drawn last with that label (exact, else the first containing it)
	static bool ClickLabel(string label){
		Drawn? found = null;
		foreach(Drawn d in Host.screen)
			if(d.text != null && d.text.Trim() == label) found = d;
		if(found == null)
			foreach(Drawn d in Host.screen)
				if(found == null && d.text != null && d.text.IndexOf(label, StringComparison.OrdinalIgnoreCase) >= 0) found = d;
		if(found == null) return false;
		Rect r = found.Value.rect;
		MouseAt(r.x + r.width / 2, r.y + r.height / 2);
		return true;
	}

	// walk to a named object (nothing is drawn, so this stands in for walking and looking there):
	// into a trigger box; before anything else, within arm's reach (the camera 0.75 m off) and outside its collider, facing it
	static void Goto(string name){
		GameObject target = GameObject.Find(name);
		if(target == null){
			Console.WriteLine("no object: " + name);
			return;
		}
		Transform player = GameObject.Find("Player").transform;
		Transform cam = player.FindChild("Main Camera");
		Vector3 from = player.position;
		Vector3 to = target.transform.position;
		Collider col = target.collider;
		bool trigger = col != null && col.isTrigger;
		Vector3 flat = new Vector3(to.x - from.x, 0, to.z - from.z);
		if(flat.magnitude < 0.01f) flat = player.forward;
		flat = flat.normalized;
		if(trigger){
			player.position = new Vector3(to.x, from.y, to.z);
		}else{
			float dy = cam.position.y - to.y;
			float reach = Mathf.Sqrt(Mathf.Max(0.75f * 0.75f - dy * dy, 0.3f * 0.3f));
			// outside its collider (a ray that starts inside a box does not hit it)
			if(col != null) reach = Mathf.Max(reach, Mathf.Min(col.bounds.extents.x / Mathf.Abs(flat.x), col.bounds.extents.z / Mathf.Abs(flat.z)) + 0.2f);
			player.position = new Vector3(to.x - flat.x * reach, from.y, to.z - flat.z * reach);
		}
		player.eulerAngles = new Vector3(0, Mathf.Atan2(flat.x, flat.z) * Mathf.Rad2Deg, 0);
		cam.rotation = player.rotation;
		if(!trigger) cam.LookAt(to);
	}

	static bool IsNumber(string s){
		float f;
		return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out f);
	}

	static float F(string s){
		return float.Parse(s, CultureInfo.InvariantCulture);
	}
}
