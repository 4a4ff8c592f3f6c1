/*
 * Drives the fire extinguisher held by the camera: it loops its sound and sprays foam while the
 * left mouse button is held, and lowers the fire's health when aimed at it. Each hit is a
 * one-second iTween that moves fire.fireHealth down by 0.1 through DecreaseFire. IsHit and
 * OnCompleteFire toggle fightFire, so only one tween runs at a time. When the fire dies,
 * EnvironmentFire triggers OnCompleteExtinguisher, which advances the scenario and then removes
 * this component.
 */
using UnityEngine;

[RequireComponent (typeof (AudioSource))]
public class EnvironmentFireExtinguisher : MonoBehaviour {

    // local variables
    public float foamLevel;
    private ParticleEmitter particleFoam;
    public bool canUse, fightFire;
    private EnvironmentFire fire;
    public GameObject fireInstance;
    private GameObject hand;
    public Vector3 offsetNorm;
	
	// invoke methods
    void Start()
    {
        foamLevel = 100f;
        fightFire = true;
        canUse = true;
        particleFoam = Camera.main.transform.FindChild("arm_fire_extinguisher").transform.FindChild("ExtinguisherSystem").transform.particleEmitter;
        hand = Camera.main.transform.FindChild("arm_fire_extinguisher").gameObject;
        hand.audio.loop = true;
        hand.audio.clip = Camera.main.GetComponent<Init>().sound[36];
        // The fire is cached once here; if none exists yet, both references stay null and no hits
        // can land.
        if (Camera.main.GetComponent<Init>().fireInstance != null)
        {
            fire = Camera.main.GetComponent<Init>().fireInstance.GetComponent<EnvironmentFire>();
            fireInstance = Camera.main.GetComponent<Init>().fireInstance;
        }
    }
    
    // update is called once per frame
    void Update()
    {
        if(canUse){
            // The spray sound loops only while the button is held, use is allowed and the
            // extinguisher arm is visible.
            if(Input.GetMouseButton(0) && hand.activeInHierarchy){
                if(!hand.audio.isPlaying)
                    hand.audio.Play();
            }else{
                hand.audio.Stop();
            }
        }else{
            if(hand.audio.isPlaying)
                hand.audio.Stop();
        }
        if(Input.GetMouseButton(0))
        {
            if (Camera.main.GetComponent<Init>().fireInstance != null)
            {
                Vector3 offset = (fireInstance.transform.position - transform.position);
                offsetNorm = offset.normalized;
                // A dot product above 0.5 means the fire lies within about 60 degrees of the
                // camera's facing; it also has to be closer than 4 units, and no earlier hit may
                // still be tweening.
                if (Vector3.Dot(transform.forward, offsetNorm) > 0.5 && Vector3.Dot(transform.forward, offsetNorm) < 1.0f && Vector3.Distance(transform.position, fireInstance.transform.position) < 4.0f && fightFire)
                {
                    // Each hit takes off 0.1 health over one second, so a fire that starts with a
                    // particle size of 1 needs about ten seconds of steady aim.
                    iTween.ValueTo(this.gameObject, iTween.Hash("from", fire.fireHealth, "to", fire.fireHealth - 0.1f, "time", 1f, "onstart", "IsHit", "onstarttarget", this.gameObject, "onupdate", "DecreaseFire", "onupdatetarget", this.gameObject, "oncomplete", "OnCompleteFire", "oncompletetarget", this.gameObject, "easetype", iTween.EaseType.linear));
                }
            }
            // Foam is emitted whenever the button is held, whether or not the fire is hit.
            particleFoam.emit = true;
        }
        else
        {
            particleFoam.emit = false;
        }
    }

    void DecreaseFire(float newValue)
    {
        if (Camera.main.GetComponent<Init>().fireInstance != null)
        {
            fire.fireHealth = newValue;
        }
    }

    public void IsHit()
    {
        fightFire = false;
    }

    public void OnCompleteFire()
    {
        fightFire = true;
    }

    public void OnCompleteExtinguisher()
    {
        fightFire = false;
        // Advancing Init.scenario moves the story on, and note 4 becomes a pickup the player can
        // read.
        Init.scenario++;
        GameObject messageNote = Camera.main.GetComponent<Init>().notes[4];
        messageNote.SetActive(true);
        messageNote.AddComponent<ObjectPickup>().item = Init.inventoryItemsType.MESSAGE_FROM_ROBERT4;
        messageNote.GetComponent<ObjectPickup>().canRotate = false;
        messageNote.GetComponent<ObjectPickup>().itemName = "Robert's last words";
        Camera.main.GetComponent<RotationMotor>().hand6.SetActive(false);
        // The computer screens change material only when the bad ending is not set.
        if (Init.badEnding == false)
        {
            GameObject[] screens = GameObject.FindGameObjectsWithTag("computer_screens1");
            foreach (GameObject screen in screens)
            {
                screen.GetComponent<ObjectMaterial>().ObjectSetMaterial(2, Camera.main.GetComponent<Init>().objectTextures[0], false);
            }
        }
        // The component lives on the same object as Init, the main camera, and removing it ends
        // all extinguisher input handling.
        Destroy(Camera.main.GetComponent<Init>().GetComponent<EnvironmentFireExtinguisher>());
    }
}
