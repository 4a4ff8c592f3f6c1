using UnityEngine;
using System.Collections;

public class PrinterPaper : MonoBehaviour {

	public float slideDistance = 0.3f;
	public float slideTime = 2f;

	// slide the printed sheet out of the printer; it lies there afterwards
	void Start(){
		Vector3 pos = transform.position;
		iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(pos.x, pos.y, pos.z - slideDistance), "time", slideTime, "easetype", iTween.EaseType.easeOutQuart));
	}
}
