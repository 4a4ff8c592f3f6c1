/*
 * Bobs the object up and down by 0.1 units around its starting height, with a period of about 12.6
 * seconds.
 */
using UnityEngine;

public class EnvironmentBalloon: MonoBehaviour {

	// local variables
    private float y0;
    private Vector3 pos;
	
	void Start () {
        y0 = transform.position.y;
        pos = transform.position;
	}
	
	void Update () {
        transform.position = new Vector3(pos.x, y0 + 0.1f * Mathf.Sin(0.5f * Time.time), pos.z);
	}
}
