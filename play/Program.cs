// The start program: it does the editor's part. It holds the build's scenes (0 splash, 1 game, 2 "GameOver"),
// builds their objects in code, types the joysticks from standard input and prints the state after each line.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Game
{
    /// <summary>
    /// The ground's layer. The players' mask is 1 &lt;&lt; 8 = 256, which matches only this layer,
    /// and every other object keeps layer 0, so OverlapCircle with that mask can find only Ground.
    /// </summary>
    const int groundLayer = 8;

    /// <summary>
    /// Runs until ReadLine returns null at the end of input; any sound lines printed during a
    /// line's frames come before that line's State output.
    /// </summary>
    static void Main()
    {
        Start();
        for (string line; (line = Console.ReadLine()) != null;)
        {
            Run(line);
            Console.WriteLine(State());
        }
    }

    /// <summary>
    /// Reset empties both lists, so the order of the Adds fixes the build indices 0, 1 and 2 that
    /// SceneManager.LoadScene uses; Load(0) builds the splash before any frame runs.
    /// </summary>
    public static void Start()
    {
        Engine.Reset();
        Engine.scenes.Add(("Splash", Splash));
        Engine.scenes.Add(("Game", Level));
        Engine.scenes.Add(("GameOver", () => Make("GameOver").AddComponent<GameOverController>()));
        Engine.Load(0);
    }

    // "FRAMES name=value; name=value": each named axis or key is held for those frames.
    public static void Run(string line)
    {
        // Example: "10 Horizontal=1; Horizontal Joystick 2=-1" gives the count "10", then
        // Horizontal=1 and Horizontal Joystick 2=-1, with the names trimmed. A bare count holds
        // nothing, which releases every axis and key, and a name given twice makes ToDictionary
        // throw.
        var words = line.Trim().Split(' ', 2);
        Input.Hold((words.Length > 1 ? words[1] : "").Split(';', StringSplitOptions.RemoveEmptyEntries)
            .Select(p => p.Split('=')).ToDictionary(p => p[0].Trim(), p => float.Parse(p[1])));
        for (int i = int.Parse(words[0]); i > 0; i--)
            Engine.Frame();
    }

    public static string State()
    {
        // Objects print in Engine.objects order, with kept objects ahead of the scene's own. Any
        // object with a Rigidbody2D must also have a SpriteRenderer and an Animator, as Player
        // gives them.
        var s = "scene " + Engine.scenes[Engine.scene].name;
        foreach (var o in Engine.objects)
        {
            if (o.GetComponent<Text>() is Text label)
                s += " | label " + label.text;
            if (o.GetComponent<Rigidbody2D>() is Rigidbody2D body)
                s += $" | {o} {o.transform.position} v{body.velocity} flipX={o.GetComponent<SpriteRenderer>().flipX} "
                    + string.Join(" ", o.GetComponent<Animator>().values.Select(v => $"{v.Key}={v.Value}"));
            if (o.GetComponent<BoxController>() is BoxController box)
                s += $" | {o} {box.contador} {o.GetComponent<SpriteRenderer>().sprite}";
            if (o.GetComponent<TrainController>())
                s += $" | {o} x={o.transform.position.x:0.00}";
        }
        return s + " | kept " + string.Join(",", Engine.objects.Where(o => o.kept));
    }

    /// <summary>
    /// A centred box collider is added only for a positive width, and a tag makes that collider a
    /// trigger: Escalera and the Cubo boxes are passed through, while Ground, the train and the
    /// players block.
    /// </summary>
    static GameObject Make(string name, float x = 0, float y = 0, float width = 0, float height = 0, string tag = null)
    {
        var o = new GameObject(name) { tag = tag ?? "Untagged" };
        o.transform.position = new Vector2(x, y);
        if (width > 0)
        {
            var box = o.AddComponent<Collider2D>();
            box.size = new Vector2(width, height);
            box.isTrigger = tag != null;
        }
        return o;
    }

    static void Splash()
    {
        var music = Make("Music");
        music.AddComponent<AudioSource>();
        Make("Splash").AddComponent<splashController>().portaAudio = music;
    }

    static void Level()
    {
        // Its top edge is at y 0, so the 1-high boxes and the players centred at y 0.5 rest on it.
        Make("Ground", 0, -0.5f, 30, 1).layer = groundLayer;
        Make("Escalera", -10, 2, 1, 4, "Escalera");
        for (int i = 0; i < 3; i++)
        {
            var box = Make("Cubo" + i, 3 * i, 0.5f, 1, 1, "Cubo");
            box.AddComponent<SpriteRenderer>();
            var controller = box.AddComponent<BoxController>();
            controller.sprites = Enumerable.Range(0, 4).Select(level => new Sprite { name = "level" + level }).ToArray();
            controller.contadorMax = controller.sprites.Length;
        }
        Player<Player1Controller>("Player1", -2);
        Player<Player2Controller>("Player2", -7);
        var train = Make("Train", 12, 0.75f, 3, 1.5f);
        train.AddComponent<TrainController>().speed = 4;
        var timeLine = Make("TimeLine").AddComponent<TimeLineController>();
        timeLine.train = train;
        var label = Make("Label").AddComponent<labelScript>();
        label.textObject = label.gameObject.AddComponent<Text>();
        label.timeLineController = timeLine;
    }

    /// <summary>
    /// dynamic binds these field names at run time on either controller type; a name that a
    /// controller lacks throws RuntimeBinderException when the level is built.
    /// </summary>
    static void Player<T>(string name, float x) where T : Component, new()
    {
        var o = Make(name, x, 0.5f, 1, 1);
        o.AddComponent<Rigidbody2D>();
        o.AddComponent<SpriteRenderer>();
        o.AddComponent<Animator>();
        o.AddComponent<AudioSource>();
        // Has no collider. At local (0, -0.5) it follows the player's bottom edge, which is y 0
        // while the player stands on Ground.
        var feet = Make(name + " groundCheck");
        feet.transform.parent = o.transform;
        feet.transform.localPosition = new Vector2(0, -0.5f);
        dynamic player = o.AddComponent<T>();
        player.maxSpeed = 5f;
        player.jumpPower = 7f;
        player.fixAmount = 1;
        player.groundLayer = new LayerMask { value = 1 << groundLayer };
        player.groundCheck = feet.transform;
        player.Walk = new AudioClip { name = "Walk" };
        player.Fix = new AudioClip { name = "Fix" };
        player.Damage = new AudioClip { name = "Damage" };
        player.Climb = new AudioClip { name = "Climb" };
    }
}
