/*
 * Plays the menu music on start and switches to the game music when asked. Other scripts reach it
 * through the static Instance set in Awake.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour {

    static MusicManager _instance;
    public AudioClip menuMusic;
    public AudioClip gameMusic;

    public static MusicManager Instance
    {
        get
        {
            return (_instance);
        }
    }

    public void Awake()
    {
        _instance = this;
    }

    public void OnApplicationQuit()
    {
        _instance = null;
    }

	void Start () {

        audio.clip = menuMusic;
        audio.Play();
	
	}

    public void SwitchToGameMusic()
    {
        audio.clip = gameMusic;
        audio.Play();
    }
}
