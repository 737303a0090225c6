// The start: does the editor's and the headset's part for the game's scripts on the engine stand-in.
// It builds the two scenes in code (blank art), then runs typed controller commands, one a line.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using TheMountain;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.XR;
using UnityEngine.XR.Interaction.Toolkit;
using static UnityEngine.XR.InputDeviceCharacteristics;

public class Game
{
    public const int GroundLayer = 8, PlayerLayer = 9, EnemyLayer = 10;
    const string UI = "Player/Camera Offset/Left Hand Controller/";
    public readonly InputDevice head, left, right;
    public bool quit;
    int shown;

    public static void Main()
    {
        var game = new Game();
        string line;
        while (!game.quit && (line = Console.ReadLine()) != null) Console.Write(game.Run(line));
    }

    // A new game: the stand-in reset, the headset and both controllers connected, TitleScreen loaded.
    public Game()
    {
        Engine.Reset();
        Engine.scenes.Clear();
        Engine.scenes.Add(("TitleScreen", BuildTitleScreen));
        Engine.scenes.Add(("Mountain", BuildMountain));
        InputDevices.connected.Clear();
        InputDevices.connected.Add(head = new InputDevice(XRNode.Head, HeadMounted | TrackedDevice));
        InputDevices.connected.Add(left = new InputDevice(XRNode.LeftHand, Left | Controller | HeldInHand | TrackedDevice));
        InputDevices.connected.Add(right = new InputDevice(XRNode.RightHand, Right | Controller | HeldInHand | TrackedDevice));
        Application.quitting += () => quit = true;
        SceneManager.LoadScene(0);
        Engine.Frame();
        Engine.Frame();
    }

    static GameObject Find(string name) =>
        Engine.Live(false).FirstOrDefault(o => o.name == name) ?? throw new ArgumentException("no object named " + name);

    static string Path(GameObject o) => o.transform.parent is null ? o.name : Path(o.transform.parent.gameObject) + "/" + o.name;

    static XRBaseInteractor Hand => GameObject.Find("Player/Camera Offset/Right Hand Controller").GetComponent<XRBaseInteractor>();

    // Runs one command line (then a frame, or the frames of a wait) and returns what it printed.
    public string Run(string line)
    {
        var a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (a.Length == 0) return "";
        float F(int i) => float.Parse(a[i], CultureInfo.InvariantCulture);
        var name = string.Join(" ", a.Skip(1));
        var output = new StringBuilder();
        try
        {
            var held = Hand.selectTarget;
            switch (a[0])
            {
                case "wait": Engine.Run(F(1)); break;
                case "stick": left.SetFeatureValue(CommonUsages.primary2DAxis, new Vector2(F(1), F(2))); break;
                case "press":
                    var button = a[1] == "primary" ? CommonUsages.primaryButton : CommonUsages.secondaryButton;
                    left.SetFeatureValue(button, true);
                    Engine.Frame();
                    left.SetFeatureValue(button, false);
                    break;
                case "trigger":
                case "grip":
                    (a[1] == "L" ? left : right).SetFeatureValue(a[0] == "trigger" ? CommonUsages.trigger : CommonUsages.grip, F(2));
                    break;
                case "head":
                    var camera = GameObject.Find("Player/Camera Offset/Main Camera").transform;
                    camera.localPosition = new Vector3(F(1), F(2), F(3));
                    camera.localRotation = Quaternion.Euler(0, F(4), 0);
                    break;
                case "hand": Hand.transform.localPosition = new Vector3(F(1), F(2), F(3)); break;
                case "aim": Hand.transform.LookAt(Find(name).transform.position); break;
                case "grab":
                    var item = Find(name);
                    Hand.Select(item.GetComponent<XRGrabInteractable>() ?? throw new ArgumentException(name + " can't be grabbed"));
                    item.GetComponent<Gun>()?.Pickup();
                    item.GetComponent<Mace>()?.Pickup();
                    item.GetComponent<LightScript>()?.PickedUp();
                    break;
                case "drop": Hand.Release(); break;
                case "use":
                    if (held == null) throw new ArgumentException("nothing held");
                    held.GetComponent<Gun>()?.Fire();
                    held.GetComponent<LightScript>()?.LightItUp();
                    held.GetComponent<HealthPickup>()?.RestoreHealth(25);
                    break;
                case "dash": GameObject.Find("Player").GetComponent<PlayerControl>().DashFunc(); break;
                case "click":
                    var menu = SceneHandler.instance;
                    Action click = a[1] switch
                    {
                        "Play" => menu.EnterGame, "Resume" => menu.ResumeGame, "Menu" => menu.BackToMenu, "Quit" => menu.QuitGame,
                        _ => throw new ArgumentException("no button " + a[1]),
                    };
                    click();
                    break;
                case "select":
                    Gizmos.matrix = Matrix4x4.identity;
                    Find(name).SendMessage("OnDrawGizmosSelected");
                    break;
                case "map":
                    foreach (var o in Engine.Live(false))
                        output.AppendLine($"  {Path(o)} {o.transform.position}{(o.activeInHierarchy ? "" : " (inactive)")}");
                    break;
                default: throw new ArgumentException("unknown command " + a[0]);
            }
            if (a[0] != "wait" && !quit) Engine.Frame();
            // A button may load a scene at the end of that frame: one more starts it.
            if (a[0] == "click" && !quit) Engine.Frame();
        }
        catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException)
        {
            output.AppendLine("? " + e.Message);
        }
        foreach (var l in Engine.log.Skip(shown)) output.AppendLine("  " + l);
        shown = Engine.log.Count;
        return output.AppendLine(Status()).ToString();
    }

    public static string Status()
    {
        var game = GameManager.instance;
        var health = GameObject.Find(UI + "Left UI/Health Bar/Health Text").GetComponent<Text>().text;
        return $"[{SceneManager.GetActiveScene().name}] state={game.currentState} {health} pos={GameObject.Find("Player").transform.position}" +
            $" area={game.currentArea} enemies={game.enemyAmount} paused={game.paused}";
    }

    static GameObject Make(string name, float x, float y, float z, GameObject parent = null)
    {
        var o = new GameObject(name);
        o.transform.SetParent(parent?.transform);
        o.transform.localPosition = new Vector3(x, y, z);
        return o;
    }

    static BoxCollider Box(GameObject o, float x, float y, float z, bool trigger)
    {
        var box = o.AddComponent<BoxCollider>();
        box.size = new Vector3(x, y, z);
        box.isTrigger = trigger;
        return box;
    }

    static AudioClip Clip(string name) => new AudioClip(name);

    static void BuildManagers()
    {
        Make("GameManager", 0, 0, 0).AddComponent<GameManager>();
        Make("SceneHandler", 0, 0, 0).AddComponent<SceneHandler>();
    }

    static void BuildTitleScreen()
    {
        BuildManagers();
        BuildPlayer();
        Box(Make("Floor", 0, -0.5f, 0), 10, 1, 10, false).gameObject.layer = GroundLayer;
        var menu = Make("Menu", 0, 1.5f, 2);
        Make("Play", -0.5f, 0, 0, menu);
        Make("Quit", 0.5f, 0, 0, menu);
    }

    static void BuildPlayer()
    {
        var player = Make("Player", 0, 0, 0);
        player.tag = "Player";
        player.layer = PlayerLayer;
        var offset = Make("Camera Offset", 0, 0, 0, player);
        var camera = Make("Main Camera", 0, 1.7f, 0, offset);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<EmptyPoseProvider>();
        player.AddComponent<XRRig>().cameraGameObject = camera;
        player.AddComponent<CharacterController>();
        player.AddComponent<PlayerControl>().Set("speed", 3).Set("health", 100).Set("inputSource", XRNode.LeftHand)
            .Set("groundLayer", (LayerMask)(1 << GroundLayer)).Set("painClip", Clip("pain")).Set("deathClip", Clip("death"))
            .Set("voice", player.AddComponent<AudioSource>()).Set("dashCooldown", 2).Set("dashSpeed", 10).Set("dashTime", 0.2f);
        player.AddComponent<DeviceBasedSnapTurnProvider>();

        var handModel = Engine.AsPrefab(new GameObject("Hand Model"));
        handModel.AddComponent<Animator>();
        var leftHand = Make("Left Hand Controller", -0.2f, 1.2f, 0.3f, offset);
        var pause = Make("Pause UI", 0, 0.1f, 0, leftHand);
        Make("Death Text", 0, 0, 0, pause).SetActive(false);
        pause.SetActive(false);
        var wrist = Make("Left UI", 0, 0.05f, 0, leftHand);
        var healthBar = Make("Health Bar", 0, 0, 0, wrist);
        Make("Health Text", 0, 0.02f, 0, healthBar).AddComponent<Text>();
        Make("Red", 0, 0, 0, healthBar);
        Make("Blue", 0, 0, 0, Make("Dash Bar", 0, -0.02f, 0, wrist));
        wrist.SetActive(false);
        var rightHand = Make("Right Hand Controller", 0.2f, 1.2f, 0.3f, offset);
        rightHand.AddComponent<XRBaseInteractor>();
        foreach (var (hand, side) in new[] { (leftHand, Left), (rightHand, Right) })
        {
            var presence = hand.AddComponent<HandPresence>();
            presence.controllerCharacteristics = side | Controller;
            presence.handModelPrefab = handModel;
        }
    }

    static void BuildMountain()
    {
        BuildManagers();
        Make("Audio Manager", 0, 0, 0).AddComponent<AdaptiveAudioManager>().snapshotLevels =
            Enumerable.Range(0, 7).Select(i => new AudioMixerSnapshot("Snapshot " + i)).ToArray();
        BuildPlayer();
        var music = Make("Music", 0, 0, 0);
        music.AddComponent<AudioSource>().Play();
        music.AddComponent<MusicLooper>().Set("loopStartTime", 2).Set("loopEndTime", 8);
        music.AddComponent<MusicManager>();
        Box(Make("Ground", 0, -0.5f, 20), 20, 1, 60, false).gameObject.layer = GroundLayer;

        float[][] areas = { new[] { 0f, 20 }, new[] { 17.5f, 15 }, new[] { 32.5f, 15 } };
        for (int level = 1; level <= 3; level++)
        {
            var area = Make("Area " + level, 0, 1, areas[level - 1][0]);
            Box(area, 20, 4, areas[level - 1][1], true);
            area.AddComponent<AdaptiveAudioTrigger>().triggerLevel = level;
        }

        var dog = BuildEnemy<Dog>("Dog", 3, 22).Set("sightRange", 12).Set("attackRange", 3).Set("timeBetweenAttacks", 1.5f);
        var blob = BuildEnemy<Blob>("Blob", -3, 24).Set("sightRange", 4).Set("attackRange", 10).Set("timeBetweenAttacks", 3);
        var projectile = Engine.AsPrefab(new GameObject("Projectile"));
        projectile.AddComponent<AudioSource>();
        projectile.AddComponent<Rigidbody>();
        Box(projectile, 0.2f, 0.2f, 0.2f, true);
        projectile.AddComponent<EnemyProjectile>().Set("damage", 5).Set("noise", Clip("splat"));
        blob.Set("projectile", projectile).Set("mouth", Make("Mouth", 0, 1, 1, blob.gameObject).transform);
        Make("Body", 0, 0.5f, 0, blob.gameObject).AddComponent<Animator>();
        var encounter = Make("Enemy Trigger", 0, 1, 14);
        Box(encounter, 20, 4, 1, true);
        encounter.AddComponent<AudioSource>();
        encounter.AddComponent<GenericEnemyTrigger>().Set("enemyList", new Enemy[] { dog, blob });

        var gun = BuildItem("Gun", 0.5f, 1.5f);
        gun.AddComponent<Animator>();
        gun.AddComponent<Gun>().Set("damage", 1).Set("timeBetweenShooting", 0.5f).Set("spread", 0.01f).Set("range", 50)
            .Set("bulletsPerTap", 2).Set("barrel", Make("Barrel", 0, 0.1f, 0.3f, gun).transform)
            .Set("whatIsEnemy", (LayerMask)(1 << EnemyLayer)).Set("pickup", Clip("gun pickup")).Set("shot", Clip("shot"))
            .muzzleFlash = Engine.AsPrefab(new GameObject("Muzzle Flash"));
        BuildItem("Mace", -0.5f, 1.5f).AddComponent<Mace>().Set("pickup", Clip("mace pickup")).Set("damage", Clip("thud"));
        BuildItem("Health Pickup", 1.5f, 1.5f).AddComponent<HealthPickup>().Set("healSound", Clip("heal"));
        foreach (var (colour, x, z) in new[] { ("Red", -3f, 3f), ("Blue", -1.5f, 1.5f), ("Yellow", 2.5f, 1.5f) })
        {
            var skull = BuildItem(colour + " Skull", x, z);
            skull.AddComponent<Light>();
            var model = Make("Skull", 0, 0, 0, skull);
            model.AddComponent<Renderer>();
            Box(model, 0.3f, 0.3f, 0.3f, false);
            skull.AddComponent<LightScript>().Set("lightType", colour).Set("skull", model);
        }

        var pillarDog = BuildEnemy<Dog>("Pillar Dog", -6, 14).Set("sightRange", 12).Set("attackRange", 3).Set("timeBetweenAttacks", 1.5f);
        BuildPillar<MovePillar>("Red Pillar", -3, 3, "Redlight", ("Gate", "x", 2.5f)).Set("enemyList", new Enemy[0]);
        BuildPillar<BluePillar>("Blue Pillar", -3, 6, "Bluelight", ("Blue Stone", "y", -2.5f)).Set("enemyList", new Enemy[] { pillarDog });
        BuildPillar<OtherPillars>("Other Pillars", 3, 6, "Yellowlight", ("Left Pillar", "y", -2.5f), ("Right Pillar", "z", 2.5f));
        BuildPillar<SecretPillar>("Secret Pillar", -6, -3, "Redlight", ("Secret Wall", "x", -2.5f));

        var water = Make("Water", 8, 0, 0);
        Box(water, 4, 2, 4, true);
        water.AddComponent<KillPlayer>();
        var exit = Make("Exit", 0, 1, -8);
        Box(exit, 4, 4, 1, true);
        exit.AddComponent<FinishGame>();
        var pocket = Make("Pocket", 0, 0, 0).AddComponent<Pocket>();
        pocket.target = GameObject.Find("Player");
        pocket.offset = new Vector3(0.3f, 0, 0.1f);
        pocket.VRCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
        Make("Sign", 0, 2, 9).AddComponent<LookAtPlayer>();
    }

    static T BuildEnemy<T>(string name, float x, float z) where T : Enemy, new()
    {
        var o = Make(name, x, 0, z);
        o.tag = "Enemy";
        o.layer = EnemyLayer;
        Box(o, 1, 1, 1, true).center = new Vector3(0, 0.5f, 0);
        o.AddComponent<AudioSource>();
        o.AddComponent<NavMeshAgent>();
        o.SetActive(false);
        return o.AddComponent<T>().Set("whatIsGround", (LayerMask)(1 << GroundLayer)).Set("whatIsPlayer", (LayerMask)(1 << PlayerLayer))
            .Set("health", 4).Set("damage", 10).Set("spawnNoise", Clip(name + " spawn")).Set("attackNoise", Clip(name + " attack"))
            .Set("painNoise", Clip(name + " pain")).Set("deathNoise", Clip(name + " death"));
    }

    static GameObject BuildItem(string name, float x, float z)
    {
        var o = Make(name, x, 1, z);
        o.AddComponent<AudioSource>();
        if (!name.EndsWith("Skull")) Box(o, 0.3f, 0.3f, name == "Mace" ? 1 : 0.3f, false);
        o.AddComponent<VelocityTrackFix>();
        return o;
    }

    // A pillar's trigger, keyed to a skull's tag, moving each object along its axis for a second.
    static T BuildPillar<T>(string name, float x, float z, string key, params (string name, string axis, float speed)[] moves) where T : MoveGeometry, new()
    {
        var o = Make(name, x, 1, z);
        Box(o, 1.5f, 2, 1.5f, true);
        o.AddComponent<AudioSource>();
        return o.AddComponent<T>().Set("nameTag", key).Set("clip", Clip(name + " rumble"))
            .Set("objects", moves.Select(m => Make(m.name, x, 2, z + 2).transform).ToArray())
            .Set("axis", moves.Select(m => m.axis).ToArray()).Set("speed", moves.Select(m => m.speed).ToArray())
            .Set("maxSeconds", moves.Select(m => 1f).ToArray());
    }
}
