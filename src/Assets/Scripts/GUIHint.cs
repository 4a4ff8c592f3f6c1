/*
 * Shows an icon centred across the screen at three quarters of its height. After 3 s, or earlier
 * through FadeHide, it fades at one alpha unit per second, then removes this component.
 */
using UnityEngine;
using System.Collections;

public class GUIHint : MonoBehaviour {

	public Texture icon;
	public float alpha;

	private bool isHiding;

	public void ShowHint(Texture tex){
		icon = tex;
		alpha = 1f;
		StartCoroutine(ShowHintCo());
	}

	IEnumerator ShowHintCo(){
		yield return new WaitForSeconds(3f);
		FadeHide(0f);
	}

	public void FadeHide(float wait){
		// Only the first FadeHide takes effect, so the timed hide and an earlier call do not run
		// two fades at once.
		if(isHiding) return;
		isHiding = true;
		StartCoroutine(FadeHideCo(wait));
	}

	// fade over 1 s, then remove the hint
	IEnumerator FadeHideCo(float wait){
		yield return new WaitForSeconds(wait);
		while(alpha > 0f){
			alpha -= Time.deltaTime;
			yield return null;
		}
		Destroy(this);
	}

	void OnGUI(){
		if(icon == null) return;
		Color color = GUI.color;
		GUI.color = new Color(color.r, color.g, color.b, alpha);
		GUI.DrawTexture(new Rect(Screen.width / 2 - icon.width / 2, Screen.height * 0.75f, icon.width, icon.height), icon);
		GUI.color = color;
	}
}
