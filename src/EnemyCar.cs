using UnityEngine;

[RequireComponent (typeof(JCar))]

public class EnemyCar : MonoBehaviour {

    private JCar carScript;
    private float accel;
    private Transform target;
    public float driveFromDistance;


    void Start () {

        // Needs an object tagged "Player" in the scene when this starts.
        target = GameObject.FindGameObjectWithTag("Player").transform;
        carScript = GetComponent<JCar>();
    
    }

    void Update () {

        float dis = Mathf.Abs(target.position.z - transform.position.z);
        float dir = Mathf.Sign(target.position.z - transform.position.z);
        // Full throttle toward the player on z until within driveFromDistance, then zero; dir is
        // -1 or 1, taken along the car's own forward axis, which faces -z for a car from ahead.
        accel = (dis > driveFromDistance ? 1 : 0) * dir * Mathf.Sign(transform.forward.z);
        Debug.Log("accel : " + accel);
        carScript.HandleMotor(0, accel);
        // Removed once more than 100 units behind or ahead of the player on z.
        if(transform.position.z < target.position.z - 100f)
        {
            Destroy(gameObject);
        }
        if(transform.position.z > target.position.z + 100f)
        {
            Destroy(gameObject);
        }
    
    }
}
