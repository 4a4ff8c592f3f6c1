// Stand-in for Unity's PlayerPrefs: in memory, Save writes a plain text file at Host.prefsPath (engine stand-in, plain).
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace UnityEngine {
	public static class PlayerPrefs {
		static Dictionary<string, object> prefs;
		static Dictionary<string, object> All { get { if(prefs == null) Load(); return prefs; } }

		public static void SetInt(string key, int value){ All[key] = value; }
		public static void SetFloat(string key, float value){ All[key] = value; }
		public static void SetString(string key, string value){ All[key] = value ?? ""; }
		public static int GetInt(string key){ return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue){ object v; return All.TryGetValue(key, out v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key){ return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue){ object v; return All.TryGetValue(key, out v) && v is float f ? f : defaultValue; }
		public static string GetString(string key){ object v; return All.TryGetValue(key, out v) && v is string s ? s : ""; }
		public static bool HasKey(string key){ return All.ContainsKey(key); }

		// one line per key: type, key, value (tab separated, escaped)
		public static void Save(){
			// Only this writes anything; Unity also writes its prefs when the application quits.
			var sb = new StringBuilder();
			foreach(var kv in All){
				string t = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				string v = kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : kv.Value.ToString();
				sb.Append(t).Append('\t').Append(Esc(kv.Key)).Append('\t').Append(Esc(v)).Append('\n');
			}
			System.IO.File.WriteAllText(Host.prefsPath, sb.ToString());
		}

		// host side: read from Host.prefsPath (at first use and on Host.Reset)
		internal static void Load(){
			prefs = new Dictionary<string, object>();
			if(!System.IO.File.Exists(Host.prefsPath)) return;
			foreach(string line in System.IO.File.ReadAllLines(Host.prefsPath)){
				string[] p = line.Split('\t');
				if(p.Length != 3) continue;
				string k = Unesc(p[1]), v = Unesc(p[2]);
				if(p[0] == "i") prefs[k] = int.Parse(v, CultureInfo.InvariantCulture);
				else if(p[0] == "f") prefs[k] = float.Parse(v, CultureInfo.InvariantCulture);
				else prefs[k] = v;
			}
		}
		static string Esc(string s){ return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unesc(string s){
			var sb = new StringBuilder();
			for(int i = 0; i < s.Length; i++){
				if(s[i] != '\\' || i + 1 == s.Length){ sb.Append(s[i]); continue; }
				char c = s[++i];
				sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return sb.ToString();
		}
	}
}
