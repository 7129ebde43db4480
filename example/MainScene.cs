/*
 * Builds the game's objects in code on the stub engine: Build creates a MainScene, stores it in
 * Current and fills it with the player and its PlayerController, the three zone managers, the menu
 * canvas with ActivateDe, and the props: ring, wave, detector and video player. Every GameObject
 * made here joins the engine's object list as it is created, so it is in the scene at once, except
 * the zone tiles, which come from Engine.Asset. Indexed names such as "nScore[1]" give each object
 * a name that Program's "@Name" contacts can pick. Private inspector fields are written through
 * reflection. Fill must make the player before any camera that looks at it.
 */
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Video;

/// <summary>
/// The game's scene, built in code as the scene file would build it: every object the scripts
/// read, named after its field, with the inspector values they need and what starts hidden hidden.
/// </summary>
public class MainScene
{
    /// <summary>
    /// Replaced on every Build and null before the first one; Program reaches the player and its
    /// controller only through it.
    /// </summary>
    public static MainScene Current;

    public GameObject Player, Canvas, Zone1, Zone2, Zone3, MenuCam, RingObject, Detect, Tails, Wave, Video;
    public PlayerController PC;
    public ActivateDe AD;

    /// <summary>Builds the scene; its player answers to Player1 to Player4 as player says.</summary>
    public static void Build(int player)
    {
        Current = new MainScene();
        Current.Fill(player);
    }

    static GameObject Make(string name, bool shown = true)
    {
        GameObject go = new GameObject(name);
        // Objects start active and SetActive prints only on a change, but the engine prints
        // nothing while a scene is being built, so hiding here leaves no line in the output.
        go.SetActive(shown);
        return go;
    }

    static T Add<T>(string name) where T : Component, new()
    {
        return Make(name).AddComponent<T>();
    }

    /// <summary>n objects named name[i], the first shownCount of them shown.</summary>
    static GameObject[] Many(string name, int n, int shownCount)
    {
        // For example, Many("Chaoses", 7, 1) gives Chaoses[0] shown and Chaoses[1] to Chaoses[6]
        // hidden; a shownCount of 0 hides them all.
        return Enumerable.Range(0, n).Select(i => Make(name + "[" + i + "]", i < shownCount)).ToArray();
    }

    static T[] Many<T>(string name, int n) where T : Component, new()
    {
        // Every object is shown, and the components are returned rather than their objects.
        return Many(name, n, n).Select(go => go.AddComponent<T>()).ToArray();
    }

    /// <summary>A private [SerializeField], filled as the inspector fills it.</summary>
    static void Set(object script, string field, object value)
    {
        // Only non-public instance fields are searched, so a public or misspelt name makes
        // GetField give null and the call throw.
        script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, value);
    }

    /// <summary>A camera; one that Camlook turns to face the player, where PlayerController does not turn it.</summary>
    GameObject Camera(string name, bool shown, Vector3 position, bool looks = false)
    {
        GameObject cam = Make(name, shown);
        cam.transform.position = position;
        if (looks)
        {
            // Camlook gets both transforms here, which is why the Player field must already be set
            // when a looking camera is made.
            Camlook look = cam.AddComponent<Camlook>();
            look.Cam = cam.transform;
            look.Player = Player.transform;
        }
        return cam;
    }

    /// <summary>A zone manager's object, turned to run along its forward, with six blank tile prefabs
    /// (0 the end tile, 1 the first, 5 the clear-out). The three managers are separate classes with
    /// the same inspector fields; zone 1's has no startTile or firstTile.</summary>
    GameObject Zone<T>(string name, bool shown, float turn) where T : MonoBehaviour, new()
    {
        GameObject zone = Make(name, shown);
        // turn is a yaw in degrees; zone 2 gets 90, so its forward becomes +x instead of +z.
        zone.transform.rotation = Quaternion.Euler(0, turn, 0);
        T manager = zone.AddComponent<T>();
        // Asset keeps the tiles out of the engine's object list, so they get no frame messages and
        // no tag lookup finds them until Instantiate clones them into the scene.
        GameObject[] tiles = Enumerable.Range(0, 6).Select(i => Engine.Asset(name + " tile" + i)).ToArray();
        foreach (GameObject tile in tiles)
        {
            // Instantiate copies the tag and the components, so every clone is Ground-tagged
            // ground with its own collider.
            tile.tag = "Ground";
            tile.AddComponent<BoxCollider>();
        }
        foreach (var (field, value) in new (string, object)[] { ("tilePrefabs", tiles), ("tileLength", 30f), ("tiempo", 0.5f),
            ("LimitMAX", 5), ("Me", zone), ("startTile", 2), ("firstTile", 1) })
        {
            // Public fields are looked up by name and the ?. skips any that the manager type
            // lacks, which is how zone 1's manager goes without startTile and firstTile; a field
            // that exists with another type makes SetValue throw.
            typeof(T).GetField(field)?.SetValue(manager, value);
        }
        return zone;
    }

    void Fill(int player)
    {
        Player = Make("Player");
        Player.tag = "Player";
        PC = Player.AddComponent<PlayerController>();
        Player.AddComponent<Rigidbody>();
        Player.AddComponent<BoxCollider>();
        Player.AddComponent<SphereCollider>();
        Player.AddComponent<AudioSource>();
        // TR is private, so it is set through reflection; the trail renderer sits on the player
        // itself.
        Set(PC, "TR", Player.AddComponent<TrailRenderer>());
        // Exactly one flag is true for a player number from 1 to 4; any other number leaves all
        // four false.
        PC.Player1 = player == 1;
        PC.Player2 = player == 2;
        PC.Player3 = player == 3;
        PC.Player4 = player == 4;
        PC.vel = 20;
        PC.velgir = 90;
        PC.forcefall = 5;
        PC.separa = new Vector3(0, 0, -5);
        PC.separa2 = new Vector3(-5, 0, 0);
        PC.separa3 = new Vector3(0, 0, -5);
        // Every public AudioClip field gets its own clip named after the field, so each one-shot
        // line in the output says which sound played.
        foreach (FieldInfo clip in typeof(PlayerController).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
        {
            clip.SetValue(PC, new AudioClip { name = clip.Name });
        }
        PC.ring = Add<ParticleSystem>("ring");
        PC.spark = Add<ParticleSystem>("spark");
        PC.baseAn = Add<Animator>("baseAn");
        PC.superAn = Add<Animator>("superAn");
        // The 21 result animators are all shown, while resulta2 and ntscore start with every
        // element hidden.
        PC.resultados = Many<Animator>("resultados", 21);
        PC.resulta2 = Many("resulta2", 6, 0);
        PC.ntscore = Many("ntscore", 3, 0);
        PC.nScore = Many<TextMeshProUGUI>("nScore", 3);
        PC.nRings = Many<TextMeshProUGUI>("nRings", 3);
        PC.ntScore = Many<TextMeshProUGUI>("ntScore", 3);
        PC.nVidas = Many<TextMeshProUGUI>("nVidas", 3);
        PC.nVidas2 = Many<TextMeshProUGUI>("nVidas2", 3);
        PC.Chaoses = Many("Chaoses", 7, 1);
        PC.HUDChaoses = Many("HUDChaoses", 7, 1);
        PC.HUDChaosesP2 = Many("HUDChaosesP2", 7, 1);
        PC.HUDChaosesP3 = Many("HUDChaosesP3", 7, 1);
        PC.super = Make("super", false);
        PC.baseForm = Make("baseForm");
        PC.JumpP = Make("JumpP", false);
        PC.Roll = Make("Roll", false);
        PC.BaseP = Make("BaseP");
        PC.Mar = Make("Mar", false);
        PC.Aire = Make("Aire");
        PC.Caida = Make("Caida", false);
        PC.FIN = Make("FIN", false);
        // All three player cameras start at separa, (0, 0, -5), and only CamP1 is shown; none gets
        // a Camlook.
        PC.CamP1 = Camera("CamP1", true, PC.separa);
        PC.CamP2 = Camera("CamP2", false, PC.separa);
        PC.CamP3 = Camera("CamP3", false, PC.separa);

        Zone3 = Zone<GameManager3>("GameManager3", false, 0);
        Zone2 = Zone<GameManager2>("GameManager2", false, 90);
        Zone1 = Zone<GameManager>("GameManager", true, 0);
        // The managers are linked in a ring, 1 to 2 to 3 and back to 1, once all three exist; only
        // zone 1 starts shown, and the player holds all three.
        Zone1.GetComponent<GameManager>().GM2 = Zone2;
        Zone2.GetComponent<GameManager2>().GM3 = Zone3;
        Zone3.GetComponent<GameManager3>().GM1 = Zone1;
        PC.GM = Zone1;
        PC.GM2 = Zone2;
        PC.GM3 = Zone3;

        Canvas = Make("MainCanvas");
        Canvas.tag = "MainCanvas";
        AD = Canvas.AddComponent<ActivateDe>();
        // These audio fields are private, so they are set through reflection; each source sits on
        // its own object, whose name appears in the play and stop lines.
        Set(AD, "IAudio", Add<AudioSource>("IAudio"));
        Set(AD, "MAudio", Add<AudioSource>("MAudio"));
        Set(AD, "NAudio", Add<AudioSource>("NAudio"));
        Set(AD, "SuperForms", Many<AudioSource>("SuperForms", 4));
        AD.Intro = Make("Intro");
        AD.Me = Make("Me");
        AD.Controles = Make("Controles", false);
        // Both Seleccion1 entries start shown and both Seleccion2 entries hidden.
        AD.Seleccion1 = Many("Seleccion1", 2, 2);
        AD.Seleccion2 = Many("Seleccion2", 2, 0);
        AD.mainMenus = Make("mainMenus", false);
        AD.Personajes = Make("Personajes", false);
        AD.Personajes2 = Make("Personajes2", false);
        AD.Personajes3 = Make("Personajes3", false);
        AD.Personajes4 = Make("Personajes4", false);
        AD.Jugadores = Make("Jugadores", false);
        AD.Jugadores2 = Make("Jugadores2", false);
        AD.Jugadores3 = Make("Jugadores3", false);
        AD.Jugadores4 = Make("Jugadores4", false);
        AD.characters = Many("characters", 4, 1);
        AD.characters2 = Many("characters2", 4, 1);
        AD.characters3 = Many("characters3", 4, 1);
        AD.characters4 = Many("characters4", 4, 1);
        AD.HUDcharacters = Many("HUDcharacters", 4, 1);
        AD.HUDcharacters2 = Many("HUDcharacters2", 4, 1);
        AD.HUDcharacters3 = Many("HUDcharacters3", 4, 1);
        AD.HUDcharacters4 = Many("HUDcharacters4", 4, 1);
        // Both menu cameras turn toward the player through Camlook; only the menu camera starts
        // shown.
        MenuCam = Camera("cam", true, new Vector3(0, 2, -10), true);
        AD.cam = MenuCam;
        AD.P3Cam = Camera("P3Cam", false, new Vector3(0, 5, -10), true);

        Detect = Make("DetectPlayers");
        Detect.AddComponent<BoxCollider>();
        Detect.AddComponent<DetectPlayers>().SplashImg = Make("SplashImg", false);
        RingObject = Make("Ring");
        // The ring sits 10 units along +z and the wave 50 units behind; contacts do not depend on
        // these positions, because Program's collide and trigger lines name the object directly.
        RingObject.transform.position = new Vector3(0, 0, 10);
        RingObject.AddComponent<Rigidbody>();
        RingObject.AddComponent<SphereCollider>();
        RingObject.AddComponent<Ring>();
        Tails = Make("TailsPart");
        TailsPart tails = Tails.AddComponent<TailsPart>();
        tails.ring = Make("Tails ring", false);
        tails.spark = Make("Tails spark");
        Wave = Make("Tsunami");
        Wave.transform.position = new Vector3(0, 0, -50);
        Wave.AddComponent<Rigidbody>();
        Wave.AddComponent<Tsunami>().player = Player;
        Video = Make("VidPlayer");
        Video.AddComponent<VideoPlayer>();
        // videoFileName is private, so it is written through reflection like the other inspector
        // fields.
        Set(Video.AddComponent<VidPlayer>(), "videoFileName", "Intro.mp4");
    }
}
