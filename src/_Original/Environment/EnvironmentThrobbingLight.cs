using UnityEngine;
using System.Collections;

public class EnvironmentThrobbingLight : MonoBehaviour {
	
	/// <summary>
	/// Static, so it switches all instances at once.
	/// </summary>
	public static bool isThrobbing = false;// This is the boss variable. If this is true, all lights will throb.
	public float timer;
	public string area;
	public bool canThrob = true;
	public bool isLightOn = true;
	
	public readonly string[] areas = new string[]{"main", "kitchen", "conference", "entrance", "bathroom", "myoffice"};
	
	// Use this for initialization
	void Start () {
		// area is always "main" here.
		area = areas[0];
		timer = Random.Range(1, 8);
	}
	
	// Update is called once per frame
	void Update () {
		if(isThrobbing && canThrob)
		{
			timer = Random.Range(0.5f, 4f);
			StartCoroutine(SetLights());
			canThrob = false;
		}
	}
	
	private IEnumerator SetLights()
	{
		yield return new WaitForSeconds(timer);
		isLightOn = !isLightOn;
		
		if(isThrobbing)
		{
			// Switch through all throbbing lights in each area
			for(int i = 0; area == areas[i]; i ++)
			{
				switch(i)
				{
					// MAIN AREA LIGHTS ON/OFF
					case 0:
						ThrobLight(GameObject.Find("point_light_throbbing4"), GameObject.Find("light_halo_throbbing1"), isLightOn);
						break;
				}
			}
		}
		canThrob = true;
	}
	
	public static void ThrobLight(GameObject obj1, GameObject obj2, bool lightOn)
	{
		if(!lightOn)
		{
			(obj1.GetComponent("Light") as Behaviour).enabled = false;
			// The halo is toggled only when useHalos is 1 and the object exists.
			if(obj2 != null && Init.useHalos == 1)
				obj2.renderer.enabled = false;
		}
		else
		{
			(obj1.GetComponent("Light") as Behaviour).enabled = true;
			if(obj2 != null && Init.useHalos == 1)
				obj2.renderer.enabled = true;
		}
	}
}
