using UnityEngine;
using System.Collections;

/// <summary>
/// Plays in scenario 9 and 13–21; from 16 it also summons the widow.
/// </summary>
public class EnvironmentRadio : MonoBehaviour {
	
	public Init initObj;
	
	public bool canPlaySong;
	public bool canStopSong;
	public bool isPlayingSong;
	public float delaySongPlay;
	public float delaySongStop;
	
	// Use this for initialization
	void Start () {
		
		initObj = Camera.main.GetComponent<Init>();
		
		audio.clip = initObj.sound[20]; // Creepy song
		audio.loop = false;
		canPlaySong = true;
	}
	
	// Update is called once per frame
	void Update () {
	
		if(Init.scenario == 9 || Init.scenario > 12)
		{
			if(Init.scenario < 22)// Don't play after the mans death
			{
				if(canPlaySong && !isPlayingSong)
				{
					// Stop song if already plating (IE. not because of delay)
					if(audio.isPlaying)
					{
						audio.Stop();
					}
					
					canStopSong = true;
					// From scenario 16 the song lasts its full length plus 0–99 s more. Earlier it
					// is cut between 10 s and half its length.
					delaySongStop = Init.scenario > 15 ? Random.Range(audio.clip.length, audio.clip.length + Random.Range(50, 100)) : Random.Range(10f, audio.clip.length/2);
					StartCoroutine(PlaySong());
					canPlaySong = false;
				}
			}
		}
	}
	
	private IEnumerator PlaySong()
	{
		yield return new WaitForSeconds(delaySongPlay);
		
		// Play song and spawn widow
		if(Init.scenario > 15 && Init.scenario < 22 && Camera.main.GetComponent<Init>().widowInstance == null)
		{
			audio.Play();
			isPlayingSong = true;
			
			// Widow must spawn at same time as song
			Camera.main.GetComponent<Init>().widowAppear = true;
			Camera.main.GetComponent<Init>().SpawnWidow(true, new Vector3(0,0,0));
		}
		// Before the widow's time, the song alone
		else if(Init.scenario == 9 || (Init.scenario > 12 && Init.scenario < 16))
		{
			audio.Play();
			isPlayingSong = true;
		}
		
		// One StopSong per cycle.
		if(canStopSong)
		{
			StartCoroutine(StopSong());
			canStopSong = false;
		}
	}
	
	private IEnumerator StopSong()
	{
		yield return new WaitForSeconds(delaySongStop);
		
		// Widow might not be there, so stop duplicating instances :S if she still isnt there, it means we hid from her so we
		// dont need to worry about her
		if(Camera.main.GetComponent<Init>().widowInstance != null && Init.scenario < 21)
		{
			Camera.main.GetComponent<Init>().widowInstance.GetComponent<WidowBehavior>().Disappear(1f);
		}
			
		// Stop music
		audio.Stop();
		
		isPlayingSong = false;
		
		StartCoroutine(NextSong());
	}
	
	private IEnumerator NextSong()
	{
		// The next cycle waits at least one song length.
		yield return new WaitForSeconds(Random.Range(audio.clip.length, audio.clip.length + Random.Range(20, 80)));
		canPlaySong = true;
	}
}
