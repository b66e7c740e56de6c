using UnityEngine;

[RequireComponent (typeof(Rigidbody))]

public class JCar : MonoBehaviour {

    public float maxSpeed;
    public float motorForce;
    public float steerSpeed;

    /// <summary>
    /// Turns the car about its x axis by steer, and pulls its velocity toward accel * maxSpeed
    /// along its forward axis by at most motorForce per second, so at 0 it brakes to a stop.
    /// </summary>
    public void HandleMotor(float steer, float accel)
    {
        transform.Rotate(steer * steerSpeed * Time.deltaTime, 0, 0);
        Vector3 change = transform.forward * accel * maxSpeed - rigidbody.velocity;
        if(change.magnitude > motorForce * Time.deltaTime)
        {
            change = change.normalized * motorForce * Time.deltaTime;
        }
        rigidbody.velocity += change;
    }
}
