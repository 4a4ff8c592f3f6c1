// Replacement for the PlayerPrefsX helper: Vector3, Quaternion and bool kept in PlayerPrefs, written from its callers.
using UnityEngine;

// A Vector3 or Quaternion is kept as one float per component under key_x, key_y, key_z (key_w); a bool as an int (1 or 0) under key_bool
public static class PlayerPrefsX {
	public static void SetVector3(string key, Vector3 v){
		PlayerPrefs.SetFloat(key + "_x", v.x);
		PlayerPrefs.SetFloat(key + "_y", v.y);
		PlayerPrefs.SetFloat(key + "_z", v.z);
	}
	public static Vector3 GetVector3(string key){
		return new Vector3(PlayerPrefs.GetFloat(key + "_x"), PlayerPrefs.GetFloat(key + "_y"), PlayerPrefs.GetFloat(key + "_z"));
	}

	public static void SetQuaternion(string key, Quaternion q){
		PlayerPrefs.SetFloat(key + "_x", q.x);
		PlayerPrefs.SetFloat(key + "_y", q.y);
		PlayerPrefs.SetFloat(key + "_z", q.z);
		PlayerPrefs.SetFloat(key + "_w", q.w);
	}
	// an unsaved key gives no rotation
	public static Quaternion GetQuaternion(string key){
		if(!PlayerPrefs.HasKey(key + "_w")) return Quaternion.identity;
		return new Quaternion(PlayerPrefs.GetFloat(key + "_x"), PlayerPrefs.GetFloat(key + "_y"), PlayerPrefs.GetFloat(key + "_z"), PlayerPrefs.GetFloat(key + "_w"));
	}

	public static void SetBool(string key, bool b){ PlayerPrefs.SetInt(key + "_bool", b ? 1 : 0); }
	public static bool GetBool(string key){ return PlayerPrefs.GetInt(key + "_bool") == 1; }
}
