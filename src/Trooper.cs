/*
 * Moves an enemy soldier toward the player along z at a random speed. It starts shooting within
 * shootDistance, stops beyond shootStopDistance and halts inside closestDistance. While running it
 * sticks to the ground below. Shooting plays on a higher animation layer mixed from the hip, so
 * the legs keep running.
 */
using UnityEngine;

public class Trooper : MonoBehaviour {

    public bool shooting;
    public GameObject gun;
    public Transform target;
    public float speed;
    public float shootDistance;
    public float shootStopDistance;
    public Transform hipTransform;
    public float closestDistance;
    bool moving;
    public Object bullet;
    public Transform bulletSource;
    public Transform backTransform;
    public LayerMask layerMask;

	// Use this for initialization
	void Start () {

        target = GameObject.FindGameObjectWithTag("Player").transform;

        speed = Random.Range(4.5f, 5.81f);
        animation["run"].time = Random.Range(0f, 1f);
        // For example, a speed of 5 plays the run animation at 0.5.
        animation["run"].speed = 0.1f * speed;
        gun.active = false;
        animation["shoot"].AddMixingTransform(hipTransform);
        animation["shoot"].layer = 2;
        animation["run"].layer = 1;
    }
	
	// Update is called once per frame
	void Update () {

        float dis = Mathf.Abs(target.position.z - transform.position.z);
        float dir = Mathf.Sign(target.position.z - transform.position.z);

        if(dis < shootDistance)
        {
            if(!shooting)
            {
                shooting = true;
                gun.active = true;
                animation.Blend("shoot", 1f);
            }
        }

        // When shootStopDistance exceeds shootDistance, the separate start and stop distances keep
        // shooting from toggling every frame at a single edge.
        if(dis > shootStopDistance)
        {
            if(shooting)
            {
                shooting = false;
                gun.active = false;
                animation.Blend("shoot", 0f);
            }
        }

        if(dis < closestDistance)
        {
            if(moving)
            {
                moving = false; 
                animation.Blend("run", 0f);
                // With no mixing transform left, shooting while standing drives the whole body.
                animation["shoot"].RemoveMixingTransform(hipTransform);
            }
        }
        else
        {
            if(!moving)
            {
                moving = true;
                
                animation.Blend("run", 1f);
                animation["shoot"].AddMixingTransform(hipTransform);
            }
            RaycastHit hit;
            
            // The ray starts half a unit above the feet and reaches 2 units, so it only finds
            // ground up to 1.5 units below.
            Physics.Raycast(transform.position + (Vector3.up * 0.5f), Vector3.down, out hit, 2f, layerMask.value);

            if(hit.collider != null)
            {
                Vector3 temp = transform.position;
                temp.y = hit.point.y;
                transform.position = temp;
                // The trooper tilts to the slope for the move, then the eulerAngles line sets it
                // upright again, facing +z or -z toward the player.
                transform.rotation = Quaternion.FromToRotation(transform.up, hit.normal) * transform.rotation;
                transform.Translate(transform.forward * speed * dir * Time.deltaTime);
                transform.eulerAngles = new Vector3(0, (dir == -1f ? 180 : 0), 0);

            }
        }

        if(shooting)
        {
            // Only bulletSource turns toward the player.
            bulletSource.LookAt(target);
        }

        // Once more than 100 units from the player on z, the trooper is destroyed.
        if(transform.position.z < target.position.z - 100f)
        {
            Destroy(gameObject);
        }
        if(transform.position.z > target.position.z + 100f)
        {
            Destroy(gameObject);
        }
    
    }

    public void Shoot()
    {
        audio.Play();
        Instantiate(bullet, bulletSource.position, bulletSource.rotation);
    }
}
