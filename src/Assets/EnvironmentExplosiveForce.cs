/*
 * Lets a rigidbody be pushed by an explosion and plays one of two impact clips on its first few
 * collisions.
 */
using UnityEngine;

public class EnvironmentExplosiveForce : MonoBehaviour {

    // local variables
    public int collisionCount;
    
    // audio
    public AudioClip[] sound;
    
    // invoke methods
    void Start()
    {
        gameObject.AddComponent<AudioSource>();
        sound = new AudioClip[] { Camera.main.GetComponent<Init>().sound[42], Camera.main.GetComponent<Init>().sound[43] };
    }

    public void AddExplode(Transform target, float radius, float power)
    {
        Vector3 dir = target.position;
        // The explosion origin takes the target's x and z but sits one unit below this object, so
        // the upward modifier of 1 lifts the object as it is pushed away.
        transform.rigidbody.AddExplosionForce(power, new Vector3 (dir.x, transform.position.y - 1, dir.z ), radius, 1);
    }
    
    void OnCollisionEnter(Collision other)
    {
        if (Init.animationSequence == false && Init.intro == false && Init.cutScene == false){
            // At most five impact sounds play, and only outside cutscenes, the intro and animation
            // sequences, with no overlap; Random.Range over integers excludes the upper bound, so
            // index 0 or 1 is chosen.
            if (collisionCount < 5)
            {
                if (audio.isPlaying == false){
                    audio.PlayOneShot(sound[UnityEngine.Random.Range(0, sound.Length)]);
                    collisionCount++;
                }
            }
        }
    }
}
