/*
 * Makes the GUI texture a transparent mid grey and waits preDelay seconds. It then raises the
 * alpha by the frame time each frame, so the fade takes about one second.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(GUITexture))]

public class FadeInGUITexture : MonoBehaviour {

    public float preDelay;
    float alpha;

	void Start () {

        guiTexture.color = new Color(0.5f, 0.5f, 0.5f, 0);
        StartCoroutine(FadeIn());
	}

    IEnumerator FadeIn()
    {

        yield return new WaitForSeconds(preDelay);

        while(alpha < 1f)
        {
            guiTexture.color = new Color(0.5f, 0.5f, 0.5f, alpha);
            yield return new WaitForEndOfFrame();
            alpha += Time.deltaTime;
        }
    }
}
