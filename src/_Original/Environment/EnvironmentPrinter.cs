using UnityEngine;
using System;
using System.Collections;
using Random = UnityEngine.Random;

/// <summary>
/// Warms up at most three times, then waits over five minutes before starting again.
/// </summary>
public class EnvironmentPrinter : MonoBehaviour {
	
	public bool canWarmUp;
	public int numberOfWarmUps;
	public AudioClip sound;
	public float randomDelay;
	
	public int time;
	public int timeLast;
	
	public GameObject printerPaper;
	public int paperCount;
	
	// Use this for initialization
	void Start () {
		
		// Add audio components
		gameObject.AddComponent("AudioSource");
		
		// Initial warm up delay
		StartCoroutine(PrinterWarmUp(Random.Range(10, 15)));
		
		sound = Camera.main.GetComponent<Init>().sound[8];
	}
	
	// Update is called once per frame
	void Update () {
	
		// Do a warm up
		if(canWarmUp)
		{
			canWarmUp = false;
			if(numberOfWarmUps < 3)// Not to go over 3
			{
				// The gap is at least the sound's length, so warm-ups never overlap.
				randomDelay = Random.Range(sound.length, 50f);	
				StartCoroutine(PrinterActive());
			}
		}
		// Reset warm up timer
		if(numberOfWarmUps >= 3)
		{
			// Minute difference wrapped across the hour: last 58 and now 2 gives (2-58+60)%60 = 4.
			if((DateTime.Now.Minute - timeLast + 60) % 60 > 5)
			{
				timeLast = 0;
				numberOfWarmUps = 0;
				StartCoroutine(PrinterWarmUp(Random.Range(10, 15)));
			}
		}
	}
	
	private IEnumerator PrinterActive()
	{
		yield return new WaitForSeconds(randomDelay);
		PrinterDoWarmUp();
	}
	
	private void PrinterDoWarmUp()
	{
		audio.PlayOneShot(sound);
		numberOfWarmUps ++;
	
		// Print paper
		if(Init.scenario > 3)
		{
			// From scenario 4 on, each warm-up also prints a page.
			NewPrinterJob(1);
		}
		
		// Set time value
		timeLast = DateTime.Now.Minute;
		
		// Last delays on warm-up
		StartCoroutine(PrinterWarmUp(randomDelay));
	}
	
	private IEnumerator PrinterWarmUp(float delay)
	{
		yield return new WaitForSeconds(delay);
		canWarmUp = true;
	}
	
	// New job can be called from outside
	public void NewPrinterJob(int count)
	{
		paperCount = count;
		PrinterPrintPaper();
	}
	
	// Print one page
	private void PrinterPrintPaper()
	{
		if(paperCount > 0)
		{
			GameObject newPaper = Instantiate(printerPaper, new Vector3(0.08f, 1.5f, -19.75f), Quaternion.identity) as GameObject;
			newPaper.AddComponent<PrinterPaper>();
			paperCount --;
			// Pages come out 4 s apart until paperCount hits 0. A new job replaces the remaining
			// count.
			Invoke("PrinterPrintPaper", 4);
		}
	}
}
