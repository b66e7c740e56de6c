using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

// One test a job of ../shared/jobs.md, through the example's levels.
public class JobTests
{
    [Fact]
    public void MenuFadesInAndAnyKeyLoadsTheIntro()
    {
        Open("Menu");
        Line("1");
        Assert.True(Named("Title")[0].GetComponent<GUITexture>().color.a > 0);
        Assert.Contains("sound: menu music", Heard.ToString());
        Line("key 1.2");
        Assert.Equal("Intro", Application.loadedLevelName);
        // Both singletons must still exist in the intro level, which shows the fade overlay and
        // the music carry over from the menu instead of ending with it.
        Assert.True(Blackout.Instance && MusicManager.Instance);
    }

    [Fact]
    public void IntroTypesItsLinesAndEndsInTheGame()
    {
        Open("Intro");
        Line("1");
        TextMesh text = Named("Intro")[0].GetComponent<TextMesh>();
        Assert.Equal("LOCATION : UNKNOWN", text.text);
        Assert.Contains("sound: typing", Heard.ToString());
        Assert.True(text.transform.eulerAngles.y > 0);
        // A key pressed during the intro does not skip it; only the later, longer line reaches the
        // game level.
        Line("key 2");
        Assert.Equal("Intro", Application.loadedLevelName);
        Line("30");
        Assert.Equal("Game", Application.loadedLevelName);
        Assert.Contains("sound: game music", Heard.ToString());
    }

    [Fact]
    public void BoardingEndsTheWalkAndTheHelpScreenStartsTheCar()
    {
        Open("Game");
        Line("Vertical=1 2.5");
        Assert.Empty(Named("Prisoner"));
        Assert.Contains("sound: footstep", Heard.ToString());
        Assert.Contains("sound: enter vehicle", Heard.ToString());
        Assert.Equal(Player.transform, Camera.main.GetComponent<CamFollow>().target);
        Assert.Single(Named("Help Screen"));
        // The help screen pauses the game with a time scale of 0, so the car holds at its starting
        // z of -8. After the key dismisses the screen, a z past -7 shows the car has moved at
        // least one unit.
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(-8f, Player.transform.position.z);
        Line("key 1");
        Assert.Equal(1f, Time.timeScale);
        Assert.Empty(Named("Help Screen"));
        Assert.Contains("sound: engine", Heard.ToString());
        Assert.True(Player.transform.position.z > -7);
    }

    [Fact]
    public void InputDrivesTheCarAndTheHudShowsIt()
    {
        Board();
        Line("Vertical=1 3");
        float z = Player.transform.position.z;
        Assert.True(z > 10);
        Assert.Equal("HEALTH : 100", InGameGUI.Instance.health.text);
        // The HUD rounds the player's z to a whole number, so a z of 37.6 would read "DISTANCE :
        // 38 METERS".
        Assert.Equal($"DISTANCE : {z:0} METERS", InGameGUI.Instance.distance.text);
        Assert.Equal("FUEL : 6", InGameGUI.Instance.fuel.text);
    }

    [Fact]
    public void JumpTurnsTheCarIntoAJetThatFlies()
    {
        Board();
        Line("10");
        Line("Jump 1");
        PlayerTransformer player = PlayerTransformer.Instance;
        Assert.Equal(PlayerTransformer.Mode.Jet, player.mode);
        Assert.Contains("sound: transform to jet", Heard.ToString());
        Assert.True(player.planeScript.enabled && !player.carScript.enabled);
        // The three volumes are compared as one tuple: the jet engine at full and both car sounds
        // silenced.
        Assert.Equal((1f, 0f, 0f), (player.jetEngine.volume, player.carScript.engine.volume, player.carScript.tireScrunch.volume));
        Assert.True(player.jetFX.active);
        Assert.Equal(0.5f, player.meshTransform.GetComponent<MeshFilter>().mesh.vertices[1].y, 3);
        Assert.Equal(0.0656f, player.gunBase.transform.localPosition.y, 3);
        Assert.Equal(0f, player.gun.transform.localScale.z, 3);
        Assert.Equal(90f, player.wheels[0].transform.localEulerAngles.z, 1);
        Line("Vertical=1 1");
        Assert.True(Player.transform.position.z > -7);
        Assert.Equal("FUEL : 8", InGameGUI.Instance.fuel.text);
        // A second Jump switches back to the car, and the gun's z scale returns from 0 to 1.
        Line("Jump 1");
        Assert.Equal(PlayerTransformer.Mode.Car, player.mode);
        Assert.Equal(1f, player.gun.transform.localScale.z, 3);
    }

    [Fact]
    public void TheTurretFiresALaserThatHitsWhatItTouches()
    {
        Board();
        Line("mouse=600,250 Fire1");
        GameObject laser = Named("Laser").Single();
        Assert.Contains("sound: laser shot", Heard.ToString());
        // The trooper is placed 6 units along the laser's forward direction and 1 unit below that
        // point, so it lies in the laser's path.
        GameObject trooper = Place(EnemyDirector.Instance.trooper, laser.transform.position + laser.transform.forward * 6 - Vector3.up);
        Line("0.2");
        // The laser is gone after touching the trooper, and the trooper's health at 0 shows the
        // hit was dealt in full.
        Assert.False(laser);
        Assert.Equal(0f, trooper.GetComponent<Health>().health);
        Assert.Single(Named("Hit Effect"));
    }

    [Fact]
    public void EachWaveGetsALandscapeAndTheOldOneGoes()
    {
        Open("Game");
        GameObject first = Named("Landscape").Single();
        Transform ground = first.transform.FindChild("Ground");
        Assert.Equal(100, ground.GetComponent<MeshFilter>().mesh.vertexCount);
        Assert.Equal(49, ground.gameObject.GetComponentsInChildren<Collider>().Length);
        // Moving the player past z 1000 adds a second landscape. Moving it past z 2000 destroys
        // the first, and the one left sits at z 1500.
        Player.transform.position = new Vector3(0, 1.5f, 1001);
        Line("");
        Assert.Equal(2, Named("Landscape").Length);
        Player.transform.position = new Vector3(0, 1.5f, 2001);
        Line("");
        Assert.False(first);
        Assert.Equal(1500f, Named("Landscape").Single().transform.position.z);
    }

    [Fact]
    public void PastZTenEnemiesComeInWaves()
    {
        Board();
        // Placing the player past z 10 starts the waves. After 8.1 seconds four troopers stand at
        // ground height, along with one enemy jet and one enemy car.
        Player.transform.position = new Vector3(0, 1.5f, 20);
        Line("8.1");
        GameObject[] troopers = Named("Trooper");
        Assert.Equal(4, troopers.Length);
        Assert.All(troopers, t => Assert.Equal(0f, t.transform.position.y, 3));
        Assert.Single(Named("Enemy Jet"));
        Assert.Single(Named("Enemy Car"));
    }

    [Fact]
    public void TroopersRunShootStopAndCanBeRunOver()
    {
        Board();
        // The trooper starts at z 10 and runs toward the player, so after one second it is below z
        // 7 and already firing.
        GameObject trooper = Place(EnemyDirector.Instance.trooper, new Vector3(0, 0, 10));
        Line("1");
        Trooper script = trooper.GetComponent<Trooper>();
        Assert.True(trooper.transform.position.z < 7);
        Assert.True(script.shooting && script.gun.active);
        Assert.Contains("sound: trooper shot", Heard.ToString());
        Assert.True(Player.GetComponent<Health>().health < 100);
        Line("1");
        // Reading its z and then again half a second later shows that it has stopped running.
        float stop = trooper.transform.position.z;
        Line("0.5");
        Assert.Equal(stop, trooper.transform.position.z);
        // Driving forward for two seconds runs the trooper over: it is destroyed, and a ragdoll
        // and a death cry take its place.
        Line("Vertical=1 2");
        Assert.False(trooper);
        Assert.Single(Named("Ragdoll"));
        Assert.Contains("sound: death cry", Heard.ToString());
    }

    [Fact]
    public void EnemyJetsDropBombsThatBlowUpWhatTheyTouch()
    {
        Board();
        GameObject jet = Place(EnemyDirector.Instance.jet, new Vector3(0, 30, 40), 180);
        Line("1.6");
        Assert.True(jet.transform.position.z < 20);
        Assert.Contains("sound: bomb drop", Heard.ToString());
        Object bomb = jet.GetComponent<EnemyShip>().bomb;
        // The bomb is placed 3 units above the player. After a second the player's health has gone
        // from 100 to 80 and its body is pushed downward. Heard also holds the explosion's own
        // printed line.
        Place(bomb, Player.transform.position + new Vector3(0, 3, 0));
        Line("1");
        Assert.Equal(80f, Player.GetComponent<Health>().health);
        Assert.True(Player.GetComponent<Rigidbody>().velocity.y < 0);
        Assert.Contains("adding explosion force", Heard.ToString());
        Assert.NotEmpty(Named("Explosion"));
    }

    [Fact]
    public void EnemyCarsDriveAtThePlayerStopAndFire()
    {
        Board();
        GameObject car = Place(EnemyDirector.Instance.car, new Vector3(0, 1, 40), 180);
        Line("6");
        float gap = car.transform.position.z - Player.transform.position.z;
        // The enemy car is placed at z 40, facing the player. After 6 seconds it must be between
        // 15 and 21 units ahead and firing.
        Assert.InRange(gap, 15, 21);
        Assert.Contains("sound: enemy shot", Heard.ToString());
        Assert.NotEmpty(Named("Enemy Bullet"));
    }

    [Fact]
    public void DeathEndsTheRunAndAKeyTriesAgain()
    {
        Board();
        // A hit of 100 takes the player's full starting health, so the player dies on the next
        // frame.
        Player.SendMessage("Hit", 100f);
        Line("");
        Assert.Null(Camera.main.GetComponent<CamFollow>().target);
        Assert.Empty(Named("HUD"));
        Line("3");
        GUIText text = Named("Game Over").Single().GetComponent<GUIText>();
        // The player never left its boarding z of -8, so the final distance reads -8.
        Assert.Contains("YOUR FINAL DISTANCE : -8 METERS", text.text);
        // A key restarts the run: a new prisoner is placed and the player's health is back at 100.
        Line("key 1.5");
        Assert.Single(Named("Prisoner"));
        Assert.Equal(100f, Player.GetComponent<Health>().health);
    }

    [Fact]
    public void CrashesSoundByForceThenRestForImpactDelay()
    {
        Board();
        Crash(50);
        Assert.Contains("sound: high crash, volume 0.4", Heard.ToString());
        // A second crash at 35 straight after the first makes no sound, because the impact delay
        // has not yet passed. After half a second of rest, the same crash plays the low crash at
        // volume 1.
        Crash(35);
        Assert.DoesNotContain("low crash", Heard.ToString());
        Line("0.5");
        Crash(35);
        Assert.Contains("sound: low crash, volume 1", Heard.ToString());
    }

    // Sends the player at a wall just ahead at the given speed.
    static void Crash(float speed)
    {
        // The wall gets the default collider, a unit box 3 units ahead. The empty line lets
        // physics see the overlap and send OnCollisionEnter. The wall is then destroyed, so the
        // next crash meets only its own wall.
        var wall = new GameObject("Wall");
        wall.transform.position = Player.transform.position + new Vector3(0, 0, 3);
        wall.AddComponent<Collider>();
        Player.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, speed);
        Line("");
        Object.Destroy(wall);
    }

    [Fact]
    public void SceneryFlickersFlashesScrollsAndCleansUp()
    {
        Board();
        Light light = Named("Light")[0].GetComponent<Light>();
        Material sky = Camera.main.transform.FindChild("Background").renderer.sharedMaterial;
        float before = light.intensity, offset = sky.mainTextureOffset.x, z = Camera.main.transform.position.z;
        Line("Vertical=1 7");
        Assert.NotEqual(before, light.intensity);
        Assert.NotEqual(0f, Camera.main.GetComponent<SunShafts>().sunShaftIntensity);
        float moved = Camera.main.transform.position.z - z;
        // The sky scrolls 0.01 per second plus 0.001 per unit the camera moves. Seven seconds with
        // the camera moving 100 units gives 0.07 + 0.1 = 0.17 added to the offset.
        Assert.Equal(offset + 0.01f * 7 + 0.001f * moved, sky.mainTextureOffset.x, 3);
        Object effect = ((GameObject)Player.GetComponentsInChildren<PlayerTurret>()[0].bulletObject).GetComponent<Laser>().hitEffect;
        // A hit effect placed on its own removes itself within 0.4 seconds.
        GameObject placed = Place(effect, Vector3.zero);
        Line("0.4");
        Assert.False(placed);
    }
}
