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
        GameObject fe1fire = GameObject.FindGameObjectWithTag("fire_extinguisher1");
        GameObject fe2fire = GameObject.FindGameObjectWithTag("fire_extinguisher2");
        if(fe1fire.GetComponent<ObjectPickup>() == null){
            fe1fire.layer = 8;
            fe1fire.AddComponent<BoxCollider>();
            fe1fire.AddComponent<ObjectPickup>().item = Init.inventoryItemsType.FIRE_EXTINGUISHER;
            fe1fire.GetComponent<ObjectPickup>().itemName = "Fire extinguisher";
            fe1fire.GetComponent<ObjectPickup>().canRotate = true;
            fe1fire.GetComponent<ObjectPickup>().zoomDistance = 0.45f;
        }
        if(fe2fire.GetComponent<ObjectPickup>() == null){
            fe2fire.layer = 8;
            fe2fire.AddComponent<BoxCollider>();
            fe2fire.AddComponent<ObjectPickup>().item = Init.inventoryItemsType.FIRE_EXTINGUISHER;
            fe2fire.GetComponent<ObjectPickup>().itemName = "Fire extinguisher";
            fe2fire.GetComponent<ObjectPickup>().canRotate = true;
            fe2fire.GetComponent<ObjectPickup>().zoomDistance = 0.45f;
        }
    }
    
    void Update()
    {
        this.particleSystem.startSize = fireHealth;
        if(Vector3.Distance(transform.position, player.transform.position) <= 2.5f)
        {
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
