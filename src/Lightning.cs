/*
 * Flickers the SunShafts intensity on this object as lightning: after a random pause, a random
 * count of bright flashes alternate with a dim level, then the coroutine starts itself again.
 */
using UnityEngine;
using System.Collections;

public class Lightning : MonoBehaviour
{
    public float minDelay;
    public float maxDelay;
    public float minIntensity;
    public float maxIntensity;
    public int minFlashes;
    public int maxFlashes;
    SunShafts sunShafts;

    void Start()
    {
        // The coroutine's first wait comes before it touches sunShafts, so the lookup on the next
        // line is done in time.
        StartCoroutine(LightningEffect());
        sunShafts = GetComponent<SunShafts>();
    }

    IEnumerator LightningEffect()
    {
        yield return new WaitForSeconds(Random.Range(minDelay, maxDelay));
        int flashes = Random.Range(minFlashes, maxFlashes);
        for (int i = 0; i < flashes; i++)
        {
            sunShafts.sunShaftIntensity = Random.Range(minIntensity, maxIntensity);
            yield return new WaitForSeconds(Random.Range(.01f, .2f));
            sunShafts.sunShaftIntensity = .1f;
            yield return new WaitForSeconds(Random.Range(.01f, .2f));
        }
        sunShafts.sunShaftIntensity = 0.1f;
        StartCoroutine(LightningEffect());
    }

    void Update()
    {

    }
}
