/*
 * Checks game rules by opening a level through Play, feeding it typed lines, then asserting on
 * live objects, modes, positions and velocities. Each test starts from Engine.Reset, either
 * directly or through Open or Board, so no state carries between tests.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

// The rules that the jobs rest on.
public class RuleTests
{
    [Fact]
    public void TheFadeCallbackComesOnceWhenTheFadeReachesItsAlpha()
    {
        Open("Menu");
        int calls = 0;
        Blackout.Instance.SetCallback(() => calls++);
        Blackout.Instance.Fade(1f);
        // No callback after the first line, exactly one after the second, and none more after the
        // third, so reaching the target alpha fires the callback once.
        Line("0.5");
        Assert.Equal(0, calls);
        Line("0.6");
        Assert.Equal(1, calls);
        Line("1");
        Assert.Equal(1, calls);
    }

    [Fact]
    public void HandleMotorDrivesTowardTheSignOfAccelAndNotAtZero()
    {
        Engine.Reset();
        var car = new GameObject("Car");
        car.AddComponent<Rigidbody>();
        JCar drive = car.AddComponent<JCar>();
        drive.maxSpeed = 10;
        drive.motorForce = 20;
        // Runs 50 frames, calling HandleMotor after each, and returns the forward velocity.
        // Successive calls continue from the car's current speed.
        float Drive(float accel)
        {
            for (int i = 0; i < 50; i++)
            {
                Engine.Frame(Scenes.FrameLength);
                drive.HandleMotor(0, accel);
            }
            return car.GetComponent<Rigidbody>().velocity.z;
        }
        // Velocity goes from 0 to maxSpeed 10, then braking to 0 for zero accel, then to -10, so
        // the sign of accel picks the direction.
        Assert.Equal(10f, Drive(1), 3);
        Assert.Equal(0f, Drive(0), 3);
        Assert.Equal(-10f, Drive(-1), 3);
    }

    [Fact]
    public void TheSkipTakesAKeyFromThreeSecondsOn()
    {
        Open("Intro");
        Line("3.5");
        // This key comes after the 3.5 line, past the three-second mark, so the intro must move on
        // to Game.
        Line("key 1.2");
        Assert.Equal("Game", Application.loadedLevelName);
    }

    [Fact]
    public void AnEmptyTankForcesTheCarBackEvenWhileItMorphs()
    {
        Board();
        Line("1");
        Line("Jump");
        Line("0.4");
        Assert.Equal(PlayerTransformer.Mode.Car, PlayerTransformer.Instance.mode);
        Assert.Equal(MeshTransformer.Mode.Revert, PlayerTransformer.Instance.meshTransform.GetMode());
    }

    [Fact]
    public void AJetCannotSwitchBackOrFireWhileItMorphs()
    {
        Board();
        Line("10");
        Line("Jump");
        Line("Jump");
        Line("Fire1");
        Assert.Equal(PlayerTransformer.Mode.Jet, PlayerTransformer.Instance.mode);
        Assert.Empty(Named("Laser"));
    }

    [Fact]
    public void HeightStaysAtMostFortyOne()
    {
        Board();
        Line("10");
        Line("Jump");
        // Puts the jet above the limit and still climbing, so one line must clamp y to 41 and zero
        // the upward velocity.
        Player.transform.position = new Vector3(0, 50, 0);
        Player.GetComponent<Rigidbody>().velocity = new Vector3(0, 5, 5);
        Line("");
        Assert.Equal(41f, Player.transform.position.y);
        Assert.Equal(0f, Player.GetComponent<Rigidbody>().velocity.y);
    }

    [Fact]
    public void TheGameOverTakesAKeyOnlyOnceTypedAndComesOnce()
    {
        Board();
        Player.SendMessage("Hit", 100f);
        // Two lethal hits must still leave a single Game Over object.
        Player.SendMessage("Hit", 100f);
        Line("0.5");
        Line("key 1.5");
        Assert.Single(Named("Game Over"));
        Assert.Empty(Named("Prisoner"));
    }

    [Fact]
    public void LaterWavesTakeTheLastCountsAndDelays()
    {
        Board();
        // Wave 5 must still spawn three Troopers by 3.1.
        LevelDirector.Instance.currentWave = 5;
        Player.transform.position = new Vector3(0, 1.5f, 20);
        Line("3.1");
        Assert.Equal(3, Named("Trooper").Length);
    }

    [Fact]
    public void MountainColumnsSitOneDivisionApart()
    {
        Open("Game");
        Mesh mesh = Named("Landscape")[0].transform.FindChild("Ground").GetComponent<MeshFilter>().mesh;
        Assert.Equal(980f, mesh.vertices.Last().z);
    }

    [Fact]
    public void EachHeightArrayIsLimitedByItsOwnLength()
    {
        Open("Game");
        // Moving the player past z 1000 adds a Landscape, whose Ground must take 5, the last entry
        // of maxDiffs.
        LevelDirector.Instance.maxDiffs = new[] { 0, 5 };
        Player.transform.position = new Vector3(0, 1.5f, 1001);
        Line("");
        Assert.Equal(5f, Named("Landscape").Last().transform.FindChild("Ground").GetComponent<BackgroundMountain>().maxDiff);
    }
}
