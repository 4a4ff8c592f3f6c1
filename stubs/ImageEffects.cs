// Replacement for Unity's image effects (TwirlEffect, NoiseEffect, Vignetting, SSAOEffect, BloomAndLensFlares, DepthOfFieldScatter): plain Behaviours with the fields the game sets.
using UnityEngine;

// Screen twirl
public class TwirlEffect : MonoBehaviour {
	public Vector2 radius;
	public float angle;
}

// Film grain and scratches
public class NoiseEffect : MonoBehaviour {
	public float grainIntensityMin, grainIntensityMax;
	public float scratchIntensityMin, scratchIntensityMax;
}

// Darkened, blurred screen edges
public class Vignetting : MonoBehaviour {
	public float intensity;
	public float blur;
}

// Ambient occlusion (only switched on and off)
public class SSAOEffect : MonoBehaviour {
}

// Glow (only switched on and off)
public class BloomAndLensFlares : MonoBehaviour {
}

// Depth of field: blurs all but the focal object
public class DepthOfFieldScatter : MonoBehaviour {
	public float maxBlurSize;
	public Transform focalTransform;
}
