using UnityEngine;

public class JControlledCar : JCar {

    public AudioSource engine;
    public AudioSource tireScrunch;
    bool started;

    /// <summary>
    /// The player's input drives the car from here on; the engine starts.
    /// </summary>
    public void StartCar()
    {
        started = true;
        engine.Play();
    }

    void FixedUpdate () {

        if(started)
        {
            HandleMotor(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"));
        }
    }
}
