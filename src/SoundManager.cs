/*
 * Holds the shared lists of crash, impact and death clips. Other scripts pick from them through
 * the static Instance, which Awake sets and quitting clears.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {

    static SoundManager _instance;
    public AudioClip[] hiCrashes;
    public AudioClip[] loCrashes;
    public AudioClip[] impacts;
    public AudioClip[] humanDeaths;

    public static SoundManager Instance
    {
        get
        {
            return(_instance);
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

}
