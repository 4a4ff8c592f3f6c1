using System;
using System.Collections.Concurrent;
using System.Text;
using System.Threading;
using UnityEngine;

// The start: the host's part. Loads "splash" (or "titlescreen" with an argument), runs frames at a fixed rate,
// runs the commands read from standard input, prints what the screen shows when it changes, the sounds as they start and what the game logs.
public static class Program {

	static string lastScreen = string.Empty;
	static int soundsPrinted;

	public static void Main(string[] args){
		Scenes.Register();
		Host.onLog = line => Console.WriteLine("  log: " + line);
		Commands.onFrame = () => { PrintSounds(); PrintScreen(); };
		Host.LoadScene(args.Length > 0 ? "titlescreen" : "splash");

		// commands come in on their own thread, so frames go on while none is waiting
		ConcurrentQueue<string> commands = new ConcurrentQueue<string>();
		bool inputEnded = false;
		Thread reader = new Thread(() => {
			string line;
			while((line = Console.ReadLine()) != null) commands.Enqueue(line);
			Volatile.Write(ref inputEnded, true);
		});
		reader.IsBackground = true;
		reader.Start();

		while(!Host.quit){
			string command;
			if(commands.TryDequeue(out command)){
				if(command.Trim().Length > 0) Console.WriteLine("> " + command.Trim());
				try {
					Commands.Run(command);
				} catch(Exception e){
					Console.WriteLine("bad command (" + e.Message + ")");
				}
			}else if(Volatile.Read(ref inputEnded)){
				if(commands.IsEmpty){
					Commands.Run("wait 5");
					break;
				}
			}else{
				Commands.Step();
				Thread.Sleep((int)(Host.frameTime * 1000));
			}
		}
	}

	// the clips that started to sound since the last frame
	static void PrintSounds(){
		for(; soundsPrinted < Host.sounds.Count; soundsPrinted++) Console.WriteLine("  sound: " + Host.sounds[soundsPrinted]);
	}

	// the screen's lines (alpha when below 1), printed when they change
	static void PrintScreen(){
		StringBuilder text = new StringBuilder();
		foreach(Drawn d in Host.screen){
			string line = d.ToString();
			double alpha = Math.Round(Math.Max(d.alpha, 0f), 1);
			if(alpha < 1) line += " (" + alpha.ToString("0.0", System.Globalization.CultureInfo.InvariantCulture) + ")";
			text.Append("  | ").Append(line.Replace("\n", "\n  |   ")).Append('\n');
		}
		string screen = text.ToString();
		if(screen == lastScreen) return;
		lastScreen = screen;
		Console.Write("[" + Time.time.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + " s] screen:\n" + screen);
	}
}
