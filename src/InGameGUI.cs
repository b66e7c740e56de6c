/*
 * Holds the HUD texts and rewrites them when asked, with each value rounded to a whole number.
 * Other scripts reach it through the static Instance set in Awake.
 */
using UnityEngine;

public class InGameGUI : MonoBehaviour {

    static InGameGUI _instance;
    public GUIText health;
    public GUIText distance;
    public GUIText fuel;

    public static InGameGUI Instance
    {
        get { return _instance; }
    }

    public void Awake()
    {
        _instance = this;
    }

    public void OnApplicationQuit()
    {
        _instance = null;
    }

    public void UpdateDistance(float newDistance)
    {
        // For example, 1234.6 shows as DISTANCE : 1235 METERS.
        distance.text = "DISTANCE : " + newDistance.ToString("0") + " METERS";
    }

    public void UpdateHealth(float newHealth)
    {
        health.text = "HEALTH : " + (newHealth).ToString("0");
    }

    public void UpdateFuel(float newFuel)
    {
        fuel.text = "FUEL : " + (newFuel).ToString("0");
    }
	
}
