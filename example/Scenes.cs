// The scenes that Unity would load, built in code from the game's own classes on the engine
// stand-in. Clips and textures are named blank placeholders; a screen is an object whose child
// text names it.
using System;
using Assets;
using UnityEngine;

/// <summary>
/// Builds each level's objects in code: level 0 is a title menu of three buttons, and any other
/// level is a race track laid out from that level's waypoints. Start registers Build as
/// Host.loadLevel, so a level the game asks for is built once Host has cleared the old scene. Track
/// places everything relative to the first waypoint and to the direction toward the fifth. Rivals
/// line up behind the start, and the stoplight, cameras and hazards go ahead and to the sides.
/// Small helpers make bodies, children, texts and screens. Clips and textures are only named
/// objects.
/// </summary>
public static class Scenes
{
    // Builds the first scene, and the scene that each Application.LoadLevel asks for.
    public static void Start(int level)
    {
        // Host calls this at the end of the frame in which the game called Application.LoadLevel,
        // after it has cleared the scene, so each level starts empty.
        Host.loadLevel = n =>
        {
            Console.WriteLine("LoadLevel " + n);
            Build(n);
        };
        // The first scene is built before any frame runs. Its scripts wait in Host's pending list
        // and get Awake and Start on the first Host.Frame.
        Build(level);
    }

    private static void Build(int level)
    {
        if (level == 0)
            Title();
        else
            Track(level);
    }

    private static void Title()
    {
        var menu = new GameObject("Menu");
        // A root text, shown from the start and moved to x -1, that both New Game and Continue
        // hold.
        var loading = Text("Loading", null, "Loading...", true).gameObject;
        loading.transform.localPosition = new Vector3(-1, 0, 0);
        var newGame = (splash_btn_NewGame)Button("NewGame", menu, typeof(splash_btn_NewGame));
        newGame.loadingTxt = loading;
        newGame.btnTexture = Tex("btn_NewGame");
        newGame.btnTextureOV = Tex("btn_NewGame_over");
        newGame.soundhover = Clip("hover");
        newGame.beep = Clip("beep");
        var resume = (splash_btn_Continue)Button("Continue", menu, typeof(splash_btn_Continue));
        resume.loadingTxt = loading;
        resume.btnTexture = Tex("btn_Continue");
        resume.btnTextureOV = Tex("btn_Continue_over");
        resume.snd_Hover = Clip("hover");
        resume.snd_MouseUp = Clip("beep");
        var full = (splash_btn_FullVersion)Button("FullVersion", menu, typeof(splash_btn_FullVersion));
        full.btnTexture = Tex("btn_FullVersion");
        full.btnTextureOV = Tex("btn_FullVersion_over");
        full.soundhover = Clip("hover");
        full.beep = Clip("beep");
    }

    private static Component Button(string name, GameObject menu, Type script)
    {
        // Each button is a child of Menu at its origin with a Renderer and an AudioSource. The
        // given script comes last, and the caller casts that component and fills it.
        var button = Child(name, menu, Vector3.zero, typeof(Renderer), typeof(AudioSource));
        return button.AddComponent(script);
    }

    private static void Track(int level)
    {
        // Needs at least five waypoints: waypoint 0 is the start, and waypoint 4 sets along, the
        // unit direction of the first straight.
        var paths = new Paths(level);
        var start = (Point)paths.points[0];
        var ahead = (Point)paths.points[4];
        var along = (ahead.position - start.position).normalized;
        // side is horizontal and at right angles to along. With along (0, 0, 1), Cross(up, along)
        // is (1, 0, 0), so plus side is to the right. If waypoint 4 equals the start, both are
        // zero and everything placed with them piles up on the start.
        var side = Vector3.Cross(Vector3.up, along).normalized;

        var gameObj = new GameObject("Game");
        var game = (Game)gameObj.AddComponent(typeof(Game));
        gameObj.AddComponent(typeof(SoundToggler));
        game.trackNum = level;
        game.snd_music = Clip("music");
        game.snd_ambient = Clip("ambient");
        // Title and Press Any Key start shown, while finish and instructions start hidden.
        game.screen_title = Screen("screen_title", true);
        game.screen_PressAnyKey = Screen("screen_PressAnyKey", true);
        game.screen_finish = Screen("screen_finish", false);
        game.screen_inst = Screen("screen_inst", false);
        // The HUD texts are root objects, and only txt_staticInfo starts shown.
        game.infoTxt = Text("infoTxt", null, "", false);
        game.clockTxt = Text("clockTxt", null, "", false);
        game.txt_staticInfo = Text("txt_staticInfo", null, "", true);
        game.txt_rank = Text("txt_rank", null, "", false);
        game.txt_finish_rank = Text("txt_finish_rank", null, "", false);
        game.txt_finish_time = Text("txt_finish_time", null, "", false);
        game.txt_finish_topSpeed = Text("txt_finish_topSpeed", null, "", false);

        var car = Racer("Car", start.position, start.rotation);
        game.car = car;
        var rocket = Body("Rocket", Vector3.zero, Quaternion.identity, 0.5f, typeof(Rocket));
        var rocketScript = (Rocket)rocket.GetComponent(typeof(Rocket));
        // Clone maps references to the rocket's own parts onto the copy's parts, so each fired
        // rocket's _rb is its own Rigidbody. The Detonator and SmokeTrail templates are not part
        // of the rocket, so every copy shares them.
        rocketScript._rb = rocket.rigidbody;
        rocketScript._detonatorObj = Prefab(new GameObject("Detonator"));
        rocketScript._smoketrailObj = Prefab(new GameObject("SmokeTrail"));
        rocketScript.snd_Launch = Clip("rocket_launch");
        // Prefab takes the rocket out of the scene before any frame, so this template never starts
        // or collides. Car clones it with Object.Instantiate.
        car.rocket = (Rocket)Prefab(rocket).GetComponent(typeof(Rocket));
        // As a child 1 unit above the car, the inside view follows it. CarCam gets this transform
        // below.
        var insideCam = Child("InsideCarCam", car.gameObject, new Vector3(0, 1, 0), typeof(MouseLook));

        game.speedometer = new GameObject("speedometer");
        var needle = (speedometer)Child("needle", game.speedometer, Vector3.zero, typeof(speedometer)).GetComponent(typeof(speedometer));
        needle.car = car;
        needle.speedTxt = Text("speedTxt", game.speedometer, "000", true);
        needle.topSpeedTxt = Text("topSpeedTxt", game.speedometer, "0", true);

        var finishObj = new GameObject("FinishBox");
        var finish = (FinishBox)finishObj.AddComponent(typeof(FinishBox));
        finishObj.AddComponent(typeof(AudioSource));
        finish.finishSnd = Clip("finish");
        finish.ps1 = Child("ps1", finishObj, Vector3.zero);
        finish.ps2 = Child("ps2", finishObj, Vector3.zero);
        finish.ps3 = Child("ps3", finishObj, Vector3.zero);
        finish.ps4 = Child("ps4", finishObj, Vector3.zero);
        game.finishBox = finish;

        game.enemies = new Car[3];
        var healthbars = new Healthbar[3];
        for (int i = 0; i < 3; i++)
        {
            // Rivals stand 5, 10 and 15 units behind the start, alternating sides: i = 0 gives -5
            // along and -2 side, i = 1 gives -10 and +2, and i = 2 gives -15 and -2.
            var place = start.position - along * (5 * (i + 1)) + side * (i % 2 == 0 ? -2 : 2);
            game.enemies[i] = Racer("Rival" + (i + 1), place, start.rotation);
            // Each healthbar floats 2 units above its rival. Its cam is filled in once the camera
            // exists.
            healthbars[i] = (Healthbar)Child("Healthbar", game.enemies[i].gameObject, new Vector3(0, 2, 0), typeof(Healthbar)).GetComponent(typeof(Healthbar));
        }

        var stoplightObj = new GameObject("Stoplight");
        stoplightObj.transform.position = start.position + along * 12 + Vector3.up * 4;
        var stoplight = (Stoplight)stoplightObj.AddComponent(typeof(Stoplight));
        // The Light helper makes each light start inactive.
        stoplight.redLight = Light("redLight", stoplightObj);
        stoplight.yellowLight = Light("yellowLight", stoplightObj);
        stoplight.greenLight = Light("greenLight", stoplightObj);
        // The local y of -4 undoes the stoplight's 4-unit lift. The stoplight has no rotation, so
        // local x 4 is world x, not side.
        stoplight.FlagGirl = Child("FlagGirl", stoplightObj, new Vector3(4, -4, 0), typeof(Animation));
        stoplight.FlagGirlBody = Child("FlagGirlBody", stoplight.FlagGirl, Vector3.zero);
        stoplight.FlagStick = Child("FlagStick", stoplight.FlagGirl, Vector3.zero);
        stoplight.snd_ignition = Clip("ignition");
        stoplight.snd_Count = Clip("count");
        stoplight.snd_Go = Clip("go");
        stoplight.snd_Gunshot = Clip("gunshot");

        var camObj = new GameObject("Camera");
        camObj.transform.position = start.position - along * 8 + Vector3.up * 3;
        // The Camera component is what FindObjectOfType(Camera) finds for the command loop's show.
        camObj.AddComponent(typeof(Camera));
        var carCam = (CarCam)camObj.AddComponent(typeof(CarCam));
        carCam.target = car.rigidbody;
        carCam.insideCarCamT = insideCam.transform;
        foreach (var healthbar in healthbars)
            healthbar.cam = camObj.transform;
        for (int i = 1; i <= 4; i++)
            new GameObject("CamPan" + i).transform.position = start.position + Vector3.up * 10 + Quaternion.AngleAxis(90 * i, Vector3.up) * along * 25;

        // Hazards along the first straight, beside the driving line.
        var grinder = new GameObject("Grinder");
        // The grinder's sphere has no rigidbody, and Physics skips pairs in which neither side has
        // one, so only bodies such as cars can touch it.
        grinder.transform.position = start.position + along * 20 + side * 4;
        grinder.AddComponent(typeof(Grinder));
        ((SphereCollider)grinder.AddComponent(typeof(SphereCollider))).radius = 1.5f;
        // The Car_Enemy vehicle stands 4 units beyond the grinder, 8 units from the driving line,
        // with a car's mass and drag.
        Heavy(Body("Vehicle", grinder.transform.position + side * 4, start.rotation, 1, typeof(Car_Enemy)));
        var mount = new GameObject("TurretMount");
        mount.transform.position = start.position + along * 30 - side * 6;
        Child("Turret", mount, new Vector3(0, 1, 0), typeof(GunEnemy));
        var tire = new GameObject("BlastTire");
        tire.transform.position = start.position + along * 35 + side * 3;
        tire.AddComponent(typeof(BlastTire));
        var water = new GameObject("Water");
        water.transform.position = start.position + along * 40;
        var waterZone = (SphereCollider)water.AddComponent(typeof(SphereCollider));
        waterZone.radius = 5;
        // A trigger without a rigidbody: a car of radius 1 gets OnTriggerEnter once its centre
        // comes within 5 + 1 = 6 units, and OnTriggerExit when it leaves.
        waterZone.isTrigger = true;
        var show = (ShowOnlyOneWaterObject)water.AddComponent(typeof(ShowOnlyOneWaterObject));
        show.nearWaterObject = Child("NearWater", water, Vector3.zero, typeof(Renderer));
        show.farWaterObject = Child("FarWater", water, Vector3.zero, typeof(Renderer));
    }

    private static Car Racer(string name, Vector3 position, Quaternion rotation) =>
        (Car)Heavy(Body(name, position, rotation, 1, typeof(Car))).GetComponent(typeof(Car));

    // A car's weight, and the drag that lets a rival turn toward each waypoint in time.
    private static GameObject Heavy(GameObject body)
    {
        body.rigidbody.mass = 100;
        // With Host's physics at 0.02 s, drag 1.5 scales velocity by 0.97 each step. The car's
        // 4500 engine force over mass 100 adds 0.9 each step, so speed levels off near 0.873 /
        // 0.03 ≈ 29 units per second.
        body.rigidbody.drag = 1.5f;
        return body;
    }

    private static GameObject Body(string name, Vector3 position, Quaternion rotation, float radius, Type script)
    {
        var body = new GameObject(name);
        body.transform.position = position;
        body.transform.rotation = rotation;
        // The script is added before its Rigidbody, but its Awake and Start wait for the next
        // Host.Frame, when the Rigidbody and collider are in place.
        body.AddComponent(script);
        body.AddComponent(typeof(Rigidbody));
        ((SphereCollider)body.AddComponent(typeof(SphereCollider))).radius = radius;
        return body;
    }

    private static GameObject Child(string name, GameObject parent, Vector3 local, params Type[] components)
    {
        var child = new GameObject(name);
        // The parent is set first, so the local position is taken relative to it.
        child.transform.parent = parent.transform;
        child.transform.localPosition = local;
        foreach (var type in components)
            child.AddComponent(type);
        return child;
    }

    private static TextMesh Text(string name, GameObject parent, string text, bool shown)
    {
        // TextMesh requires a Renderer, so AddComponent adds one first. With a null parent the
        // text stays a root object.
        var obj = new GameObject(name) { active = shown };
        if (parent)
            obj.transform.parent = parent.transform;
        var mesh = (TextMesh)obj.AddComponent(typeof(TextMesh));
        mesh.text = text;
        return mesh;
    }

    private static GameObject Screen(string name, bool shown)
    {
        // The screen and its "_text" child both take shown, because show and Find check each
        // object's own flag.
        var screen = new GameObject(name) { active = shown };
        Text(name + "_text", screen, "[" + name + "]", shown);
        return screen;
    }

    private static Light Light(string name, GameObject stoplight)
    {
        var light = Child(name, stoplight, Vector3.zero, typeof(Light));
        // The light's object starts inactive. The Light component is returned.
        light.active = false;
        return (Light)light.GetComponent(typeof(Light));
    }

    private static GameObject Prefab(GameObject obj)
    {
        // Takes the object and its children out of the scene, and returns it for chaining.
        Host.Prefab(obj);
        return obj;
    }

    /// <summary>
    /// Only the name matters: AudioSource prints it when played.
    /// </summary>
    private static AudioClip Clip(string name) => new AudioClip { name = name };

    private static Texture Tex(string name) => new Texture { name = name };
}
