using UnityEngine;
using System.Collections;

public class CameraAnimation : MonoBehaviour {

	// cut-scene cameras: balloon, widow outro, factory outro
	public GameObject actionCamera1;
	public GameObject actionCamera2;
	public GameObject actionCamera3;
	public GameObject[] arms;

	// animation event at the end of the balloon cut-scene
	void EndCutScene(){
		GameObject mainCamera = GameObject.Find("Main Camera");
		GameObject cutCamera = actionCamera1 != null ? actionCamera1 : gameObject;

		mainCamera.GetComponent<Camera>().enabled = true;
		mainCamera.tag = "MainCamera";
		cutCamera.tag = "Untagged";
		cutCamera.SetActive(false);

		if(Init.useSSAO == 1) mainCamera.GetComponent<SSAOEffect>().enabled = true;
		if(Init.useGlow == 1) mainCamera.GetComponent<BloomAndLensFlares>().enabled = true;

		Init.animationSequence = false;
		Init.cutScene = false;
	}
}
