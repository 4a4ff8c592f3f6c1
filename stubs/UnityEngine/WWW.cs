// Stand-in for Unity's WWW: a real HTTP GET (HttpClient, default handler: honours http_proxy), done in the background (engine stand-in, plain).
using System.Net.Http;
using System.Threading;

namespace UnityEngine {
	public class WWW {
		internal static int pending;
		volatile bool done;
		string err, body = "";

		public WWW(string url){
			Interlocked.Increment(ref pending);
			System.Threading.Tasks.Task.Run(async () => {
				try {
					// a client a request: it takes HttpClient.DefaultProxy (http_proxy) as it is now
					using(HttpClient client = new HttpClient{ Timeout = System.TimeSpan.FromSeconds(10) })
					using(HttpResponseMessage r = await client.GetAsync(url)){
						string b = await r.Content.ReadAsStringAsync();
						if(r.IsSuccessStatusCode) body = b; else err = (int)r.StatusCode + " " + r.ReasonPhrase;
					}
				} catch(System.Exception e){ err = e.InnerException != null ? e.Message + " (" + e.InnerException.Message + ")" : e.Message; }
				done = true;
				Interlocked.Decrement(ref pending);
			});
		}
		public bool isDone { get { return done; } }
		// null on success, the message otherwise
		public string error { get { return done ? err : null; } }
		public string text { get { return done && err == null ? body : ""; } }
	}
}
