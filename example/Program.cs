// The host's part, which Unity's editor and player do for the scripts: it registers the scenes,
// builds each in code from the real scripts with their public fields set as the editor would, and
// runs the frame loop on commands typed on standard input, one a line.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Command reads three fields: alex, sceneController and gameManager. Common or Level sets them
/// again on each scene build, so they always refer to the latest scene's objects.
/// </summary>
public static class Program
{
    /// <summary>
    /// These are layer numbers. The player's enemyLayers mask is 1 &lt;&lt; 8 = 256 and each
    /// animal's playerLayers mask is 1 &lt;&lt; 9 = 512, so the player's attack finds only animals
    /// and the animals' attacks find only Alex.
    /// </summary>
    const int AnimalLayer = 8;
    const int PlayerLayer = 9;
    const string Commands = "commands: right N, left N, up N, down N, space, wait N, play, help, close, restart, menu, back, quit, gizmos";
    /// <summary>
    /// Common sets this to null and only Level sets it again, so on the main menu Command prints no
    /// position.
    /// </summary>
    static GameObject alex;
    static SceneController sceneController;
    static GameManager gameManager;

    /// <summary>
    /// Start has already run one frame. The loop ends at the end of input, when ReadLine gives
    /// null, or once Application.Quit has set Engine.quit.
    /// </summary>
    public static void Main()
    {
        Start();
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            Command(line);
        }
    }

    /// <summary>
    /// Scenes are registered in build order: index 0 is "Main Menu" and indexes 1 to 3 are "Level
    /// 1" to "Level 3".
    /// </summary>
    public static void Start()
    {
        Engine.Reset();
        SceneManager.AddScene("Main Menu", MainMenu);
        for (int n = 1; n <= 3; n++)
        {
            // The loop variable n is shared by every iteration, so the lambda needs its own copy.
            // Without it, each scene would call Level(4), the value n has after the loop.
            int level = n;
            SceneManager.AddScene("Level " + n, () => Level(level));
        }
        // LoadScene only marks the scene as pending. It is built at the end of the following Step,
        // so that Step must run before the first command can use sceneController or gameManager.
        SceneManager.LoadScene(0);
        Engine.Step();
    }

    public static void Command(string line)
    {
        // Extra spaces give no empty words. A blank line gives no words, so FirstOrDefault is null
        // and the default branch prints the command list.
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // A missing or non-numeric second word counts as 1. For example, "right 30" holds for 30
        // frames and "right x" for one. Zero or a negative count runs no frame.
        int n = words.Length > 1 && int.TryParse(words[1], out int count) ? count : 1;
        switch (words.FirstOrDefault())
        {
            case "right": Hold(n, 1, 0); break;
            case "left": Hold(n, -1, 0); break;
            case "up": Hold(n, 0, 1); break;
            case "down": Hold(n, 0, -1); break;
            case "wait": Hold(n, 0, 0); break;
            case "space":
                // Step clears space at the end of the frame, so GetKeyDown sees it in exactly this
                // one frame.
                Input.space = true;
                Engine.Step();
                break;
            // These lines stand in for UI buttons. A scene load the button asks for happens at the
            // end of the frame that Press runs.
            case "play": Press(sceneController.NextScene); break;
            case "back": Press(sceneController.PreviousScene); break;
            case "help": Press(gameManager.Help); break;
            case "close": Press(gameManager.Close); break;
            case "restart": Press(gameManager.Restart); break;
            case "menu": Press(gameManager.MainMenu); break;
            case "quit": Press(gameManager.Quit); break;
            // Gizmos are drawn without a frame, so the time printed afterwards has not moved on.
            case "gizmos": Engine.DrawGizmos(); break;
            default:
                Console.WriteLine(Commands);
                // Return, not break, so an unknown command neither runs a frame nor prints a
                // position.
                return;
        }
        // This uses Object's bool conversion, which is false both for null and for a destroyed
        // Alex.
        if (alex)
        {
            // Time.time is frame × 0.02, so after 50 frames this prints "1.00".
            Console.WriteLine($"{Time.time:0.00} Alex at {(Vector2)alex.transform.position}");
        }
    }

    /// <summary>
    /// Each frame sees the same axis values. The loop stops early once Quit has run, and the axes
    /// are set back to 0 so the next command does not inherit them. For example, "left 10" moves
    /// for 10 frames, 0.2 seconds.
    /// </summary>
    static void Hold(int frames, float horizontal, float vertical)
    {
        Input.horizontal = horizontal;
        Input.vertical = vertical;
        for (int i = 0; i < frames && !Engine.quit; i++)
        {
            Engine.Step();
        }
        Input.horizontal = 0;
        Input.vertical = 0;
    }

    // A button calls its method, then the frame goes on; an exception is printed, as Unity logs it.
    static void Press(Action button)
    {
        try
        {
            button();
        }
        catch (Exception e)
        {
            Console.Error.WriteLine(e);
        }
        Engine.Step();
    }

    /// <summary>
    /// The parent is set first and the local position afterwards, so x and y are relative to the
    /// parent. A null parent leaves a root, whose local position is its world position.
    /// </summary>
    static GameObject Make(string name, float x, float y, GameObject parent = null, string tag = "Untagged")
    {
        var go = new GameObject(name) { tag = tag };
        go.transform.parent = parent?.transform;
        go.transform.localPosition = new Vector3(x, y);
        return go;
    }

    /// <summary>
    /// Several objects get two boxes of the same size, one solid and one trigger.
    /// </summary>
    static BoxCollider2D Box(GameObject go, float width, float height, bool trigger)
    {
        var box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return box;
    }

    static Rigidbody2D Body(GameObject go, RigidbodyType2D type)
    {
        var body = go.AddComponent<Rigidbody2D>();
        body.bodyType = type;
        return body;
    }

    /// <summary>
    /// The Slider sits on the bar's own object, and HealthBar reaches it through its slider field.
    /// </summary>
    static HealthBar Bar(string name, float x, float y, GameObject parent = null)
    {
        GameObject go = Make(name, x, y, parent);
        var bar = go.AddComponent<HealthBar>();
        bar.slider = go.AddComponent<Slider>();
        return bar;
    }

    /// <summary>
    /// Hidden returns the object it is given, so it can wrap Make inline.
    /// </summary>
    static GameObject Hidden(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    // The SFX object with a blank clip for each clip field, the canvas, the scene controller and the game
    // manager with its hidden help panel.
    static void Common()
    {
        var sfx = new GameObject("SFX") { tag = "SFX" };
        var sounds = sfx.AddComponent<SoundEffectsManager>();
        sounds.SFX = sfx.AddComponent<AudioSource>();
        // Each public AudioClip field gets a one-sample clip named after the field, so a
        // PlayOneShot of that field prints the field's name.
        foreach (FieldInfo f in typeof(SoundEffectsManager).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
        {
            f.SetValue(sounds, AudioClip.Create(f.Name, 1, 1, 44100, false));
        }
        new GameObject("Canvas").AddComponent<PersistCanvas>();
        sceneController = new GameObject("SceneController").AddComponent<SceneController>();
        gameManager = new GameObject("GameManager").AddComponent<GameManager>();
        // The game manager receives the controller's GameObject, not the SceneController
        // component.
        gameManager.sceneManager = sceneController.gameObject;
        gameManager.helpUI = Hidden(Make("Help Panel", 0, 0));
        alex = null;
    }

    static void MainMenu() => Common();

    /// <summary>
    /// All three levels have the same layout. The level number only chooses the object at the end:
    /// OpenDoor, OpenDoor2 or Victory.
    /// </summary>
    static void Level(int level)
    {
        Common();
        GameObject hud = Make("HUD", 0, 0);
        HealthBar healthBar = Bar("Health Bar", 0, 0, hud);
        // This makes four hidden icons under the HUD at x 1 to 4, named "Crystal Icon 1" to
        // "Crystal Icon 4". icons[i] belongs to crystal i + 1.
        GameObject[] icons = Enumerable.Range(1, 4).Select(i => Hidden(Make("Crystal Icon " + i, i, 0, hud))).ToArray();
        gameManager.gameOverUI = Hidden(Make("Game Over Panel", 0, 0, hud));
        gameManager.winUI = Hidden(Make("Win Panel", 0, 0, hud));

        // Thick ground, so that the kill rays below the level see only what falls past its ends.
        Ground("Ground", -3, 103, 0);
        // The pit's top is at -2 between x 103 and 106. The three falling tiles bridge it at
        // 103.5, 104.5 and 105.5, each 1 wide.
        Ground("Pit", 103, 106, -2);
        Ground("Ground 2", 106, 134, 0);

        // Alex's 1 × 1 box centred at y 0.5 rests with its bottom on y 0, the top of the ground.
        alex = Make("Alex", 0, 0.5f, null, "Player");
        alex.layer = PlayerLayer;
        Rigidbody2D body = Body(alex, RigidbodyType2D.Dynamic);
        body.drag = 5;
        Box(alex, 1, 1, false);
        var animator = alex.AddComponent<Animator>();
        var player = alex.AddComponent<PlayerController>();
        var ladder = alex.AddComponent<LadderMovement>();
        var health = alex.AddComponent<CharacterHealth>();
        player.attackRange = 0.5f;
        player.attackDamage = 50;
        player.attackRate = 3;
        player.enemyLayers = 1 << AnimalLayer;
        // The ground check sits 0.5 below Alex's centre, at world y 0, level with the ground's
        // top.
        player.groundCheck = Make("Ground Check", 0, -0.5f, alex).transform;
        player.attackPoint = Make("Attack Point", 0.6f, 0, alex).transform;
        player.characterHealth = health;
        player.animator = animator;
        ladder.animator = animator;
        ladder.rb2d = body;
        health.player = alex;
        health.healthBar = healthBar;
        health.animator = animator;
        health.gameManager = gameManager;
        gameManager.character = alex;

        // Animals stand 12 units apart, from x 8 to 68. Each patrols x ± 3, so the spans never
        // overlap: the Cow's is 5 to 11 and the Pig's is 17 to 23.
        Animal<AnimalPatrol, Enemy>("Cow", "Enemy", 8);
        GameObject pig = Animal<AnimalPatrol2, Enemy2>("Pig", "Enemy2", 20);
        Animal<AnimalPatrol3, Enemy3>("Sheep", "Enemy3", 32);
        GameObject snake = Animal<AnimalPatrol4, Enemy4>("Snake", "Enemy4", 44);
        GameObject bear = Animal<AnimalPatrol5, Enemy5>("Bear", "Enemy5", 56);
        Animal<AnimalPatrol6, Enemy6>("Frog", "Enemy6", 68);

        var ray = pig.AddComponent<RayAttack>();
        ray.rayDetection = pig.GetComponent<AnimalPatrol2>().checkPointDetection;
        // The pig's ray is a hidden child centred 2.6 ahead of the pig and 4 wide, so it covers
        // 0.6 to 4.6 in front of it.
        ray.xRay = Hidden(Make("XRay", 2.6f, 0, pig));
        Box(ray.xRay, 4, 0.3f, true);
        ray.xRay.AddComponent<RayDamage>().characterHealth = health;
        ray.animalPatrol2 = pig.GetComponent<AnimalPatrol2>();
        ray.animator = pig.GetComponent<Animator>();

        var venom = snake.AddComponent<VenomAttack>();
        venom.rayDetection = snake.GetComponent<AnimalPatrol4>().checkPointDetection;
        venom.instantiatePoint = Make("Mouth", 0.6f, 0.2f, snake).transform;
        // The venom is a hidden root object rather than a child, so it does not move with the
        // snake. Its target is a snake child 4 units ahead.
        venom.venom = Hidden(Make("Venom", 44, 0.7f));
        Box(venom.venom, 0.3f, 0.3f, true);
        var path = venom.venom.AddComponent<VenomPath>();
        path.speed = 6;
        path.target = Make("Venom Target", 4, 0.2f, snake).transform;
        path.characterHealth = health;
        venom.animalPatrol4 = snake.GetComponent<AnimalPatrol4>();
        venom.animator = snake.GetComponent<Animator>();
        snake.GetComponent<Enemy4>().venomAttack = venom;

        // Crystals 1, 2 and 4 float at x 14, 26 and 99. Crystal 3 is instead carried by the bear
        // at x 56, and icons[2] belongs to it.
        Crystal(icons[0], 14);
        Crystal(icons[1], 26);
        Crystal(icons[3], 99);
        GameObject carried = Make("Crystal 3", 56, 0.5f);
        Box(carried, 0.5f, 0.5f, true);
        var follow = carried.AddComponent<CoinFollow>();
        follow.target = bear;
        follow.crystal = carried;
        follow.crystalUI = icons[2];
        follow.VFX = Make("Crystal 3 Glow", 0, 0, carried);

        // The ladder is centred at y 3 and is 6 tall, so it spans from the ground at 0 up to 6.
        Box(Make("Ladder", 74, 3, null, "Ladder"), 1, 6, true);

        GameObject vine = Make("Vine", 80, 2);
        Body(vine, RigidbodyType2D.Kinematic);
        Box(vine, 0.5f, 3, true);
        var swing = vine.AddComponent<VineTransit>();
        swing.vineVelocityWhenGrabbedRight = new Vector3(1, 1.5f, 0);
        swing.vineVelocityWhenGrabbedLeft = new Vector3(-1, 1.5f, 0);
        swing.character = alex;
        swing.animator = animator;

        // There are five plates 2 units apart, from x 88 to 96, each with its own trigger type.
        Plate<Trigger>(88);
        Plate<Trigger2>(90);
        Plate<Trigger3>(92);
        Plate<Trigger4>(94);
        Plate<Trigger5>(96);

        for (int i = 0; i < 3; i++)
        {
            GameObject tile = Make("Tile " + (i + 1), 103.5f + i, -0.25f, null, "Platform");
            Body(tile, RigidbodyType2D.Kinematic);
            Box(tile, 1, 0.5f, false);
            Box(tile, 1, 0.5f, true);
            tile.AddComponent<FallingTiles>();
        }

        // The steel template is hidden at y 7.4, the world position of the drop point: 8 - 0.6.
        GameObject dropper = Make("Steel Dropper", 112, 8);
        var falling = dropper.AddComponent<FallingObject>();
        falling.instantiatePoint = Make("Drop Point", 0, -0.6f, dropper).transform;
        falling.detectionPoint = falling.instantiatePoint;
        falling.steel = Hidden(Make("Steel", 112, 7.4f));
        Body(falling.steel, RigidbodyType2D.Dynamic);
        Box(falling.steel, 0.5f, 0.5f, false);
        Box(falling.steel, 0.5f, 0.5f, true);
        falling.steel.AddComponent<FallDamage>().characterHealth = health;

        GameObject tree = Make("Cage Tree", 120, 1.5f);
        var cage = tree.AddComponent<CageMagic>();
        cage.triggerCollider = Box(tree, 2, 3, true);
        cage.character = alex;
        cage.animator = animator;
        cage.treeLight = Make("Tree Light", 0, 2, tree);

        // Both kill rays sit at y -15, beyond the ground's ends at x -3 and 134.
        var left = Make("Kill Ray Left", -40, -15).AddComponent<FallDetection>();
        left.detectionPoint = left.transform;
        left.character = alex;
        var right = Make("Kill Ray Right", 170, -15).AddComponent<FallDetection2>();
        right.detectionPoint = right.transform;
        right.character = alex;

        // The end object stands at x 130, on Ground 2, which runs from 106 to 134.
        GameObject end = Make(level == 3 ? "Victory" : "Door", 130, 1);
        Box(end, 1, 2, true);
        // Level 1's door uses icons 1 and 2 only. Level 2's door and level 3's Victory use all
        // four.
        if (level == 1)
        {
            var door = end.AddComponent<OpenDoor>();
            door.crystalUI = icons[0];
            door.crystalUI2 = icons[1];
            door.sceneManager = sceneController.gameObject;
        }
        else if (level == 2)
        {
            var door = end.AddComponent<OpenDoor2>();
            door.crystalUI = icons[0];
            door.crystalUI2 = icons[1];
            door.crystalUI3 = icons[2];
            door.crystalUI4 = icons[3];
            door.sceneManager = sceneController.gameObject;
        }
        else
        {
            var victory = end.AddComponent<Victory>();
            victory.crystalUI = icons[0];
            victory.crystalUI2 = icons[1];
            victory.crystalUI3 = icons[2];
            victory.crystalUI4 = icons[3];
            victory.gameManager = gameManager.gameObject;
        }
    }

    /// <summary>
    /// The box is 20 tall and centred at top - 10, so its upper edge lies at top. For example,
    /// "Ground" from -3 to 103 is centred at x 50, 106 wide, and spans y -20 to 0.
    /// </summary>
    static void Ground(string name, float from, float to, float top)
    {
        GameObject go = Make(name, (from + to) / 2, top - 10, null, "Platform");
        Box(go, to - from, 20, false);
        Box(go, to - from, 20, true);
    }

    static void Crystal(GameObject icon, float x)
    {
        // The crystal takes its number from the last character of its icon's name: "Crystal Icon
        // 1" gives "Crystal 1".
        GameObject go = Make("Crystal " + icon.name.Last(), x, 2.5f);
        Box(go, 0.5f, 0.5f, true);
        var collect = go.AddComponent<CoinCollect>();
        collect.crystal = go;
        collect.crystalUI = icon;
    }

    // A pressure plate whose trick, a block above the path, moves 3 units to the right.
    static void Plate<T>(float x) where T : MonoBehaviour, new()
    {
        GameObject go = Make("Plate " + typeof(T).Name, x, 0.1f);
        Box(go, 1, 0.2f, true);
        // The plate is dynamic, so trick, destination and speed are bound by name on whichever
        // trigger type T is. A type without one of them fails only at run time.
        dynamic plate = go.AddComponent<T>();
        GameObject trick = Make("Trick " + typeof(T).Name, x, 5);
        Box(trick, 1, 0.5f, false);
        plate.trick = trick.transform;
        // The destination is 3 to the right of the trick, at the same height of 5.
        plate.destination = Make("Destination " + typeof(T).Name, x + 3, 5).transform;
        plate.speed = 3f;
    }

    // An animal patrolling 3 units either side of x between its Invisible markers.
    static GameObject Animal<P, E>(string name, string tag, float x) where P : MonoBehaviour, new() where E : MonoBehaviour, new()
    {
        GameObject go = Make(name, x, 0.5f, null, tag);
        go.layer = AnimalLayer;
        Body(go, RigidbodyType2D.Kinematic);
        // The animal's only box is a 2 × 1 trigger on a kinematic body.
        Box(go, 2, 1, true);
        var animator = go.AddComponent<Animator>();
        dynamic patrol = go.AddComponent<P>();
        patrol.speed = 1f;
        patrol.checkPointDetection = Make(name + " Checkpoint", 0.6f, 0, go).transform;
        patrol.attackPoint = Make(name + " Attack Point", 0.6f, 0, go).transform;
        patrol.attackRange = 0.6f;
        patrol.attackDamage = 10;
        patrol.playerLayers = (LayerMask)(1 << PlayerLayer);
        patrol.attackRate = 1f;
        // The markers are root objects, tagged "Invisible", at x - 3 and x + 3 and at height 3.
        patrol.Checkpoint1 = Make(name + " Marker 1", x - 3, 3, null, "Invisible");
        patrol.Checkpoint2 = Make(name + " Marker 2", x + 3, 3, null, "Invisible");
        Box(patrol.Checkpoint1, 0.4f, 1, true);
        Box(patrol.Checkpoint2, 0.4f, 1, true);
        patrol.animator = animator;
        dynamic enemy = go.AddComponent<E>();
        // E's first public field whose type is P receives the patrol, whatever that field is
        // named. First throws if E has no such field.
        typeof(E).GetFields().First(f => f.FieldType == typeof(P)).SetValue(enemy, patrol);
        enemy.animator = animator;
        enemy.healthBar = Bar(name + " Bar", 0, 1.2f, go);
        // enemyHealthBar is the same object as the bar created just above, hidden until the enemy
        // shows it.
        enemy.enemyHealthBar = Hidden(enemy.healthBar.gameObject);
        return go;
    }
}
