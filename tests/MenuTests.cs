/*
 * Plays the exit popup, the how-to-play picture and the version check through Play's commands,
 * checking the screen, the cursor and the game's statics after each step. The first test starts a
 * new game and checks that Escape does nothing early in the intro but opens the popup later. It
 * then walks through NO, F2 and YES back to the title. The second test runs a local TCP listener
 * as the HTTP proxy so the version request gets a fixed body. It then stops the listener to check
 * the error path, and the finally block restores the earlier default proxy whatever the asserts
 * do.
 */
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

// Issue 10: the exit popup, how-to-play, the version check
public class MenuTests {

	[Fact]
	public void ExitPopupNoStaysYesGoesToTheTitle(){
		Play.Title();
		Play.Do("click New Game");
		Play.Wait(3f);
		// not during the intro
		Play.Do("press Escape");
		Assert.Null(Camera.main.GetComponent<GUIPopup>());
		// Twenty seconds after the click, the point where Play.NewGame hands control to the
		// player, Escape opens the popup.
		Play.Wait(17f);
		Play.Do("press Escape");
		Play.Wait(0.1f);
		// Passes if any one of the Init.messagesExit lines is on the screen, whichever line the
		// popup shows.
		Assert.Contains(Init.messagesExit, m => Play.Screen().Contains(m));
		Assert.Contains("YES", Play.Screen());
		Assert.True(Screen.showCursor && !Screen.lockCursor);
		Play.Do("click NO");
		Play.Wait(0.1f);
		Assert.DoesNotContain("YES", Play.Screen());
		Assert.True(Screen.lockCursor);
		// F2 shows and hides the how-to-play picture
		Play.Do("press F2");
		Assert.Contains("[guiHowToPlay]", Play.Screen());
		Play.Do("press F2");
		Assert.DoesNotContain("[guiHowToPlay]", Play.Screen());
		Play.Do("press Escape");
		Play.Wait(0.1f);
		Play.Do("click YES");
		Play.Wait(0.1f);
		Assert.Contains("[titleScreenBackground]", Play.Screen());
		Assert.True(GameObject.Find("PortalCamera").activeSelf);
	}

	// a version host on this machine: answers each request with that body, reached as the proxy
	static async Task Serve(TcpListener server, string body){
		// Once the listener is stopped, the pending accept throws, which ends the loop with the
		// task faulted.
		while(true){
			using(TcpClient client = await server.AcceptTcpClientAsync()){
				NetworkStream stream = client.GetStream();
				byte[] buf = new byte[4096];
				string request = "";
				// Reads until the blank line that ends the request headers, or until the client
				// closes the connection.
				while(!request.Contains("\r\n\r\n")){
					int n = await stream.ReadAsync(buf, 0, buf.Length);
					if(n == 0) break;
					request += Encoding.ASCII.GetString(buf, 0, n);
				}
				// Content-Length is the string's length, which equals its ASCII byte count: for
				// "12" it is 2.
				byte[] reply = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n" + body);
				await stream.WriteAsync(reply, 0, reply.Length);
			}
		}
	}

	[Fact]
	public void VersionCheckOpensThePopupAndOkClosesIt(){
		TcpListener server = new TcpListener(IPAddress.Loopback, 0);
		server.Start();
		IWebProxy proxy = HttpClient.DefaultProxy;
		// what http_proxy=http://127.0.0.1:PORT sets
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port);
		try {
			// Not awaited, so the listener answers in the background while the title scene makes
			// its request.
			Task serving = Serve(server, "12");
			Play.Title();
			Host.WaitForWWW();
			Play.Wait(0.2f);
			Assert.Contains(Host.log, l => l == "WWW Ok! - result: 12");
			Assert.Contains("A newer game version is available at\nwww.game-updates.example", Play.Screen());
			Assert.Contains("Build Version: 10 of 12", Play.Screen());
			// the title buttons wait while it is open, and a second after
			Play.Do("click New Game");
			Assert.Contains("[titleScreenBackground]", Play.Screen());
			Play.Do("click OK");
			Play.Wait(0.1f);
			Assert.DoesNotContain("A newer game version", Play.Screen());
			Play.Do("click New Game");
			// Just after OK, the click is still ignored; a second later it starts the animation
			// sequence.
			Assert.False(Init.animationSequence);
			Play.Wait(1f);
			Play.Do("click New Game");
			Assert.True(Init.animationSequence);

			// no server: the error is logged, no popup
			server.Stop();
			Play.Title();
			Host.WaitForWWW();
			Play.Wait(0.2f);
			Assert.Contains(Host.log, l => l.StartsWith("WWW Error: "));
			Assert.DoesNotContain("A newer game version", Play.Screen());
			// With no reply, the latest version shows as 0.
			Assert.Contains("Build Version: 10 of 0", Play.Screen());
		} finally {
			server.Stop();
			HttpClient.DefaultProxy = proxy;
		}
	}
}
