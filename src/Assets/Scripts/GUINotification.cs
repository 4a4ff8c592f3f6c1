/*
 * Queues notifications, each a set of lines, and shows only the first one for showTime seconds
 * before it moves on to the next. The lines are drawn from the top-left, 30 px apart.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GUINotification : MonoBehaviour {

	public List<string[]> notifications = new List<string[]>();
	public float showTime = 3f;

	private float shownAt;

	public void NewNotification(string[] lines){
		notifications.Add(lines);
		// The timer starts here only when the queue was empty; later notifications get their start
		// when the one ahead of them is removed.
		if(notifications.Count == 1) shownAt = Time.time;
	}

	void Update(){
		// the first in the queue shows for showTime, then the next one
		if(notifications.Count > 0 && Time.time - shownAt >= showTime){
			notifications.RemoveAt(0);
			shownAt = Time.time;
		}
	}

	void OnGUI(){
		if(notifications.Count == 0) return;
		string[] lines = notifications[0];
		for(int i = 0; i < lines.Length; i++){
			GUI.Label(new Rect(20, 20 + i * 30, 600, 60), lines[i], GetComponent<Init>().guiStyleNotification);
		}
	}
}
