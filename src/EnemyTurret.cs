/*
 * Aims the turret at the player every frame. While the player is within shootDistance on z, it
 * fires a bullet from bulletSource with a sound whenever the timer passes shootDelay.
 */
using UnityEngine;

public class EnemyTurret : MonoBehaviour {

    public Transform bulletSource;
    public Object bulletObject;
    private Transform target;
    public float shootDistance;
    private float shootTimer;
    public float shootDelay;

    void Start () {

        target = GameObject.FindGameObjectWithTag("Player").transform;
    
    }

    void Update () {
    
        float dis = Mathf.Abs(target.position.z - transform.position.z);
        transform.LookAt(target);
        // A local x from 0 to 180 pitches the turret downward; that is snapped to 360, which is
        // level, so it never aims below horizontal.
        if(transform.localEulerAngles.x < 180)
        {
            transform.localEulerAngles = new Vector3(360, transform.localEulerAngles.y, transform.localEulerAngles.z);
        }

        if(dis < shootDistance)
        {
            shootTimer += Time.deltaTime;
            if(shootTimer > shootDelay)
            {
                shootTimer = 0f;
                audio.Play();
                Instantiate(bulletObject, bulletSource.position, bulletSource.rotation);
            }
        }

    }
}
