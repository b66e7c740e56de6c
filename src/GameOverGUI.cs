/*
 * Stops enemy spawning and dims the screen through Blackout. When that fade calls back, it types
 * the final distance message one character per 0.01 s. Once typing ends, any key fades to black
 * and reloads the Game scene, then fades it back in.
 */
using UnityEngine;
using System.Collections;

public class GameOverGUI : MonoBehaviour {

    public float distance;
    public GUIText gameOver;
    int textIndex = 0;
    string text;
    bool ready;

	void Start () {

        EnemyDirector.Instance.allowEnemies = false;
        // distance must be set before Start, because the message is built only once here.
        text = "GAME OVER\n\nYOUR FINAL DISTANCE : " + distance.ToString("0") + " METERS\n\nPRESS ANY KEY TO TRY AGAIN.";
        Blackout.Instance.Fade(0.44f);
        Blackout.Instance.camera.depth = 1f;
        Blackout.Instance.SetCallback(DrawTexts);
	}

    void DrawTexts()
    {
        StartCoroutine(TypeText());
    }

    IEnumerator TypeText()
    {

        while(textIndex<text.Length)
        {

            yield return new WaitForSeconds(0.01f);
            textIndex++;
            gameOver.text = text.Substring(0, textIndex);

        }

        ready = true;


    }

	// Update is called once per frame
	public void Update () {
        if(Input.anyKeyDown && ready)
        {
            Blackout.Instance.camera.depth = 99f;
            Blackout.Instance.Fade(1f);
            Blackout.Instance.SetCallback(Restart);

        }
	}

    void Restart()
    {
        Application.LoadLevel("Game");
        Blackout.Instance.Fade(0f);
    }

}
