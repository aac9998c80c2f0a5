// The start: does the Unity engine's part for this game, as the README says.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using Game;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Text component that Screen reads into its line. The credits line and both end scenes hold their
/// messages in one.
/// </summary>
public sealed class Label : MonoBehaviour
{
    public string text;
}

public static class Program
{
    /// <summary>
    /// Every interaction goes through the frame loop. The load of scene 0 is posted, so it runs in
    /// the first frame, after Run has made the loop the thread's context. A background reader
    /// thread turns each console line into a posted click, so clicks run on the frame thread and
    /// not on the reader thread. When input ends, it posts Application.Quit, which ends Run.
    /// </summary>
    static void Main()
    {
        RegisterScenes();
        FrameLoop loop = new FrameLoop();
        loop.Post(() => SceneManager.LoadScene(0));
        new Thread(() =>
        {
            for (string line; (line = System.Console.ReadLine()) != null;)
            {
                // Declared inside the loop body, so each posted lambda captures its own line
                // rather than the latest one.
                string name = line.Trim();
                loop.Post(() => Type(name));
            }
            // Posted after every click already queued, so those clicks run first in the queue's
            // order.
            loop.Post(Application.Quit);
        }) { IsBackground = true }.Start();

        string shown = null;
        // Runs after each frame and prints the screen line only when it differs from the last one
        // printed. It returns false, so only Application.Quit ends this loop.
        loop.Run(() =>
        {
            string screen = Screen();
            if (screen != shown)
            {
                System.Console.WriteLine(shown = screen);
            }
            return false;
        });
    }

    /// <summary>
    /// Registers the scenes in build order: 0 menu, 1 Fish, 2 Muky, 3 Final, 4 victory, 5 lose.
    /// </summary>
    public static void RegisterScenes()
    {
        // The position in this list is the build index: LoadScene(i) calls the i-th builder. Each
        // call creates new objects, so reloading a scene starts it fresh.
        SceneManager.Register(MenuScene, () => BossScene("Fish"), () => BossScene("Muky"), () => BossScene("Final"),
            () => EndScene("You won: every boss is cooked!"), () => EndScene("You lost: you got cooked."));
    }

    /// <summary>
    /// Clicks the button of that name if it is on screen, else says that none is.
    /// </summary>
    public static bool Type(string name)
    {
        // Matches the exact GameObject name. If several buttons share it, the first one found is
        // clicked.
        Button button = Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.gameObject.name == name);
        if (button == null)
        {
            System.Console.WriteLine($"No button \"{name}\" is on screen.");
            return false;
        }
        // The listeners run synchronously before Type returns. A true result only means a button
        // was found, not that its listeners did anything.
        button.onClick.Invoke();
        return true;
    }

    /// <summary>
    /// One line of what the screen shows; the health icons by texture, from left to right.
    /// </summary>
    public static string Screen()
    {
        // The parts are joined by " | ". For example, the menu gives "scene 0 | buttons: Play
        // Credits Quit".
        List<string> parts = new List<string> { $"scene {SceneManager.GetActiveScene().buildIndex}" };
        parts.AddRange(Object.FindObjectsOfType<Label>().Select(label => label.text));
        parts.Add("buttons: " + string.Join(" ", Object.FindObjectsOfType<Button>().Select(b => b.gameObject.name)));
        // Menu and end scenes have neither panel under the root Canvas, so no icon rows are added
        // there.
        foreach (GameObject panel in new[] { "StartPlayerImages", "StartBossImages" }.Select(n => GameObject.Find("/Canvas/" + n)).Where(p => p != null))
        {
            // Ordering by local x makes the row read left to right, whatever order the children
            // were added in.
            IEnumerable<RawImage> icons = panel.GetComponentsInChildren<RawImage>().OrderBy(i => i.rectTransform.localPosition.x);
            parts.Add($"{panel.name}: " + string.Join(" ", icons.Select(i => i.texture.name)));
        }
        // The three boss parts appear only while a root object named "Boss pro" exists. They also
        // rely on Flash, a renderer under the model and a main camera, all of which the boss
        // scenes build.
        GameObject model = GameObject.Find("/Boss pro");
        if (model != null)
        {
            parts.Add("boss model: " + model.GetComponentInChildren<MeshRenderer>().material.GetTexture("_MainTex").name);
            parts.Add($"flash at {GameObject.Find("/Flash").transform.position}");
            parts.Add($"camera {Camera.main.transform.rotation}");
        }
        return string.Join(" | ", parts);
    }

    static GameObject[] MenuScene()
    {
        GameObject canvas = new GameObject("Canvas", typeof(RectTransform));
        GameObject menuPanel = Child(canvas, "Menu panel");
        GameObject creditsPanel = Child(canvas, "Credits panel");
        // The names given to these buttons are the words that Type and the console match.
        Button play = Child(menuPanel, "Play").AddComponent<Button>();
        Button credits = Child(menuPanel, "Credits").AddComponent<Button>();
        Button quit = Child(menuPanel, "Quit").AddComponent<Button>();
        Child(creditsPanel, "Credits line").AddComponent<Label>().text = "Credits: a game of chickens, made by its team.";
        Button back = Child(creditsPanel, "Back").AddComponent<Button>();
        // Hidden at first, so only the menu's buttons count as on screen until Credits is clicked.
        creditsPanel.SetActive(false);

        // Each key must match a field name on Menu exactly, or With finds no field.
        Menu menu = new GameObject("Menu").AddComponent<Menu>().With(("play", play), ("quit", quit), ("credits", credits),
            ("panel1", menuPanel), ("panel2", creditsPanel), ("quitCredits", back));
        return new[] { canvas, menu.gameObject };
    }

    static GameObject[] BossScene(string bossType)
    {
        GameObject camera = new GameObject("Main Camera", typeof(Camera));
        GameObject canvas = new GameObject("Canvas", typeof(RectTransform));
        Child(canvas, "StartPlayerImages");
        Child(canvas, "StartBossImages");
        Button shoot = Child(canvas, "Shoot").AddComponent<Button>();
        string[] names = { "Player spawner", "Boss spawner", "Player pistol grip", "Boss pistol grip", "Player flash point", "Boss flash point" };
        GameObject[] points = names.Select(name => new GameObject(name)).ToArray();
        // Example: i = 0 puts the player spawner at (0, 0.5, -10), i = 3 puts the boss pistol grip
        // at (0.5, 0.5, 9), and i = 5 puts the boss flash point at (0.5, 0.5, 8). Each pair is 1
        // nearer the middle than the pair before.
        for (int i = 0; i < points.Length; i++)
        {
            // The player's side at negative z, the boss's at positive z.
            points[i].transform.position = new Vector3(i < 2 ? 0 : 0.5f, 0.5f, (i % 2 == 0 ? -1 : 1) * (10 - i / 2));
        }
        // A 180° turn about y makes the boss spawner face back toward the player's side.
        points[1].transform.rotation = Quaternion.AngleAxis(180, new Vector3(0, 1, 0));
        GameObject flash = new GameObject("Flash", typeof(AudioSource));
        // Parked 100 below the floor, out of view until a shot moves it to a flash point.
        flash.transform.position = new Vector3(0, -100, 0);

        // Prefabs: out of the scene until instantiated.
        RawImage chicken = Icon("chicken");
        RawImage cooked = Icon("cooked");
        GameObject pistol = new GameObject("Pistol");

        // The factory's type is looked up by its full name in the assembly that holds Setup.
        // Health values are passed as byte because FieldInfo.SetValue does not narrow a boxed int
        // to a byte field; it throws instead.
        Component bossFactory = new GameObject("BossFactory").AddComponent(typeof(Setup).Assembly.GetType("Game.Entities.BossFactory")).With(
            ("spawner", points[1].transform), ("sprite1", chicken), ("sprite2", cooked),
            ("fishPrefab", BossModel("fish", true)), ("maxFishHealth", (byte)3),
            ("mukyPrefab", BossModel("muky", false)), ("maxMukyHealth", (byte)3),
            ("finalPrefab", BossModel("final", true)), ("maxFinalHealth", (byte)3));
        // If bossType is an enum field, With parses the string, so the names passed in
        // RegisterScenes must be that enum's member names.
        Setup setup = new GameObject("Setup").AddComponent<Setup>().With(
            ("bossFactory", bossFactory), ("bossType", bossType), ("spawner", points[0].transform),
            ("sprite1", chicken), ("sprite2", cooked),
            ("playerPistol", points[2].transform), ("bossPistol", points[3].transform), ("pistol", pistol),
            ("button", shoot), ("flashP", points[4].transform), ("flashB", points[5].transform), ("flash", flash), ("flashAudio", flash.GetComponent<AudioSource>()));
        // LoadScene broadcasts Awake and then Start in this root order, so the factory's calls
        // come before Setup's. The templates above are left out of the roots.
        return points.Concat(new[] { camera, canvas, flash, bossFactory.gameObject, setup.gameObject }).ToArray();
    }

    static GameObject[] EndScene(string text)
    {
        // The tests expect this scene to lead back to the menu about three seconds after it loads.
        GameObject canvas = new GameObject("Canvas", typeof(RectTransform), typeof(BackToMenu));
        canvas.AddComponent<Label>().text = text;
        return new[] { canvas };
    }

    /// <summary>
    /// A boss model whose child shows a texture of that name and plays four damage textures, mirrored or not.
    /// </summary>
    static GameObject BossModel(string name, bool flip)
    {
        GameObject model = new GameObject(name);
        GameObject mesh = new GameObject(name + " mesh");
        mesh.transform.SetParent(model.transform);
        Material material = mesh.AddComponent<MeshRenderer>().material = new Material();
        material.SetTexture("_MainTex", new Texture { name = name });
        Texture[] damage = Enumerable.Range(1, 4).Select(i => new Texture { name = $"{name} hurt {i}" }).ToArray();
        mesh.AddComponent<BossBehaviour>().With(("textures", damage), ("flip", flip));
        return model;
    }

    static RawImage Icon(string texture)
    {
        RawImage icon = new GameObject(texture, typeof(RectTransform)).AddComponent<RawImage>();
        icon.texture = new Texture { name = texture };
        return icon;
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name, typeof(RectTransform));
        child.transform.SetParent(parent.transform);
        return child;
    }

    /// <summary>
    /// Sets a script's serialized fields by name, as a scene file does; an enum field takes its value's name.
    /// </summary>
    static T With<T>(this T script, params (string name, object value)[] fields) where T : Component
    {
        foreach ((string name, object value) in fields)
        {
            FieldInfo field = script.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            field.SetValue(script, field.FieldType.IsEnum ? System.Enum.Parse(field.FieldType, (string)value) : value);
        }
        return script;
    }
}
