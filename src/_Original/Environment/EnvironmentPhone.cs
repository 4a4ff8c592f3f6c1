/*
 * Drives the phone's ring, voice and tone on the required AudioSource. In scenarios 5 to 24,
 * except 12, Update starts a Ring coroutine after a random delay while there is no answer, no call
 * yet and no widow. Ring loops the ring clip and, half the time, starts StopRinging, which stops
 * the audio after delayRingStop and re-arms through InstantRing(0). AnswerPhone plays a chosen
 * clip, counts the call and ends with an idle tone; after one call no more rings are scheduled.
 * Outside that scenario range, every coroutine is stopped once.
 */
using UnityEngine;
using System.Collections;

[RequireComponent (typeof (AudioSource))]
public class EnvironmentPhone : MonoBehaviour {
	
	public Init initObj;
	
	public bool canRing;
	public bool stop;
	public bool canStopRing;
	public bool isRinging;
	public int calls;
	public bool hasAnswered;
	public bool hangUp;
	public float delayRingPlay;
	public float delayRingStop;
	
	public AudioClip[] sounds;
	
	// Use this for initialization
	void Start () {
		
		initObj = Camera.main.GetComponent<Init>();
		sounds = new AudioClip[]{
			initObj.sound[30], // 0: phone ringing
			initObj.sound[31], // 1: franks voice
			initObj.sound[32], // 2: IDLE_TONE
			initObj.sound[33] // 3: Harkness
		};
		
		canRing = true;
		
		// Integer Random.Range excludes the maximum, so the stop delay is 50 to 199 seconds and
		// the ring delay 20 to 99.
		delayRingStop = Random.Range(50, 200);
		delayRingPlay = Random.Range(20, 100);
		
	}
	
	// Update is called once per frame
	void Update () {
		
		if(Init.scenario >= 5 && Init.scenario < 25 && Init.scenario != 12)
		{
			// Cleared on each frame in range, so leaving the range again triggers the stop branch
			// once more.
			stop = false;
			if(canRing && !isRinging && !hasAnswered && !stop && calls < 1 && Camera.main.GetComponent<Init>().widowInstance == null)
			{
				StartCoroutine(Ring());
				canRing = false;
			}
		}
		// Stop ringing at last scene
		else if(!stop)
		{
			stop = true;
			// Cancels any pending ring, stop or idle tone before the final stop.
			StopAllCoroutines();
			StartCoroutine(StopRing(0));
		}
	}
	
	public void InstantRing(float newDelay)
	{
		if(audio.isPlaying)
		{
			audio.Stop();
		}
		hangUp = false;
		hasAnswered = false;
		isRinging = false;
		canRing = true;
		// A zero delay only resets and picks a random wait, and Update starts Ring because canRing
		// is true. A non-zero delay starts the ring right away.
		if(newDelay == 0)
		{
			delayRingPlay = Random.Range(30, 150);
		}
		else // Instancing a ring based on args delay
		{
			delayRingPlay = newDelay;
			StartCoroutine(Ring());
		}
		
		delayRingStop = Random.Range(50, 200);
	}
	
	private IEnumerator Ring()
	{
		yield return new WaitForSeconds(delayRingPlay);
		audio.loop = true;
		audio.clip = sounds[0];
		audio.Play();
		isRinging = true;
		
		// Random chance its cut off early
		if(Random.Range(0, 10) >= 5)
		{
			// Random.Range(0, 10) gives 0 to 9, so 5 to 9 (half the cases) schedule a stop;
			// otherwise the ring loops until answered or stopped.
			StopRinging(0);
		}
	}
	
	// Answer Phone, and play one of the audio tracks
	public void AnswerPhone(int voiceIndex)
	{
		if(audio.isPlaying)
		{
			audio.Stop();
		}
		
		// Option to play a voice clip or nothing
		audio.loop = false;
		// voiceIndex indexes sounds; the clip is assigned so its length can time the idle tone
		// below.
		audio.clip = sounds[voiceIndex];
		audio.PlayOneShot(sounds[voiceIndex]);
		
		hasAnswered = true;
		hangUp = false;
		canRing = true;
		
		// The first answer takes calls to 1, which ends further rings in Update and StopRing.
		calls ++;
		
		if(hasAnswered && !hangUp)
		{
			// The idle tone starts one second after the voice clip: a 12 s clip gives 13 s.
			StartCoroutine(IdleTone(audio.clip.length + 1f));
			hangUp = true;
		}
	}
	
	public void StopRinging(float newDelay)
	{
		if(newDelay > 0)
		{
			// A positive delay replaces the stored stop delay; zero keeps the random one.
			delayRingStop = newDelay;
		}
		StartCoroutine(StopRing(delayRingStop));
	}
	
	/************StopCoroutines**************/
	
	private IEnumerator IdleTone(float delay)
	{
		yield return new WaitForSeconds(delay);
		if(audio.isPlaying)
		{
			audio.Stop();
		}
		audio.PlayOneShot(sounds[2]);
	}
	
	private IEnumerator StopRing(float delay)
	{
		yield return new WaitForSeconds(delay);
		if(audio.isPlaying)
		{
			audio.Stop();
		}
		// Re-arms the next ring unless stopping or already answered once.
		if(!stop && calls < 1)
		{
			InstantRing(0);
		}
	}
}
