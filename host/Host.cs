// The host: plays Unity's part around the game's scripts. It lays out each scene in code, runs the
// frames, moves the bodies, sends the trigger messages, routes button clicks and animation events,
// loads the scene that SceneManager asks for, and prints what a player would see.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// Length of one frame in seconds. Frames adds it to SceneTime and moves each body by velocity
    /// times it, so a body at 2 units per second goes 0.04 per frame, and 50 frames make one
    /// second.
    /// </summary>
    public const float Step = 0.02f;
    /// <summary>
    /// Bill is put on this layer, and the ghost's whatisenemy mask is 1 &lt;&lt; 8 = 256, so
    /// Physics2D.OverlapCircleAll in the ghost's checks can find only him.
    /// </summary>
    const int PlayerLayer = 8;
    /// <summary>
    /// DeclaredOnly makes each GetMember call see one class. Member climbs the base types itself,
    /// nearest class first, so private members of base classes are found too.
    /// </summary>
    const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
    public static string Scene;
    public static float SceneTime;
    /// <summary>
    /// Scripts that have had Start. Frames filters with HashSet.Add, which is true only the first
    /// time, so each script gets Start once, on the first frame its object is active. Load empties
    /// it along with the scene.
    /// </summary>
    static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
    /// <summary>
    /// Overlapping box pairs as of the last frame, each stored once in GameObject.all order;
    /// Triggers compares the new set against it.
    /// </summary>
    static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

    /// <summary>Reads "N KEY..." (run N frames with those keys held) or "call OBJECT METHOD" lines.</summary>
    public static void Main(string[] args)
    {
        Load(args.Length > 0 ? args[0] : "Intro");
        Print();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Blank lines are skipped.
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                continue;
            // The last word is the method and all words between are the object name, so "call Main
            // Camera TriggerShake" reaches "Main Camera". Any other line must start with a frame
            // count; int.Parse and Enum.Parse throw on a word that is not a number or a KeyCode
            // name.
            if (words[0] == "call")
                Call(string.Join(" ", words[1..^1]), words[^1]);
            else
                Frames(int.Parse(words[0]), words.Skip(1).Select(Enum.Parse<KeyCode>).ToArray());
            Print();
        }
    }

    public static void Load(string scene)
    {
        // Static state is reset first. The old scene's objects vanish, Start runs again for the
        // new ones, and a pending request cannot reload at once. An unknown scene name throws
        // after this reset, leaving an empty scene.
        GameObject.all.Clear();
        started.Clear();
        touching.Clear();
        SceneManager.requested = null;
        Scene = scene;
        SceneTime = 0;
        if (scene == "Intro")
            new GameObject("Intro").AddComponent<hamin>();
        else if (scene == "Lvl1" || scene == "Lvl2")
            Level(scene == "Lvl2");
        else
            throw new ArgumentException("no scene " + scene);
        // Awake goes to every script before any gets OnEnable, and both come before the first
        // frame; Start waits for Frames.
        Send("Awake");
        Send("OnEnable");
    }

    public static void Frames(int count, params KeyCode[] keys)
    {
        // The given keys replace those held before and stay down for all count frames; with no
        // keys, every key is released.
        Input.held.Clear();
        Input.held.UnionWith(keys);
        Time.deltaTime = Step;
        for (int i = 0; i < count; i++)
        {
            // ToList collects the new scripts before any Start runs, and Start comes before the
            // frame's other messages.
            foreach (var script in Scripts().Where(started.Add).ToList())
                Invoke(script, "Start");
            Send("FixedUpdate");
            // Bodies move after FixedUpdate, so a velocity set there counts in the same frame, and
            // Update already sees the new positions and this frame's trigger messages.
            foreach (var body in Active<Rigidbody2D>())
                body.transform.position += new Vector3(body.velocity.x, body.velocity.y, 0) * Step;
            Triggers();
            Send("Update");
            Send("LateUpdate");
            SceneTime += Step;
            // A scene asked for during a frame loads at the frame's end, and the remaining frames
            // of count run in the new scene.
            LoadRequested();
        }
    }

    /// <summary>Calls a method of the scripts on an object, as a UI button or an animation event does.</summary>
    public static void Call(string objectName, string method)
    {
        // GameObject.Find sees only active objects; with no such object it gives null, and Send
        // throws on it. A load asked for by the method happens here, without waiting for a frame.
        Send(GameObject.Find(objectName), method);
        LoadRequested();
    }

    static void LoadRequested()
    {
        if (SceneManager.requested != null)
            Load(SceneManager.requested);
    }

    /// <summary>
    /// At most one component per active object, the first of type T, in creation order.
    /// </summary>
    static List<T> Active<T>() where T : Component =>
        GameObject.all.Where(o => o.activeSelf).Select(o => o.GetComponent<T>()).Where(c => c != null).ToList();

    /// <summary>
    /// Taken as a list before any message is sent, so objects made or switched on during a pass get
    /// that message only on the next pass. A Slider is a MonoBehaviour here too, but it declares no
    /// message methods, so Invoke skips it.
    /// </summary>
    static IEnumerable<MonoBehaviour> Scripts() => GameObject.all.Where(o => o.activeSelf).SelectMany(o => o.GetComponents<MonoBehaviour>()).ToList();

    static void Send(string message)
    {
        foreach (var script in Scripts())
            Invoke(script, message);
    }

    /// <summary>
    /// Reaches the scripts of the target whether or not it is active.
    /// </summary>
    static void Send(GameObject target, string message, params object[] args)
    {
        foreach (var script in target.GetComponents<MonoBehaviour>())
            Invoke(script, message, args);
    }

    /// <summary>Finds a message by name, private ones and those of base classes included.</summary>
    static void Invoke(MonoBehaviour script, string message, params object[] args)
    {
        // A script without the message, or with a field or property of that name, is passed over.
        // With DoNotWrapExceptions, an exception in the script surfaces as itself rather than as
        // TargetInvocationException; the argument count must still fit the method.
        if (Member(script, message) is MethodInfo method)
            method.Invoke(script, BindingFlags.DoNotWrapExceptions, null, args, null);
    }

    static MemberInfo Member(object target, string name)
    {
        // The first class up the chain that declares the name wins, so Player2, which declares
        // nothing, answers with Player's members.
        for (var type = target.GetType(); type != null; type = type.BaseType)
            if (type.GetMember(name, Members).FirstOrDefault() is MemberInfo member)
                return member;
        return null;
    }

    /// <summary>Sets fields as the scene's inspector would, private ones included.</summary>
    static void Set(Component script, params (string name, object value)[] fields)
    {
        // The name must be a field. A missing one gives null and a NullReferenceException, a
        // property or method gives an InvalidCastException, and a value of the wrong type makes
        // SetValue throw.
        foreach (var (name, value) in fields)
            ((FieldInfo)Member(script, name)).SetValue(script, value);
    }

    /// <summary>Sends OnTriggerEnter2D / OnTriggerExit2D when two enabled boxes, one a trigger, begin or end overlapping.</summary>
    static void Triggers()
    {
        // Disabled boxes and boxes on inactive objects drop out, so switching either off ends the
        // pair and sends OnTriggerExit2D on the next frame.
        var boxes = Active<BoxCollider2D>().Where(box => box.enabled).ToList();
        var now = new HashSet<(Collider2D, Collider2D)>();
        // j starts past i, so each pair is checked once; two solid boxes never make a pair.
        for (int i = 0; i < boxes.Count; i++)
            for (int j = i + 1; j < boxes.Count; j++)
                if ((boxes[i].isTrigger || boxes[j].isTrigger) && Overlap(boxes[i], boxes[j]))
                    now.Add((boxes[i], boxes[j]));
        var entered = now.Except(touching).ToList();
        var left = touching.Except(now).ToList();
        // The set is replaced before sending, so colliders that the handlers change count only on
        // the next frame. Exits go out before enters, and each side gets the other's collider.
        touching = now;
        foreach (var (a, b) in left)
        {
            Send(a.gameObject, "OnTriggerExit2D", b);
            Send(b.gameObject, "OnTriggerExit2D", a);
        }
        foreach (var (a, b) in entered)
        {
            Send(a.gameObject, "OnTriggerEnter2D", b);
            Send(b.gameObject, "OnTriggerEnter2D", a);
        }
    }

    static bool Overlap(BoxCollider2D a, BoxCollider2D b)
    {
        // Axis-aligned check of centres at the transform positions, ignoring rotation and scale.
        // The test is strict: Bill (0.5 wide) at x 1.5 and Key1 (0.5 wide) at x 2 are 0.5 apart,
        // equal to (0.5 + 0.5) / 2, so they do not touch yet; at 1.52 they do.
        Vector3 p = a.transform.position, q = b.transform.position;
        return Math.Abs(p.x - q.x) < (a.size.x + b.size.x) / 2 && Math.Abs(p.y - q.y) < (a.size.y + b.size.y) / 2;
    }

    /// <summary>
    /// Both levels: the player walking right from the start picks up both keys and reaches the exit
    /// door; the ghost patrols its room above that path. Level two adds Door21 before the keys.
    /// </summary>
    static void Level(bool two)
    {
        Type player = two ? typeof(Player2) : typeof(Player), camera = two ? typeof(Camera2) : typeof(Camera), ghostScript = two ? typeof(Ghost21) : typeof(Ghost);
        // k moves everything right of the start one unit further in level two, making room for
        // Door21 at x 1: the keys stand at 3 and 5 and the exit door at 7.
        float k = two ? 1 : 0;
        var bill = Box(Make(two ? "Bill2" : "Bill", 0, 0, typeof(Rigidbody2D), typeof(Animator), typeof(SpriteRenderer), typeof(AudioSource), player), 0.5f, 0.5f, false);
        bill.tag = "Player";
        bill.layer = PlayerLayer;
        // The flashlight is a child of Bill; the stamina slider is an object of its own.
        Set(bill.GetComponent(player), ("movementspeed", 2f), ("light", Child("Flashlight", bill, 0, 0)), ("sld", Make("Stamina", 0, 0, typeof(Slider)).GetComponent<Slider>()),
            ("myaudiosource", bill.GetComponent<AudioSource>()), ("walk", new AudioClip { name = "walk" }));
        var view = Make("Main Camera", 2, 0, camera, typeof(ShakeBehavior));
        // Make places the camera at (2, 0, 0); z is then set to -10.
        view.transform.position = new Vector3(2, 0, -10);
        Set(view.GetComponent(camera), ("xmin", 0f), ("xmax", 6 + k), ("ymin", 0f), ("ymax", 3f));
        Set(view.GetComponent<ShakeBehavior>(), ("cmp", Child("View", view, 0, 0)));
        // The room box spans x 0 to 6 (1 to 7 in level two) and y 2.75 to 5.25, and holds the
        // ghost's starting point.
        Box(Make("Room", 3 + k, 4), 6, 2.5f, true).tag = "Room";
        var ghost = Box(Make(two ? "Ghost21" : "Ghost", 3 + k, 4, typeof(Rigidbody2D), typeof(Animator), typeof(SpriteRenderer), typeof(AudioSource), ghostScript), 0.5f, 0.5f, false);
        // Sight points sit one unit left and right of the ghost with radius 1.2, and the kill
        // point sits at its centre with radius 0.3; all are children, so they move with it.
        Set(ghost.GetComponent(ghostScript), ("direction", 1), ("movementspeed", 1.6f), ("light", Child("Ghost light", ghost, 0, 0)),
            ("attackAreas", new[] { Child("Sight left", ghost, -1, 0).transform, Child("Sight right", ghost, 1, 0).transform }), ("attackradius", 1.2f),
            ("killarea", new[] { Child("Kill point", ghost, 0, 0).transform }), ("killradus", 0.3f), ("whatisenemy", new LayerMask { value = 1 << PlayerLayer }),
            ("enemy", bill), ("Player", bill), ("Alamat", Panel("Alamat")), ("Gameover", Panel("Gameover")),
            ("ghostaudiosource", ghost.GetComponent<AudioSource>()), ("nani", new AudioClip { name = "nani" }));
        var win = Panel("Win");
        var center = Make("GameCenter", 0, 0, two ? typeof(GameCenter2) : typeof(GameCenter));
        // Door21 starts with keyfound set, so it needs no keys.
        if (two)
            Set(AddDoor("Door21", 1, typeof(Door21), ghost, bill, win, center), ("keyfound", true));
        var exit = AddDoor(two ? "Door22" : "Door", 6 + k, two ? typeof(Door22) : typeof(Door), ghost, bill, win, center).gameObject;
        var key = AddKey("Key1", 2 + k, typeof(objectscript), exit, center);
        // Key2 gets Key1's object as Otherobject.
        Set(AddKey("Key2", 4 + k, typeof(objectscript2), exit, center), ("Otherobject", key.gameObject));
    }

    static Component AddDoor(string name, float x, Type script, GameObject ghost, GameObject bill, GameObject win, GameObject center)
    {
        // Doors start as solid boxes 0.5 wide and 1 high.
        var door = Box(Make(name, x, 0, typeof(Animator), typeof(SpriteRenderer), script), 0.5f, 1, false).GetComponent(script);
        Set(door, ("ghost", ghost), ("Bill", bill), ("Win", win), ("gamecenter", center));
        return door;
    }

    static Component AddKey(string name, float x, Type script, GameObject door, GameObject center)
    {
        // Keys are trigger boxes, so Bill's solid box overlapping one yields trigger messages.
        // Each key gets an inactive panel named after it, such as "Key1 panel".
        var key = Box(Make(name, x, 0, typeof(SpriteRenderer), script), 0.5f, 0.5f, true).GetComponent(script);
        Set(key, ("canvasobject", Panel(name + " panel")), ("Door", door), ("gamemanger", center));
        return key;
    }

    /// <summary>
    /// Components are added in the order given, after the Transform that the GameObject constructor
    /// adds; GetComponent returns the first match, so this order decides which component it finds.
    /// </summary>
    static GameObject Make(string name, float x, float y, params Type[] components)
    {
        var made = new GameObject(name);
        made.transform.position = new Vector3(x, y, 0);
        foreach (var type in components)
            made.AddComponent(type);
        return made;
    }

    static GameObject Child(string name, GameObject parent, float x, float y)
    {
        // The position set while there is no parent becomes localPosition and stays so after
        // parenting, so x and y end up relative to the parent: "Sight left" at -1 under a ghost at
        // (3, 4) stands at (2, 4).
        var child = Make(name, x, y);
        child.transform.parent = parent.transform;
        return child;
    }

    static GameObject Panel(string name)
    {
        var panel = new GameObject(name);
        // Panels start inactive, so GameObject.Find cannot see them until a script switches them
        // on.
        panel.SetActive(false);
        return panel;
    }

    static GameObject Box(GameObject owner, float width, float height, bool trigger)
    {
        var box = owner.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        // Returns the owner, not the box, so calls can be chained.
        return owner;
    }

    public static void Print()
    {
        Console.WriteLine($"== {Scene} at {SceneTime:0.00} s");
        // Inactive objects are listed too, in creation order, as in "Bill: on at (0.00, 0.00,
        // 0.00) [] solid".
        foreach (var o in GameObject.all)
        {
            var p = o.transform.position;
            var line = $"{o.name}: {(o.activeSelf ? "on" : "off")} at ({p.x:0.00}, {p.y:0.00}, {p.z:0.00})";
            if (o.transform.rotation.eulerAngles.z != 0)
                line += $" angle {o.transform.rotation.eulerAngles.z:0.00}";
            // Only bools that are true are shown.
            if (o.GetComponent<Animator>() is Animator animator)
                line += " [" + string.Join(" ", animator.bools.Where(b => b.Value).Select(b => b.Key)) + "]";
            if (o.GetComponent<SpriteRenderer>()?.color.a == 0)
                line += " hidden";
            if (o.GetComponent<BoxCollider2D>() is BoxCollider2D box)
                line += box.isTrigger ? " trigger" : " solid";
            if (o.GetComponent<Slider>() is Slider slider)
                line += $" value {slider.value}";
            Console.WriteLine(line);
        }
    }
}
