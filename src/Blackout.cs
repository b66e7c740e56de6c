using UnityEngine;

[RequireComponent(typeof(Camera), typeof(GUITexture))]

public class Blackout : MonoBehaviour {

    static Blackout _instance;
    public float fadeSpeed;
    float alpha;
    float targetAlpha;
    System.Action callback;

    public static Blackout Instance
    {
        get
        {
            return (_instance);
        }
    }

    public void Awake()
    {
        _instance = this;
    }

    public void OnApplicationQuit()
    {
        _instance = null;
    }

    /// <summary>
    /// Fades the full-screen black overlay toward alpha, at fadeSpeed per second.
    /// </summary>
    public void Fade(float alpha)
    {
        targetAlpha = alpha;
    }

    /// <summary>
    /// The method is called once, when the fade reaches its alpha.
    /// </summary>
    public void SetCallback(System.Action method)
    {
        callback = method;
    }

    void Update () {

        alpha = Mathf.Clamp(targetAlpha, alpha - fadeSpeed * Time.deltaTime, alpha + fadeSpeed * Time.deltaTime);
        guiTexture.color = new Color(0f, 0f, 0f, alpha);

        if(alpha == targetAlpha && callback != null)
        {
            System.Action done = callback;
            callback = null;
            done();
        }
    }
}
