// Stand-in for the glitch image-effect script on the glitch camera: keeps its intensity; no image is drawn.
using UnityEngine;

public class GlitchEffect : MonoBehaviour
{
    public float intensity;
}
