/*
 * Runs the game from a console: Main starts the scene named by the first argument, prints the
 * screen, then runs one command per input line and prints the screen again. Start resets the
 * engine and sets a builder, which Frame calls to build the whole scene in code: either a level
 * read from a text map, or a room with a quiz. Commands set the static input fields or call
 * methods by reflection, and they advance time in frames of FrameTime. Screen reads the objects
 * back and empties the played-sound list, so each sound is listed once.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using DG.Tweening;
using GoogleMobileAds.Api;
using RS;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using ZALVALIX;

/// <summary>
/// The host's part: builds each scene in code, runs the player loop, turns typed commands into
/// input and prints the screen as text.
/// </summary>
public static class Program
{
    /// <summary>
    /// Matches the engine's fixed physics step, so at a time scale of 1 a frame normally runs one
    /// FixedUpdate step.
    /// </summary>
    public const float FrameTime = 0.02f;

    static void Main(string[] args)
    {
        Start(args.FirstOrDefault() ?? "rs");
        Console.WriteLine(Screen());
        string line;
        // The loop ends when standard input ends and ReadLine gives null. Lines of only spaces are
        // skipped without printing.
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0) continue;
            // A failed command prints one line and the loop goes on. The screen is still printed,
            // because the command may have run frames before it failed.
            try
            {
                Run(line);
            }
            catch (Exception e)
            {
                Console.WriteLine("? " + e.Message);
            }
            Console.WriteLine(Screen());
        }
    }

    /// <summary>
    /// Starts "rs" at LEVEL_0, or "room".
    /// </summary>
    public static void Start(string game)
    {
        Engine.Reset();
        Engine.builder = game == "room" ? BuildRoom : BuildLevel;
        SceneManager.LoadScene(game == "room" ? "Room" : "LEVEL_0");
        // Wait(0.1f) runs five frames. Frame builds a pending scene through builder and then
        // starts its behaviours, so the scene is ready when Start returns.
        Wait(0.1f);
    }

    public static void Wait(float seconds)
    {
        // The frame count is seconds over FrameTime, rounded: 1 gives 50 frames, while 0.01 gives
        // 0.5, which Math.Round takes to the even 0, so no frame runs.
        for (int i = 0; i < Math.Round(seconds / FrameTime); i++) Engine.Frame(FrameTime);
    }

    static void Touch(TouchPhase phase, Vector2 position, Vector2 delta)
    {
        // The list holds only this touch, and Frame empties it at its end, so each touch is seen
        // for exactly one frame.
        Input.touches = new[] { new Touch { phase = phase, position = position, deltaPosition = delta } };
        Engine.Frame(FrameTime);
    }

    /// <summary>
    /// swipe DX DY | touch X Y DX DY | joy X Y | key Q | click OBJECT METHOD [INT] | wait SECONDS
    /// </summary>
    public static void Run(string command)
    {
        // Repeated spaces give no empty arguments. A missing argument makes F or a[1] throw, and
        // Main reports it.
        string[] a = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float F(int i) => float.Parse(a[i], System.Globalization.CultureInfo.InvariantCulture);
        switch (a[0])
        {
            case "swipe":
                // Frame clears mouseDown and mouseUp at its end. So the press lands in one frame,
                // the drag by DX,DY in the next with the button held, and the release in the first
                // of Wait(1)'s 50 frames.
                Input.mousePosition = new Vector3(400, 400);
                Input.mouse = Input.mouseDown = true;
                Engine.Frame(FrameTime);
                Input.mousePosition += new Vector3(F(1), F(2));
                Engine.Frame(FrameTime);
                Input.mouse = false;
                Input.mouseUp = true;
                Wait(1);
                break;
            case "touch":
                var position = new Vector3(F(1), F(2));
                var delta = new Vector3(F(3), F(4));
                // Twelve frames in all: a start, ten moves of DX,DY each, and an end at the last
                // point. For example, touch 100 100 5 0 ends at (150, 100).
                Touch(TouchPhase.Began, position, Vector3.zero);
                for (int i = 0; i < 10; i++) Touch(TouchPhase.Moved, position += delta, delta);
                Touch(TouchPhase.Ended, position, Vector3.zero);
                break;
            case "joy":
                // The axes stay set after the wait, so joy 0 0 is needed to let go. In a scene
                // with no joystick this throws.
                var joystick = UnityEngine.Object.FindObjectOfType<UltimateJoystick>();
                (joystick.horizontalAxis, joystick.verticalAxis) = (F(1), F(2));
                Wait(1);
                break;
            case "key":
                // Parsing ignores case, so key e gives KeyCode.E, and it counts as pressed for
                // this one frame only.
                Input.key = Enum.Parse<KeyCode>(a[1], true);
                Engine.Frame(FrameTime);
                break;
            case "click":
                // A block is named by its grid cell, "X,Y".
                var found = a[1].Contains(',') ? UnityEngine.Object.FindObjectsOfType<Block>().First(b => Cell(b) == a[1]).gameObject : GameObject.Find(a[1]);
                // The first component with an instance method of that name, public or not, gets
                // the call. A fourth argument becomes its single int parameter, so click NAME M 3
                // calls M(3).
                var target = found.GetComponents<Component>().First(c => c.GetType().GetMethod(a[2], All) != null);
                target.GetType().GetMethod(a[2], All).Invoke(target, a.Length > 3 ? new object[] { int.Parse(a[3]) } : null);
                Engine.Frame(FrameTime);
                break;
            case "wait":
                Wait(F(1));
                break;
            default:
                throw new ArgumentException("commands: swipe DX DY, touch X Y DX DY, joy X Y, key Q, click OBJECT METHOD [INT], wait SECONDS");
        }
    }

    /// <summary>
    /// Rounds world x and y, so a block at (2.6, -0.4) is "3,0". Screen's grid uses the same
    /// rounding.
    /// </summary>
    static string Cell(Component c) => Mathf.RoundToInt(c.transform.position.x) + "," + Mathf.RoundToInt(c.transform.position.y);

    const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    static GameObject Child(string name, GameObject parent)
    {
        var child = new GameObject(name);
        child.transform.parent = parent.transform;
        return child;
    }

    /// <summary>
    /// Out of the scene list, the object is skipped by FindObjectsOfType, GameObject.Find, the
    /// frame loop and Reset, yet it can still be copied with Instantiate.
    /// </summary>
    static GameObject Prefab(GameObject prefab)
    {
        Engine.scene.Remove(prefab);
        return prefab;
    }

    static GameObject Inactive(GameObject gameObject)
    {
        gameObject.SetActive(false);
        return gameObject;
    }

    static void BuildAudio()
    {
        // One clip per AudioList name in declaration order, so Audio.Play's index finds the clip
        // named after the value, such as Timer at 2.
        new GameObject("Audio", typeof(AudioSource)).AddComponent<Audio>().clips = Enum.GetNames<AudioList>().Select(n => new AudioClip { name = n }).ToArray();
    }

    /// <summary>
    /// A level from levels/NAME.txt: '#' wall, '.' floor, 'o' the ball on floor. The map becomes a
    /// sprite (walls transparent, floor opaque) that MapGeneration lays out: walls from the
    /// normal run, floor blocks from the inverse run.
    /// </summary>
    static void BuildLevel(string scene)
    {
        // Scene LEVEL_0 reads levels/LEVEL_0.txt beside the executable. The width is the longest
        // line and the height is the line count.
        string[] map = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "levels", scene + ".txt"));
        var texture = new Texture2D(map.Max(l => l.Length), map.Length);
        var ball = new GameObject("Ball", typeof(Ball));
        for (int y = 0; y < texture.height; y++)
        {
            for (int x = 0; x < texture.width; x++)
            {
                // The last file line becomes texture row 0, so the map's top prints at the top.
                // Short lines are padded with ' ', which gets alpha 0.5; '#' gets 0 and any other
                // character gets 1.
                string row = map[texture.height - 1 - y];
                char c = x < row.Length ? row[x] : ' ';
                texture.SetPixel(x, y, new Color(0, 0, 0, c == '#' ? 0 : c == ' ' ? 0.5f : 1));
                if (c == 'o') ball.transform.position = new Vector3(x, y);
            }
        }
        // Two passes over one texture: walls use a non-walkable block with the normal run, and
        // floor uses a walkable block with the inverse run. Each block is kept out of the scene.
        foreach (var walkable in new[] { false, true })
        {
            var block = Prefab(new GameObject("Block", typeof(Block), typeof(BoxCollider), typeof(MeshRenderer)));
            block.GetComponent<Block>().walkable = walkable;
            var generation = new GameObject(walkable ? "Floor" : "Walls").AddComponent<MapGeneration>();
            (generation.parent, generation.block, generation.inverse) = (generation.transform, block, walkable);
            generation.target = new Sprite { texture = texture };
            typeof(MapGeneration).GetMethod("GenerateMap", All).Invoke(generation, null);
        }
        var manager = new GameObject("GameManager").AddComponent<GameManager>();
        manager.hitEffect = Prefab(new GameObject("HitEffect", typeof(ParticleSystem)));
        // The victory effect stays in the scene, so Screen shows [VICTORY] while it is active and
        // leaves it out of the hit-effect count.
        manager.victoryFx = new GameObject("VictoryEffect", typeof(ParticleSystem));
        manager.alternativeBall = Prefab(new GameObject("Ball", typeof(Ball), typeof(DOTweenAnimation)));
        var ui = new GameObject("UI").AddComponent<RS.UI>();
        ui.startPanel = new GameObject("StartPanel");
        ui.gameoverPanel = Inactive(new GameObject("GameOverPanel"));
        ui.levelText = new GameObject("LevelText").AddComponent<Text>();
        ui.timeCounter = new GameObject("TimeText", typeof(DOTweenAnimation)).AddComponent<Text>();
        ui.filler = new GameObject("Filler").AddComponent<Image>();
        ui.time = 30;
        BuildAudio();
    }

    static GameObject Place(string name, Vector3 position, Vector3 scale, Type type)
    {
        var gameObject = new GameObject(name, type, typeof(BoxCollider), typeof(MeshRenderer));
        (gameObject.transform.position, gameObject.transform.localScale) = (position, scale);
        return gameObject;
    }

    /// <summary>
    /// The player at the origin, with a door to the right and a book ahead, both within reach.
    /// </summary>
    static void BuildRoom(string scene)
    {
        BuildAudio();
        new GameObject("EventSystem", typeof(EventSystem));
        var player = new GameObject("Player", typeof(Player), typeof(Rigidbody), typeof(BoxCollider));
        var input = player.AddComponent<InputManager>();
        (input.rotator, input.moveSpeed, input.sensitivityX) = (Child("Rotator", player).transform, 50, 0.5f);
        // The door sits 0.4 to the right and the book 0.4 ahead. Screen calls the door open once
        // its renderer is off, and the book away once no active Book is found.
        Place("Door", new Vector3(0.4f, 0, 0), new Vector3(0.2f, 2, 1), typeof(Door));
        Place("Book", new Vector3(0, 0, 0.4f), new Vector3(0.2f, 0.2f, 0.2f), typeof(Book));
        var calculator = new GameObject("Calculator").AddComponent<Calculator>();
        var root = calculator.root = Inactive(new GameObject("Quiz"));
        calculator.questDisplayText = Child("Question", root).AddComponent<Text>();
        calculator.userAnswerText = Child("Answer", root).AddComponent<Text>();
        // Three marks, each with hidden Correct and Wrong children. Screen shows right, wrong or -
        // depending on which child is active.
        calculator.checkMarks = Enumerable.Range(0, 3).Select(i =>
        {
            var mark = Child("Mark" + i, root).AddComponent<CheckMark>();
            (mark.correct, mark.wrong) = (Inactive(Child("Correct", mark.gameObject)), Inactive(Child("Wrong", mark.gameObject)));
            return mark;
        }).ToList();
        calculator.quests = new[] { ("3 + 4", "7"), ("2 - 9", "-7"), ("6 x 7", "42"), ("81 / 9", "9") }.Select(q => new Quest { question = q.Item1, answer = q.Item2 }).ToList();
        var joystick = new GameObject("Joystick", typeof(UltimateJoystick));
        joystick.GetComponent<UltimateJoystick>().joystickName = nameof(Player);
        joystick.AddComponent<Image>().rect = new Rect(0, 0, 300, 300);
    }

    static string Active(GameObject gameObject, string text) => gameObject.activeInHierarchy ? text : "";

    /// <summary>
    /// The screen as text: for RS the texts, panels and grid ('#' wall, '.' floor, '*' painted,
    /// 'o' ball); for the room the player, door, book and quiz. Then ads, vibrations and sounds.
    /// </summary>
    public static string Screen()
    {
        var screen = new StringBuilder();
        var ui = Singleton<RS.UI>.instance;
        if (ui)
        {
            var manager = Singleton<GameManager>.instance;
            // Punches sum the DORestart counts of the active animations. Hit effects count the
            // active particle systems other than the victory effect, so the hit-effect prefab is
            // never counted.
            screen.AppendLine($"{ui.levelText.text}  time {ui.timeCounter.text}  filler {ui.filler.fillAmount:0.00}  left {manager.splatAvaiable}"
                + Active(ui.gameoverPanel, "  [GAME OVER]") + Active(manager.victoryFx, "  [VICTORY]")
                + $"  punches {UnityEngine.Object.FindObjectsOfType<DOTweenAnimation>().Sum(d => d.restarts)}"
                + $"  hit effects {UnityEngine.Object.FindObjectsOfType<ParticleSystem>().Count(p => p.gameObject != manager.victoryFx)}");
            var cells = new Dictionary<(int, int), char>();
            foreach (var block in UnityEngine.Object.FindObjectsOfType<Block>())
            {
                // Balls are written after blocks, so a ball overwrites its cell with 'o'. Empty
                // cells print as spaces.
                cells[(Mathf.RoundToInt(block.transform.position.x), Mathf.RoundToInt(block.transform.position.y))] = !block.walkable ? '#' : block.isSplat ? '*' : '.';
            }
            foreach (var ball in UnityEngine.Object.FindObjectsOfType<Ball>())
            {
                cells[(Mathf.RoundToInt(ball.transform.position.x), Mathf.RoundToInt(ball.transform.position.y))] = 'o';
            }
            for (int y = cells.Keys.Max(k => k.Item2); y >= cells.Keys.Min(k => k.Item2); y--)
            {
                for (int x = cells.Keys.Min(k => k.Item1); x <= cells.Keys.Max(k => k.Item1); x++) screen.Append(cells.GetValueOrDefault((x, y), ' '));
                screen.AppendLine();
            }
        }
        var player = Singleton<Player>.instance;
        if (player)
        {
            var p = player.transform.position;
            // Atan2(x, z) of the rotator's forward axis gives degrees: 0 faces +z, toward the
            // book, and 90 faces +x, toward the door.
            Vector3 facing = player.GetComponent<InputManager>().rotator.rotation * Vector3.forward;
            var calculator = Singleton<Calculator>.instance;
            screen.AppendLine($"player ({p.x:0.00}, {p.y:0.00}, {p.z:0.00}) facing {Math.Atan2(facing.x, facing.z) * 180 / Math.PI:0.0}  door {(UnityEngine.Object.FindObjectOfType<Door>().GetComponent<MeshRenderer>().enabled ? "closed" : "open")}  book {(UnityEngine.Object.FindObjectOfType<Book>() ? "on the table" : "away")}");
            screen.AppendLine(!calculator.root.activeSelf ? "quiz closed" : $"quiz: {calculator.questDisplayText.text} = {calculator.userAnswerText.text}_  marks "
                + string.Join(" ", calculator.checkMarks.Select(m => m.correct.activeSelf ? "right" : m.wrong.activeSelf ? "wrong" : "-")));
        }
        var source = Singleton<Audio>.instance.GetComponent<AudioSource>();
        screen.Append($"ads shown {InterstitialAd.shown}  vibrations {Handheld.vibrations}  sounds {string.Join(",", source.played.Select(c => c.name))}");
        source.played.Clear();
        return screen.ToString();
    }
}
