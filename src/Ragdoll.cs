/*
 * On start, throws the body with a random upward velocity and spin. It also plays a random human
 * death clip from SoundManager at 0.5 to 1 volume.
 */
using UnityEngine;

public class Ragdoll : MonoBehaviour {

    void Start () {

        rigidbody.AddForce(Random.Range(-10, 10), Random.Range(1, 10), Random.Range(-10, 10), ForceMode.VelocityChange);
        rigidbody.AddTorque(Random.Range(-10, 10), Random.Range(1, 10), Random.Range(-10, 10), ForceMode.VelocityChange);
        audio.PlayOneShot(SoundManager.Instance.humanDeaths[Random.Range(0, SoundManager.Instance.humanDeaths.Length)], Random.Range(0.5f, 1f));    
    }
}
