using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Opens a level of the example as the start does, and plays typed lines into it.
static class Play
{
    public static StringWriter Heard;

    public static void Open(string level)
    {
        Engine.Reset();
        Scenes.Register();
        System.Console.SetOut(Heard = new StringWriter());
        foreach (string name in new[] { "Menu", level }.Distinct())
        {
            Application.LoadLevel(name);
            Engine.Frame(Scenes.FrameLength);
            Engine.Frame(Scenes.FrameLength);
        }
    }

    // Opens "Game", walks the prisoner into the car and closes the help screen.
    public static void Board()
    {
        Open("Game");
        Line("2.5");
        Line("key");
    }

    public static void Line(string line) => Scenes.Play(line);

    public static GameObject[] Named(string name) => Engine.Live.Where(o => o.name == name).ToArray();

    public static GameObject Player => PlayerTransformer.Instance.gameObject;

    public static GameObject Place(Object prefab, Vector3 position, float yRotation = 0) =>
        (GameObject)Object.Instantiate(prefab, position, Quaternion.Euler(0, yRotation, 0));
}
