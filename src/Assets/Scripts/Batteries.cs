/*
 * Hides all objects tagged "battery", then turns a chosen subset back on as pickups that are
 * highlightable, collidable and labelled as new or used batteries. SetBatteries must run first,
 * since ActivateBatteries indexes the array it fills; DestroyBatteries finds the tagged objects
 * again and removes them.
 */
using UnityEngine;
using System.Collections.Generic;

public class Batteries : MonoBehaviour {

	public GameObject[] batteries;
	int id;
	public List<int> batteryId;

	// Use this for initialization
	void Start () {

	}

	/// <summary>
	/// The collider is switched off here and only switched back on in ActivateBatteries, so a
	/// hidden battery stays unpickable until it is activated.
	/// </summary>
	public void SetBatteries() {
		batteries = GameObject.FindGameObjectsWithTag("battery");
	
		foreach (GameObject b in batteries) {
			b.GetComponent<BoxCollider>().enabled = false;
			b.SetActive(false);
		}
	}

	public void ActivateBatteries(bool activateAll, int[] activateSet) {
		batteryId = new List<int>();
		string batteryType = "Battery (new)";
		
		print ("activate batteries!");
	
		if(activateAll == true) {
			int i = 0;
			// Draws random indices until eight distinct ones are held. The counter i also advances
			// on duplicate draws, so the new/used alternation follows draw order, not accepted
			// order.
			while(batteryId.Count < 8) {
				id = Random.Range(0, batteries.Length);
				
				if(!batteryId.Contains(id)) {
					batteryId.Add(id);
					batteryType = (i % 2 == 0) ? "Battery (new)" : "Battery (used)";
						
					batteries[id].gameObject.SetActive(true);
					batteries[id].AddComponent<HighlightableObject>();
					batteries[id].gameObject.GetComponent<BoxCollider>().enabled = true;
					batteries[id].gameObject.AddComponent<ObjectPickup>().itemName = batteryType;
					// New batteries become BATTERY_HIGH items and used ones BATTERY_LOW.
					batteries[id].gameObject.GetComponent<ObjectPickup>().item = (batteryType == "Battery (new)") ? Init.inventoryItemsType.BATTERY_HIGH : Init.inventoryItemsType.BATTERY_LOW;
					batteries[id].gameObject.GetComponent<ObjectPickup>().canRotate = true;
				}
				
				i++;
			}
		} else {
			int i = 0;
			
			// The loop variable shadows the field, hence this.batteryId for the list. Indices are
			// used as given, and i labels them new, used, new, and so on.
			foreach(int batteryId in activateSet) {
				this.batteryId.Add(batteryId);
				batteryType = (i % 2 == 0) ? "Battery (new)" : "Battery (used)";
					
				batteries[batteryId].gameObject.SetActive(true);
				batteries[batteryId].AddComponent<HighlightableObject>();
				batteries[batteryId].gameObject.GetComponent<BoxCollider>().enabled = true;
				batteries[batteryId].gameObject.AddComponent<ObjectPickup>().itemName = batteryType;
				batteries[batteryId].gameObject.GetComponent<ObjectPickup>().item = (batteryType == "Battery (new)") ? Init.inventoryItemsType.BATTERY_HIGH : Init.inventoryItemsType.BATTERY_LOW;
				batteries[batteryId].gameObject.GetComponent<ObjectPickup>().canRotate = true;
			
				i++;
			}
		}
	}
	
	public void DestroyBatteries() {
		batteries = GameObject.FindGameObjectsWithTag("battery");
	
		foreach (GameObject b in batteries) {
			Destroy(b);
		}
	}
}
