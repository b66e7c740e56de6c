/*
 * Sets the light to a random rest intensity, then a random flicker intensity, holding each for a
 * random time between the two rates, and repeats.
 */
using UnityEngine;
using System.Collections;

public class LightFlicker : MonoBehaviour {

    public float minFlickerIntensity;
    public float maxFlickerIntensity;
    public float maxFlickerRate;
    public float minFlickerRate;
    public float maxRestIntensity;
    public float minRestIntensity;

	void Start () {

        StartCoroutine(Flicker());
	}

    IEnumerator Flicker()
    {

        light.intensity = Random.Range(minRestIntensity, maxRestIntensity);
        yield return new WaitForSeconds(Random.Range(minFlickerRate, maxFlickerRate));
        light.intensity = Random.Range(minFlickerIntensity, maxFlickerIntensity);
        yield return new WaitForSeconds(Random.Range(minFlickerRate, maxFlickerRate));

        // Each cycle repeats by starting a fresh copy of this coroutine.
        StartCoroutine(Flicker());

    }
}
