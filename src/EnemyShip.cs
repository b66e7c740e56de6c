/*
 * Moves the ship along its forward axis at speed and drops a bomb from bombDropSource with a sound
 * every bombDropEvery seconds. The ship is destroyed once it is more than 100 units ahead of or
 * behind the player on z.
 */
using UnityEngine;

public class EnemyShip : MonoBehaviour {

    public float speed;
    public float bombDropEvery;
    private Transform target;
    public Object bomb;
    public Transform bombDropSource;
    private float bombTimer;
    public AudioClip dropBomb;

    void Start () {
    
        target = GameObject.FindGameObjectWithTag("Player").transform;
    
    }

    void Update () {

        bombTimer += Time.deltaTime;

        if(bombTimer >= bombDropEvery)
        {
            audio.PlayOneShot(dropBomb, 1.5f);
            Instantiate(bomb, bombDropSource.position, Quaternion.identity);
            bombTimer = 0.0f;
        }

        transform.Translate(0, 0, speed * Time.deltaTime);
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
