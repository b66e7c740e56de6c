/*
 * Walks the intro character forward at 5 units per second with a slowed run animation, playing a
 * random footstep sound every 0.25 s. Once it passes z -10, it marks the player vehicle ready and
 * points the main camera's CamFollow at the vehicle. It also plays the vehicle's enter sound,
 * opens the help screen and removes itself.
 */
using UnityEngine;
using System.Collections;

public class IntroPlayer : MonoBehaviour {

    float speed;
    public Object helpScreen;
    public AudioClip[] footStepSounds;
	void Start () {

        animation["run"].speed = 0.6f;
        speed = 5f;
        StartCoroutine(FootStepSounds());
	}

    public IEnumerator FootStepSounds()
    {

        while (true)
        {

            audio.PlayOneShot(footStepSounds[Random.Range(0, footStepSounds.Length)], Random.Range(1f, 1.5f));
            yield return new WaitForSeconds(0.25f);
        
        }
    
    }

    void Update()
    {
        transform.Translate(0, 0, speed * Time.deltaTime);

        if (transform.position.z > -10)
        {
            PlayerTransformer.Instance.ready = true;
            Destroy(gameObject);
            Camera.main.GetComponent<CamFollow>().target = PlayerTransformer.Instance.gameObject.transform;
            PlayerTransformer.Instance.audio.PlayOneShot(PlayerTransformer.Instance.enterVehicle);
            Instantiate(helpScreen);
        }
        



    }
    
}
