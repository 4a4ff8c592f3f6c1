using UnityEngine;
using System.Collections;

public class EnvironmentWaterCooler : MonoBehaviour {

	// water flow and its sound on and off
	public void ToggleParticleSystem(){
		particleEmitter.emit = !particleEmitter.emit;
		if(particleEmitter.emit)
			audio.Play();
		else
			audio.Stop();
	}
}
