/*
 * On any key, fades to black; the fade's callback loads the Intro scene and fades back in.
 */
using UnityEngine;

public class MenuGUI : MonoBehaviour {

    void Start()
    {
        
    }
 
	void Update () {

        if (Input.anyKeyDown)
        {
            Blackout.Instance.SetCallback(LoadIntro);
            Blackout.Instance.Fade(1f);
        }

	}

    void LoadIntro()
    {
        Application.LoadLevel("Intro");
        Blackout.Instance.Fade(0f);
    }
}
