/*
 * Tracks hit points. The first hit that brings health to zero or below sends Die to this object's
 * components, spawns spawnOnDie and, if autoDestroy is set, removes the object. With canBeRunOver,
 * a collision or trigger with a Player-tagged collider deals maxHealth damage.
 */
using UnityEngine;

public class Health : MonoBehaviour {

    public float health;
    public float maxHealth;
    public Object spawnOnDie;
    public bool autoDestroy;
    public bool canBeRunOver;
    bool dead;

    public void OnCollisionEnter(Collision collision)
    {
        if(collision.collider.tag == "Player" && canBeRunOver)
        {
            Hit(maxHealth);
        }
    }

    public void OnTriggerEnter(Collider other)
    {
        if(other.collider.tag == "Player" && canBeRunOver)
        {
            Hit (maxHealth);
        }
    }

    public void Hit(float damage)
    {
        health -= damage;
        if(health <= 0f)
        {
            // dead keeps later hits from repeating the death steps.
            if(!dead)
            {
                dead = true;
                SendMessage("Die", SendMessageOptions.DontRequireReceiver);
                if(spawnOnDie)
                {
                    Instantiate(spawnOnDie, transform.position, transform.rotation);
                }
                if(autoDestroy)
                {
                    Destroy(gameObject);
                }
            }
        }
    }
}
