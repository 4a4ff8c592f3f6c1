/*
 * Runs a fire whose particle size doubles as its health. Start loops the fire sound and turns both
 * extinguishers into pickups if they are not pickups yet. Each frame the size follows fireHealth,
 * which the extinguisher lowers from outside. A warning dialogue appears when the player comes
 * within 2.5 units. At zero health the fire lowers the extinguisher hand, disables the
 * extinguisher and destroys itself.
 */
using UnityEngine;
using System.Collections;

public class EnvironmentFire : MonoBehaviour {

    // local variables
    private GameObject player;
    private bool isBlockingPath;
    private bool canBlockPath;
    public float fireHealth;
    
    // invoke methods
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        canBlockPath = true;
        fireHealth = this.particleSystem.startSize;
        audio.clip = Camera.main.GetComponent<Init>().sound[34];
        audio.loop = true;
        audio.Play();
        GameObject ext1 = GameObject.FindGameObjectWithTag("fire_extinguisher1");
        GameObject ext2 = GameObject.FindGameObjectWithTag("fire_extinguisher2");
        // Layer 8, a collider and an ObjectPickup are added only once, so a second fire does not
        // stack components.
        if(ext1.GetComponent<ObjectPickup>() == null){
            ext1.layer = 8;
            ext1.AddComponent<BoxCollider>();
            ext1.AddComponent<ObjectPickup>().item = Init.inventoryItemsType.FIRE_EXTINGUISHER;
            ext1.GetComponent<ObjectPickup>().itemName = "Fire extinguisher";
            ext1.GetComponent<ObjectPickup>().canRotate = true;
            ext1.GetComponent<ObjectPickup>().zoomDistance = 0.45f;
        }
        if(ext2.GetComponent<ObjectPickup>() == null){
            ext2.layer = 8;
            ext2.AddComponent<BoxCollider>();
            ext2.AddComponent<ObjectPickup>().item = Init.inventoryItemsType.FIRE_EXTINGUISHER;
            ext2.GetComponent<ObjectPickup>().itemName = "Fire extinguisher";
            ext2.GetComponent<ObjectPickup>().canRotate = true;
            ext2.GetComponent<ObjectPickup>().zoomDistance = 0.45f;
        }
    }
    
    void Update()
    {
        this.particleSystem.startSize = fireHealth;
        if(Vector3.Distance(transform.position, player.transform.position) <= 2.5f)
        {
            // canBlockPath resets only after the player steps back beyond 2.5 units, so the
            // warning shows once per approach, not every frame.
            if(!isBlockingPath && canBlockPath)
            {
                Camera.main.GetComponent<Init>().StartDialogue(new string[] { Init.messagesExtras[8] }, false, 0, 0.1f, null, string.Empty);
                isBlockingPath = true;
                canBlockPath = false;
                StartCoroutine(BlockPath());
            }
        }
        else
        {
            canBlockPath = true;
        }
        
        if (fireHealth <= 0f)
        {
            GameObject hand = Camera.main.GetComponent<RotationMotor>().hand6;
            Camera.main.GetComponent<EnvironmentFireExtinguisher>().canUse = false;
            //Downward hand movement
            iTween.MoveTo(hand, iTween.Hash("position", new Vector3(hand.transform.localPosition.x, hand.transform.localPosition.y - 0.17f, hand.transform.localPosition.z), "speed", 0.35f, "easetype", iTween.EaseType.easeOutQuart, "oncomplete", "OnCompleteExtinguisher", "oncompletetarget", Camera.main.gameObject, "islocal", true));
            Destroy(gameObject);
        }
    }
    
    IEnumerator BlockPath()
    {
        yield return new WaitForSeconds(1f);
        isBlockingPath = false;
    }
}
