/*
 * Moves a bomb each frame under a growing downward pull with damping and a steady drift; on
 * touching anything not tagged Weapon or Bullet it pushes rigidbodies and sends Hit damage to
 * everything in range.
 */
using UnityEngine;

public class Bomb : MonoBehaviour {
    float fallVelocity = 0;
    public Object bombExplosion;
    Vector3 extraVelocity = Vector3.zero;

    float gravity = -1.7f;
    public float drift = -0.1f;
    float damping = 0.91f;

    public float explosionRadius;
    public float explosionForce;
    public float explosionDamage;
    public LayerMask layerMask;

    // Use this for initialization
    void Start () {
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag != "Weapon" && other.tag != "Bullet")
        {
            // Destroy takes effect at the end of the frame, so the blast below still uses this
            // bomb's position.
            GameObject.Destroy(gameObject);
            Collider[] colliders = Physics.OverlapSphere(transform.position, explosionRadius, layerMask);
            foreach (Collider col in colliders)
            {
                if (col.rigidbody)
                {
                    Debug.Log("adding explosion force");
                    col.rigidbody.AddExplosionForce(explosionForce, transform.position, explosionRadius);
                }

                // Sent once per overlapping collider, so an object with several colliders in range
                // gets Hit several times.
                col.gameObject.SendMessageUpwards("Hit", explosionDamage, SendMessageOptions.DontRequireReceiver);
            }

            if (bombExplosion)
            {
                Instantiate(bombExplosion, transform.position, Quaternion.identity);
            }
        }
    }
	
	void Update () {
	    fallVelocity += gravity * Time.deltaTime;
        // extraVelocity holds a per-frame displacement, shrunk by the damping factor every frame.
        extraVelocity += fallVelocity * Time.deltaTime * Vector3.up;
        extraVelocity *= damping;
        transform.position += (extraVelocity) + (Vector3.forward * drift * Time.deltaTime);
	}
}
