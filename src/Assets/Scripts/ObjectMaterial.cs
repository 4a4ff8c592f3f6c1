/*
 * Swaps a texture on one material slot of this object's renderer, and fades the root object's
 * materials, running a named action when the fade ends.
 */
using UnityEngine;

public class ObjectMaterial : MonoBehaviour {

    public string action;
    public Material[] mats;

    public void ObjectSetMaterial (int matId, Texture newTexture, bool lit) 
	{
		// The renderer's material array is read, edited and assigned back at the end, since edits
		// to the array alone are not applied to the renderer.
		mats = renderer.materials;
    	mats[matId].mainTexture = newTexture;
        if(lit)
        {
            mats[matId].shader = Shader.Find("Self-Illumin/Diffuse");
        }     
		renderer.materials = mats;
	}

    public void ObjectFade(float fadeTo, float duration, string onComplete)
    {
        // Stored so OnComplete knows what to do when the fade finishes.
        action = onComplete;

        for (int i = 0; i < transform.root.gameObject.renderer.materials.Length; i++)
        {
            if (transform.root.gameObject.renderer.materials[i].HasProperty("_Color"))
            {
                //make room for a fade (handle transparency keyword)
                transform.root.gameObject.renderer.materials[i].shader = Shader.Find("Transparent/Diffuse");
            }
        }
        iTween.FadeTo(transform.root.gameObject, iTween.Hash("alpha", fadeTo, "time", duration, "oncomplete", "OnComplete"));
    }

    void OnComplete()
    {
        if(action != string.Empty)
        {
            switch(action)
            {
                case "destroy":
                    Destroy (this.gameObject);
                break;
                case "fadeIn":
                    // "fadeIn" fades back to full opacity over two seconds with no further action.
                    ObjectFade (1f, 2f, string.Empty);
                break;
            }
        }
    }


}
