/*
 * Freezes time until any key is pressed, then restores it, removes itself and starts the player's
 * car.
 */
using UnityEngine;

public class HelpScreen : MonoBehaviour {

	void Start()
    {
        Time.timeScale = 0f;
    }

    void Update()
    {
        
        if(Input.anyKeyDown)
        {
            
            Time.timeScale = 1f;
            Destroy(gameObject);
            PlayerTransformer.Instance.gameObject.GetComponent<JControlledCar>().StartCar();
        }

    }


}
