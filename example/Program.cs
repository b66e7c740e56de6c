// The start: it does the engine's part. It builds the levels "Menu", "Intro" and "Game" from code,
// every script of src/ on the object where it acts, prefabs held out of the scene for what the
// scripts Instantiate and blank placeholders for the art; then it plays them on typed input.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// Register hands the three builders to Application.levels. Main then loads Menu and alternates
/// Play, which turns a typed line into input and frames, with Screen, which prints the state.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Each frame that Play runs advances game time by this much, so one second of play is 50
    /// frames. Main's first frame uses the same length.
    /// </summary>
    public const float FrameLength = 0.02f;
    /// <summary>
    /// Layer numbers become bit masks as 1 &lt;&lt; layer where a mask is wanted: 1 &lt;&lt; 8 is
    /// 256 for ground lookups, and 1 &lt;&lt; 9 is 512 for the turret's mouse ray.
    /// </summary>
    public const int GroundLayer = 8, MouseCatchLayer = 9;

    /// <summary>
    /// This must run before the first pending load: Engine.Frame looks the pending name up in
    /// Application.levels and calls that builder, so a name missing here throws there.
    /// </summary>
    public static void Register()
    {
        Application.levels["Menu"] = Menu;
        Application.levels["Intro"] = Intro;
        Application.levels["Game"] = Game;
    }

    // One typed line: the words are pressed in the next frame ("key", "Jump", "Fire1"), an axis is
    // held until set again ("Horizontal=1"), "mouse=X,Y" moves the mouse, and a number at the end
    // runs that many seconds (else one frame).
    public static void Play(string line)
    {
        // Stays 0 unless a word parses as a number. With several numbers, the last one wins.
        float seconds = 0;
        // Empty entries are dropped, so extra spaces are harmless, and an empty line still runs
        // one frame with no input. Button words go into Input.down, a set, so a repeated word
        // counts once. Engine.Frame clears that set after the first frame, so a press lasts one
        // frame however many seconds follow.
        foreach (string word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
        {
            // For "mouse=X,Y", the part after '=' is split at the comma, and a missing comma or a
            // non-number throws. Other "name=value" words go into Input.axes, which Engine.Frame
            // never clears, so "Horizontal=1" keeps steering until a later "Horizontal=0".
            string[] pair = word.Split('=');
            // The number test comes first, so a bare value sets the duration instead of being
            // pressed as a button. Words containing '=' never parse as numbers, so they fall
            // through to the branches below.
            if (float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out float s)) seconds = s;
            else if (pair[0] == "mouse") Input.mousePosition = new Vector3(Number(pair[1].Split(',')[0]), Number(pair[1].Split(',')[1]), 0);
            else if (pair.Length == 2) Input.axes[pair[0]] = Number(pair[1]);
            else Input.down.Add(word);
        }
        // The frame count is seconds / 0.02, rounded, and at least 1. "2" gives 100 frames, while
        // "0.01" gives 0.5, which Math.Round takes to 0 (half to even), so 1 frame runs.
        for (int frame = Math.Max(1, (int)Math.Round(seconds / FrameLength)); frame > 0; frame--) Engine.Frame(FrameLength);
    }

    /// <summary>
    /// Invariant culture makes '.' the decimal point whatever the machine's locale. Text that is
    /// not a number throws FormatException.
    /// </summary>
    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    // What the screen shows: the level, the texts shown, the player's position and the objects.
    public static string Screen()
    {
        // Live leaves out prefab hierarchies, and activeInHierarchy leaves out objects switched
        // off directly or through a parent, such as the player's Jet Exhaust, which is built
        // inactive.
        GameObject[] shown = Engine.Live.Where(o => o.activeInHierarchy).ToArray();
        var screen = new StringBuilder($"[{Application.loadedLevelName}]\n");
        foreach (GameObject o in shown)
        {
            GUIText gui = o.GetComponent<GUIText>();
            TextMesh mesh = o.GetComponent<TextMesh>();
            // A GUIText counts only while enabled. Otherwise the object's TextMesh, if any, gives
            // the text, and an object with neither adds nothing.
            string text = gui && gui.enabled ? gui.text : mesh ? mesh.text : "";
            // Every line of a multi-line text gets the same two-space indent as the first.
            if (text != "") screen.AppendLine("  " + text.Replace("\n", "\n  "));
        }
        // Only the first live, active object tagged Player is reported. The Prisoner is untagged,
        // so this line is left out whenever no tagged object is found.
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        if (player) screen.AppendLine($"  player at {player.transform.position}");
        // Only root objects are listed, so wheels or HUD texts don't appear. Engine.Clone gives
        // each copy the original's name, so three spawned troopers show as "Trooper x3".
        var roots = shown.Where(o => o.transform.parent == null).GroupBy(o => o.name)
            .Select(g => g.Count() == 1 ? g.Key : $"{g.Key} x{g.Count()}");
        return screen.Append("  objects: " + string.Join(", ", roots)).ToString();
    }

    /// <summary>
    /// LoadLevel only records the name, and the frame below builds Menu at its end. The first
    /// screen therefore shows Menu's objects before their Awake and Start, which run in the frame
    /// of the first typed line.
    /// </summary>
    public static void Main()
    {
        Register();
        Application.LoadLevel("Menu");
        Engine.Frame(FrameLength);
        Console.WriteLine(Screen());
        // The loop ends when ReadLine returns null at the end of input.
        for (string line; (line = Console.ReadLine()) != null;)
        {
            Play(line);
            Console.WriteLine(Screen());
        }
    }

    /// <summary>
    /// The parent is set before the local position, so the position is an offset in the parent's
    /// space. The parent setter keeps the world position, so the reverse order would turn the
    /// offset into a world position.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, Vector3 position = default)
    {
        var go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.localPosition = position;
        return go;
    }

    /// <summary>
    /// The GameObject constructor already registers the object. Engine.Prefab only flags it, and
    /// Live checks the root, so the object and any children built under it stay out of the scene.
    /// </summary>
    static GameObject Prefab(string name) => Engine.Prefab(new GameObject(name));

    /// <summary>
    /// The clip carries only its name and no sound data.
    /// </summary>
    static AudioClip Clip(string name) => new AudioClip { name = name };

    /// <summary>
    /// A null clip name leaves the source without a clip.
    /// </summary>
    static AudioSource Sound(GameObject go, string clip = null)
    {
        AudioSource source = go.AddComponent<AudioSource>();
        source.clip = clip == null ? null : Clip(clip);
        return source;
    }

    static Collider Box(GameObject go, Vector3 size, bool trigger = false)
    {
        Collider box = go.AddComponent<Collider>();
        box.size = size;
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>
    /// The numbers are read as (y, z) pairs with x fixed at 0. Shape(0, -2, 1, -2, 1, 2, 0, 2)
    /// gives (0,0,-2), (0,1,-2), (0,1,2) and (0,0,2). An odd last number is ignored.
    /// </summary>
    static Mesh Shape(params float[] yz) =>
        new Mesh { vertices = Enumerable.Range(0, yz.Length / 2).Select(i => new Vector3(0, yz[2 * i], yz[2 * i + 1])).ToArray() };

    static void Menu()
    {
        GameObject fade = Make("Blackout");
        fade.AddComponent<Camera>().depth = 99;
        fade.AddComponent<GUITexture>();
        // Blackout.Update moves alpha by fadeSpeed × deltaTime per frame, so at 1 a full fade from
        // 0 to 1 takes 0.02 per frame, 50 frames, one second.
        fade.AddComponent<Blackout>().fadeSpeed = 1;
        fade.AddComponent<DontDestroyOnLoad>();

        GameObject music = Make("Music");
        Sound(music);
        MusicManager manager = music.AddComponent<MusicManager>();
        manager.menuMusic = Clip("menu music");
        manager.gameMusic = Clip("game music");
        music.AddComponent<DontDestroyOnLoad>();

        GameObject title = Make("Title");
        title.AddComponent<GUITexture>();
        title.AddComponent<FadeInGUITexture>().preDelay = 0.5f;
        Make("Menu").AddComponent<MenuGUI>();
    }

    static void Intro()
    {
        GameObject intro = Make("Intro");
        Sound(intro, "typing");
        // The TextMesh is added to the same object and handed straight to IntroSequence. It is the
        // text Screen prints for this level.
        intro.AddComponent<IntroSequence>().textMesh = intro.AddComponent<TextMesh>();
    }

    static void Game()
    {
        // IgnoreLayerCollision is called for every layer 0 to 31, layer 9 itself included, so the
        // Mouse Catch box collides with nothing and only answers rays masked to its layer.
        for (int layer = 0; layer < 32; layer++) Physics.IgnoreLayerCollision(MouseCatchLayer, layer);
        GameObject hitEffect = Prefab("Hit Effect");
        hitEffect.AddComponent<DestroyAfter>().time = 0.3f;
        GameObject explosion = Prefab("Explosion");
        explosion.AddComponent<DestroyAfter>().time = 1;

        // Euler(0, -90, 0) turns forward (0,0,1) into (-1,0,0). From x = 30 the camera looks back
        // across the x = 0 plane, where Shape's meshes lie.
        GameObject camera = Make("Main Camera", null, new Vector3(30, 6, -20));
        camera.tag = "MainCamera";
        camera.transform.rotation = Quaternion.Euler(0, -90, 0);
        camera.AddComponent<Camera>();
        CamFollow follow = camera.AddComponent<CamFollow>();
        follow.offset = new Vector3(30, 5, 0);
        follow.followY = follow.followZ = true;
        camera.AddComponent<SunShafts>();
        Lightning lightning = camera.AddComponent<Lightning>();
        lightning.minDelay = 2; lightning.maxDelay = 6;
        lightning.minIntensity = 0.5f; lightning.maxIntensity = 1.5f;
        lightning.minFlashes = 2; lightning.maxFlashes = 5;

        GameObject light = Make("Light", null, new Vector3(10, 40, 0));
        light.AddComponent<Light>();
        LightFlicker flicker = light.AddComponent<LightFlicker>();
        flicker.minRestIntensity = 0.8f; flicker.maxRestIntensity = 1;
        flicker.minFlickerIntensity = 0.2f; flicker.maxFlickerIntensity = 0.5f;
        flicker.minFlickerRate = 0.05f; flicker.maxFlickerRate = 0.5f;

        // The offset is measured along the camera's turned axes: (30,6,-20) + (-80,0,0) puts the
        // background at world (-50,6,-20), on the far side of the play plane.
        GameObject background = Make("Background", camera.transform, new Vector3(0, 0, 80));
        background.AddComponent<MeshRenderer>().sharedMaterial = new Material { name = "sky" };
        background.AddComponent<UVScoll>().speed = new Vector2(0.01f, 0);
        UVBasedOnTransform parallax = background.AddComponent<UVBasedOnTransform>();
        parallax.target = camera.transform;
        parallax.multiple = new Vector2(0.001f, 0.001f);

        GameObject help = Prefab("Help Screen");
        help.AddComponent<GUITexture>();
        help.AddComponent<HelpScreen>();
        // The prisoner starts 12 units behind the player in z (-20 against -8) and is the camera's
        // first target.
        GameObject prisoner = Make("Prisoner", null, new Vector3(0, 1, -20));
        prisoner.AddComponent<Animation>()["run"].weight = 1;
        Sound(prisoner);
        IntroPlayer walk = prisoner.AddComponent<IntroPlayer>();
        walk.helpScreen = help;
        walk.footStepSounds = new[] { Clip("footstep 1"), Clip("footstep 2") };
        follow.target = prisoner.transform;

        GameObject player = Player(Shot("Laser", 80, 10, hitEffect));
        // A thin trigger wall, 0.1 in x and 2000 by 12000 in y and z, is set far out at z 5000 for
        // the turret's mouse ray. Its layer is the one made to collide with nothing above.
        GameObject mouseCatch = Make("Mouse Catch", null, new Vector3(0, 0, 5000));
        mouseCatch.layer = MouseCatchLayer;
        Box(mouseCatch, new Vector3(0.1f, 2000, 12000), true);

        GameObject hud = Make("HUD");
        InGameGUI gui = hud.AddComponent<InGameGUI>();
        // The three texts are children of HUD, so Screen prints their text but lists only HUD
        // among the objects.
        gui.health = Make("Health", hud.transform).AddComponent<GUIText>();
        gui.distance = Make("Distance", hud.transform).AddComponent<GUIText>();
        gui.fuel = Make("Fuel", hud.transform).AddComponent<GUIText>();

        GameObject directors = Make("Directors");
        LevelDirector level = directors.AddComponent<LevelDirector>();
        level.landscape = Landscape();
        level.maxHeights = new[] { 0, 0, 12, 20 };
        level.maxDiffs = new[] { 0, 0, 4, 6 };
        EnemyDirector enemies = directors.AddComponent<EnemyDirector>();
        GameObject bullet = Shot("Enemy Bullet", 30, 5, hitEffect);
        enemies.trooper = Trooper(bullet);
        enemies.jet = EnemyJet(explosion);
        enemies.car = EnemyCar(bullet, explosion);
        enemies.troopDelays = new[] { 4f, 4, 3 };
        enemies.jetDelays = new[] { 6f, 6, 5 };
        enemies.carDelays = new[] { 8f, 8, 6 };
        enemies.troopCounts = new[] { 2, 2, 3 };
        enemies.jetCounts = new[] { 1, 1, 2 };
        enemies.carCounts = new[] { 1, 1, 2 };
        // 256 is the Ground Box layer that Landscape sets.
        enemies.layerMaskForPlacement = 1 << GroundLayer;
        SoundManager sounds = directors.AddComponent<SoundManager>();
        sounds.hiCrashes = new[] { Clip("high crash") };
        sounds.loCrashes = new[] { Clip("low crash") };
        sounds.impacts = new[] { Clip("impact") };
        sounds.humanDeaths = new[] { Clip("death cry 1"), Clip("death cry 2") };

        GameObject gameOver = Prefab("Game Over");
        gameOver.AddComponent<GameOverGUI>().gameOver = gameOver.AddComponent<GUIText>();
        // This is wired here because Game Over is made after Player. GetComponent returns the
        // PlayerTransformer added in Player.
        player.GetComponent<PlayerTransformer>().gameOverGUI = gameOver;
    }

    static GameObject Player(GameObject laser)
    {
        GameObject player = Make("Player", null, new Vector3(0, 1.5f, -8));
        player.tag = "Player";
        player.AddComponent<Rigidbody>();
        Box(player, new Vector3(2, 1, 4));
        Sound(player);
        Health health = player.AddComponent<Health>();
        health.health = health.maxHealth = 100;
        PlayerTransformer transformer = player.AddComponent<PlayerTransformer>();
        // JControlledCar ignores input until StartCar is called, so the car stays still at first.
        JControlledCar car = player.AddComponent<JControlledCar>();
        // HandleMotor caps the velocity change at motorForce × deltaTime, 10 × 0.02 = 0.2 per
        // frame. Full throttle therefore takes 100 frames (2 s) to reach 20. Steering at 30
        // degrees a second turns the car 0.6 degrees per frame.
        car.maxSpeed = 20; car.motorForce = 10; car.steerSpeed = 30;
        car.engine = Sound(Make("Engine", player.transform), "engine");
        car.tireScrunch = Sound(Make("Tires", player.transform), "tire scrunch");
        JetDrive jet = player.AddComponent<JetDrive>();
        jet.speed = 30; jet.rotationSpeed = 20; jet.maxSpeed = 40;
        // Only the car drive is enabled at the start.
        jet.enabled = false;

        GameObject body = Make("Body", player.transform);
        body.AddComponent<MeshFilter>().mesh = Shape(0, -2, 1, -2, 1, 2, 0, 2);
        transformer.meshTransform = body.AddComponent<MeshTransformer>();
        transformer.meshTransform.transformMesh = Shape(0, -2.5f, 0.5f, -1, 0.3f, 2.5f, -0.2f, 0);
        transformer.gunBase = Make("Gun Base", player.transform, new Vector3(0, .648f, 0));
        transformer.gun = Make("Gun", transformer.gunBase.transform);
        Sound(transformer.gun, "laser shot");
        PlayerTurret turret = transformer.gun.AddComponent<PlayerTurret>();
        // 512 masks the mouse ray to the Mouse Catch layer alone.
        turret.mouseCatchLayer = 1 << MouseCatchLayer;
        turret.bulletSource = Make("Bullet Source", transformer.gun.transform, new Vector3(0, 0, 1.5f)).transform;
        turret.bulletObject = laser;
        // player.collider is the box added above, so Box must run before this line.
        turret.ignore = player.collider;
        transformer.wheels = new[] { Make("Wheel", player.transform, new Vector3(0, -0.5f, 1.2f)), Make("Wheel", player.transform, new Vector3(0, -0.5f, -1.2f)) };
        transformer.jetFX = Make("Jet Exhaust", player.transform, new Vector3(0, 0, -2));
        transformer.jetFX.active = false;
        transformer.jetEngine = Sound(Make("Jet Engine", player.transform), "jet engine");
        transformer.jetEngine.volume = 0;
        transformer.carScript = car;
        transformer.planeScript = jet;
        transformer.transformToCar = Clip("transform to car");
        transformer.transformToJet = Clip("transform to jet");
        transformer.enterVehicle = Clip("enter vehicle");
        transformer.impactDelay = 0.5f;
        return player;
    }

    /// <summary>
    /// Builds a bullet prefab. Game calls it twice: once for the player's laser (speed 80, damage
    /// 10) and once for the enemy bullet shared by troopers and cars (speed 30, damage 5). Both get
    /// the same hit effect and a 2 s lifeTime.
    /// </summary>
    static GameObject Shot(string name, float speed, float damage, GameObject hitEffect)
    {
        GameObject shot = Prefab(name);
        shot.tag = "Bullet";
        shot.AddComponent<Rigidbody>();
        Box(shot, new Vector3(0.2f, 0.2f, 0.5f), true);
        Laser laser = shot.AddComponent<Laser>();
        laser.speed = speed;
        laser.lifeTime = 2;
        laser.damage = damage;
        laser.hitEffect = hitEffect;
        return shot;
    }

    static GameObject Landscape()
    {
        GameObject box = Prefab("Ground Box");
        box.layer = GroundLayer;
        // Box returns the collider so its center can be set. A height of 1 with center y -0.5 puts
        // the box's top at the object's origin.
        Box(box, new Vector3(10, 1, 1)).center = new Vector3(0, -0.5f, 0.5f);
        GameObject grass = Prefab("Grass");
        grass.AddComponent<MeshRenderer>();

        GameObject landscape = Prefab("Landscape");
        GameObject ground = Make("Ground", landscape.transform);
        ground.AddComponent<MeshFilter>();
        ground.AddComponent<MeshRenderer>().sharedMaterial = new Material { name = "ground" };
        BackgroundMountain mountain = ground.AddComponent<BackgroundMountain>();
        mountain.width = 1000;
        mountain.divisions = 50;
        mountain.color = new Color(0.2f, 0.2f, 0.3f, 1);
        PhysicsBlock block = ground.AddComponent<PhysicsBlock>();
        block.flatBoxCollider = box;
        block.defaultPhysicsMaterial = new PhysicMaterial();
        block.grassTopObject = grass;
        block.addGrass = true;
        // Returned flagged as a prefab, so its hierarchy stays out of the scene until
        // LevelDirector's copies.
        return landscape;
    }

    static GameObject Trooper(GameObject bullet)
    {
        GameObject ragdoll = Prefab("Ragdoll");
        ragdoll.AddComponent<Rigidbody>();
        Sound(ragdoll);
        ragdoll.AddComponent<Ragdoll>();
        ragdoll.AddComponent<DestroyAfter>().time = 3;

        GameObject trooper = Prefab("Trooper");
        // A center at y 1 with height 2 runs the box from the trooper's feet at y 0 up to 2.
        Box(trooper, new Vector3(1, 2, 1)).center = new Vector3(0, 1, 0);
        Sound(trooper, "trooper shot");
        Animation animation = trooper.AddComponent<Animation>();
        animation["run"].weight = 1;
        animation["shoot"].eventFunction = "Shoot";
        animation["shoot"].eventTime = 0.5f;
        Health health = trooper.AddComponent<Health>();
        health.health = health.maxHealth = 10;
        health.spawnOnDie = ragdoll;
        health.autoDestroy = health.canBeRunOver = true;
        Trooper script = trooper.AddComponent<Trooper>();
        script.gun = Make("Gun", trooper.transform, new Vector3(0.3f, 1.2f, 0.3f));
        script.hipTransform = Make("Hip", trooper.transform, new Vector3(0, 1, 0)).transform;
        script.bulletSource = Make("Bullet Source", trooper.transform, new Vector3(0, 1.5f, 1.2f)).transform;
        script.bullet = bullet;
        script.shootDistance = 30;
        script.shootStopDistance = 35;
        script.closestDistance = 12;
        script.layerMask = 1 << GroundLayer;
        return trooper;
    }

    static GameObject EnemyJet(GameObject explosion)
    {
        GameObject bomb = Prefab("Bomb");
        bomb.tag = "Weapon";
        bomb.AddComponent<Rigidbody>();
        Box(bomb, Vector3.one, true);
        Bomb script = bomb.AddComponent<Bomb>();
        script.bombExplosion = explosion;
        script.explosionRadius = 8;
        script.explosionForce = 500;
        script.explosionDamage = 20;
        // -1 has every bit set, so the mask takes every layer.
        script.layerMask = -1;

        GameObject jet = Prefab("Enemy Jet");
        Box(jet, new Vector3(2, 1, 4));
        Sound(jet);
        EnemyShip ship = jet.AddComponent<EnemyShip>();
        ship.speed = 15;
        ship.bombDropEvery = 1.5f;
        ship.bomb = bomb;
        ship.bombDropSource = Make("Bomb Drop", jet.transform, new Vector3(0, -1.5f, 0)).transform;
        ship.dropBomb = Clip("bomb drop");
        Health health = jet.AddComponent<Health>();
        health.health = health.maxHealth = 20;
        health.spawnOnDie = explosion;
        health.autoDestroy = true;
        return jet;
    }

    static GameObject EnemyCar(GameObject bullet, GameObject explosion)
    {
        GameObject car = Prefab("Enemy Car");
        car.AddComponent<Rigidbody>();
        Box(car, new Vector3(2, 1, 4));
        // steerSpeed stays 0, so HandleMotor never turns this car. With motorForce 30, it reaches
        // maxSpeed 12 from rest in 12 / (30 × 0.02) = 20 frames.
        JCar drive = car.AddComponent<JCar>();
        drive.maxSpeed = 12;
        drive.motorForce = 30;
        car.AddComponent<EnemyCar>().driveFromDistance = 20;
        Health health = car.AddComponent<Health>();
        health.health = health.maxHealth = 30;
        health.spawnOnDie = explosion;
        health.autoDestroy = true;
        GameObject turret = Make("Turret", car.transform, new Vector3(0, 0.5f, 0));
        Sound(turret, "enemy shot");
        EnemyTurret aim = turret.AddComponent<EnemyTurret>();
        aim.bulletSource = Make("Bullet Source", turret.transform, new Vector3(0, 0, 3)).transform;
        aim.bulletObject = bullet;
        aim.shootDistance = 40;
        aim.shootDelay = 1;
        return car;
    }
}
