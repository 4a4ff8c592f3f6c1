using UnityEngine;

public class EnvironmentProjScreen : MonoBehaviour {
	
	public enum screenState{rolledDown, rolledUp};
	public screenState state = screenState.rolledDown;
	
	// Use this for initialization
	void Start () {
		
		// Add audio, used for vibrations aswell
		gameObject.AddComponent("AudioSource");
	}
	
	// Update is called once per frame
	void Update () {
	
		switch(state)
		{
			case screenState.rolledUp :
				// Lerp by deltaTime * speed eases y toward 5.17 (up) or 3.06 (down). It approaches
				// the target without ever landing exactly.
				RollUpDown(5.17f, 2.5f);
				break;
				
			case screenState.rolledDown :
				RollUpDown(3.06f, 2.5f);
				break;
		}
	}
	
	private void RollUpDown(float targetPoint, float speed)
	{
		transform.position = Vector3.Lerp(transform.position, new Vector3(transform.position.x, targetPoint, transform.position.z), Time.deltaTime * speed);
	}
}
