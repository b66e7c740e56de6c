// Stand-in for the SunShafts image effect of the engine's renderer: it only holds the intensity
// that Lightning sets; nothing is drawn.
using UnityEngine;

public class SunShafts : MonoBehaviour
{
    public float sunShaftIntensity;
}
