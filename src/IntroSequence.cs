/*
 * Types six lines of story into the text mesh in timed steps, then fades to black and loads the
 * Game scene with game music. From about 3.2 s in, any key jumps to the same fade. Meanwhile the
 * text mesh sways, turning slowly on y and z and reversing each axis at its limit.
 */
using UnityEngine;
using System.Collections;

public class IntroSequence : MonoBehaviour {

    public TextMesh textMesh;
    bool canSkip;
    bool skipped;
    float yRot = 0.5f;
    float zRot = 0.1f;
    float yDir = 1f;
    float zDir = 1f;

	void Start () {

        StartCoroutine(Intro());
	}

    IEnumerator Intro()
    {

        yield return new WaitForSeconds(0.2f);
        // Each line types in its own coroutine, so the waits here only set when each line starts,
        // and each new line replaces the shown text.
        StartCoroutine(TypeText("LOCATION : UNKNOWN"));
        yield return new WaitForSeconds(3f);
        // canSkip turns on 3.2 s in: the 0.2 s wait plus one 3 s wait.
        canSkip = true;
        StartCoroutine(TypeText("DATE : UNKNOWN"));
        yield return new WaitForSeconds(3f);
        StartCoroutine(TypeText("I'VE BEEN HOLED UP IN THIS OFF WORLD PRISON FOR YEARS."));
        yield return new WaitForSeconds(5f);
        StartCoroutine(TypeText("TONIGHT I'M MAKING A BREAK FOR IT\nI'VE SPOTTED AN UNGUARDED V-CAR OUTSIDE."));
        yield return new WaitForSeconds(7f);
        StartCoroutine(TypeText("ONCE THE GUARDS BACK IS TURNED\nI'M OUT OF HERE"));
        yield return new WaitForSeconds(5f);
        StartCoroutine(TypeText("I HAVE A FEELING THEY AREN'T GOING TO TAKE IT LIGHTLY"));
        yield return new WaitForSeconds(6f);

        // If a key press already started the fade and load, skipped prevents a second one.
        if(!skipped)
        {

            Blackout.Instance.Fade(1f);
            Blackout.Instance.SetCallback(LoadGame);

        }
	}

    void LoadGame()
    {
        Application.LoadLevel("Game");
        MusicManager.Instance.SwitchToGameMusic();
        Blackout.Instance.Fade(0f);
    }

    IEnumerator TypeText(string txt)
    {

        int index = 0;

        audio.Play();

        // The text grows by one character per step; DATE : UNKNOWN has 14 characters, so it takes
        // 14 steps, with the typing sound playing until the last.
        while(index < txt.Length)
        {

            yield return new WaitForSeconds(0.01f);
            index++;
            textMesh.text = txt.Substring(0, index);

        }

        audio.Stop();
        

    }

    void Update()
    {
        if(Input.anyKeyDown && canSkip)
        {

            skipped = true;
            Blackout.Instance.Fade(1f);
            Blackout.Instance.SetCallback(LoadGame);


        }

        textMesh.transform.Rotate(0, yRot * yDir * Time.deltaTime, zRot * zDir * Time.deltaTime);

        // Each axis reverses direction past its limit. eulerAngles returns 0 to 360, so each angle
        // is read from -180 to 180.
        if(Mathf.DeltaAngle(0f, textMesh.transform.eulerAngles.y) > 33f && yDir == 1f)
        {
            yDir = -1f;
        }
        if (Mathf.DeltaAngle(0f, textMesh.transform.eulerAngles.y) < -33f && yDir == -1f)
        {
            yDir = 1f;
        }

        if (Mathf.DeltaAngle(0f, textMesh.transform.eulerAngles.z) > 8f && zDir == 1f)
        {
            zDir = -1f;
        }
        if (Mathf.DeltaAngle(0f, textMesh.transform.eulerAngles.z) < -8f && zDir == -1f)
        {
            zDir = 1f;
        }

    }
}
