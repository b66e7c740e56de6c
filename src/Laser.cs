/*
 * Moves a shot along its local z axis at speed units per second until its lifetime ends or it
 * touches a trigger, which sends Hit damage, spawns the hit effect and removes the shot.
 */
using UnityEngine;

public class Laser : MonoBehaviour
{
    public float speed;
    public float lifeTime;
    public float damage;

    public Object hitEffect;

    // Use this for initialization
    void Start()
    {
        GameObject.Destroy(gameObject, lifeTime);
    }

    public void OnTriggerEnter(Collider other)
    {
        other.SendMessageUpwards("Hit", damage, SendMessageOptions.DontRequireReceiver);
        if (hitEffect)
        {
            Instantiate(hitEffect, transform.position, transform.rotation);
        }
        GameObject.Destroy(gameObject);
    }
	
	// Update is called once per frame
	void Update () {
        transform.Translate(0, 0, speed * Time.deltaTime);
	}
}
