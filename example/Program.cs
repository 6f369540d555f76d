// The example: lays out Level1 and runs the game's frames from commands, typed or piped.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

// Lines are read until input ends or a command makes the game quit.
Game.Start();
string line;
while (!Game.quit && (line = Console.ReadLine()) != null)
{
    Game.Run(line);
}

public static class Game
{
    /// <summary>
    /// Set through Application.quitting in the static constructor; Start clears it so a new game
    /// can run.
    /// </summary>
    public static bool quit;
    const string usage = "commands: right N, left N, wait N, key Space|S|Escape, click X Y, scroll D, send OBJECT METHOD, show";

    static Game()
    {
        Application.quitting += () => quit = true;
    }

    /// <summary>
    /// Static engine state outlives a game, so time, time scale and held direction are reset before
    /// Level1, build index 0, is laid out through Level.Lay.
    /// </summary>
    public static void Start()
    {
        quit = false;
        Time.time = 0;
        Time.timeScale = 1;
        Input.horizontal = 0;
        Engine.scenes = new[] { "Level1", "Level2" };
        Engine.build = Level.Lay;
        Engine.Load(0);
    }

    public static void Run(string line)
    {
        // Empty entries are dropped, so runs of spaces are harmless; a blank line gives null from
        // FirstOrDefault and lands on the usage text.
        var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        int n = 1;
        float x = 0, y = 0;
        switch (w.FirstOrDefault())
        {
            // The when clause guards all three words, so a count that is not a number falls
            // through to the usage text. The direction stays in Input.horizontal for later
            // commands: after "right 5", a "key Space" frame still moves right until a "wait".
            case "right" or "left" or "wait" when w.Length == 1 || int.TryParse(w[1], out n):
                Input.horizontal = w[0] == "right" ? 1 : w[0] == "left" ? -1 : 0;
                for (int i = 0; i < n && !quit; i++)
                {
                    Engine.Frame();
                }
                return;
            // Enum.TryParse also accepts numbers such as "7", which IsDefined then rejects.
            case "key" when w.Length == 2 && Enum.TryParse<KeyCode>(w[1], out var key) && Enum.IsDefined(key):
                Input.key = key;
                break;
            case "click" when w.Length == 3 && float.TryParse(w[1], out x) && float.TryParse(w[2], out y):
                Input.click = true;
                Input.mousePosition = new Vector3(x, y);
                break;
            case "scroll" when w.Length == 2 && float.TryParse(w[1], out x):
                Input.scroll = x;
                break;
            // Every word between the first and the last is the object's name, so "send Main Camera
            // M" finds "Main Camera" and calls M.
            case "send" when w.Length >= 3:
                var name = string.Join(" ", w[1..^1]);
                var obj = GameObject.Find(name);
                // A missing object or method prints a note and runs no frame.
                if (obj == null || !obj.SendMessage(w[^1]))
                {
                    Console.WriteLine("no " + w[^1] + " on an active " + name);
                    return;
                }
                if (quit) return;
                break;
            case "show":
                Show();
                return;
            default:
                Console.WriteLine(usage);
                return;
        }
        // Key, click, scroll and send each run one frame, because the engine clears presses,
        // clicks and scrolls at the end of every frame.
        Engine.Frame();
    }

    static void Show()
    {
        Console.WriteLine($"timeScale {Time.timeScale}, scene {SceneManager.GetActiveScene().name}");
        // Only active objects are listed; for behaviours, the public fields declared on their own
        // type that are primitive, enum or string are printed.
        foreach (var obj in GameObject.all.Where(g => g.activeSelf))
        {
            var text = obj.name + " " + (Vector2)obj.transform.position;
            var rb = obj.GetComponent<Rigidbody2D>();
            if (rb != null) text += " v" + rb.velocity;
            foreach (var c in obj.GetComponents<Component>())
            {
                var fields = c is MonoBehaviour ? c.GetType().GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.DeclaredOnly) : new System.Reflection.FieldInfo[0];
                foreach (var f in fields.Where(f => f.FieldType.IsPrimitive || f.FieldType.IsEnum || f.FieldType == typeof(string)))
                {
                    text += $" {f.Name}={Plain(f.GetValue(c))}";
                }
                if (c is SpriteRenderer r && r.sprite != null) text += " sprite=" + r.sprite.name;
                if (c is Renderer m && m.material.offsets.Count > 0) text += " offset=" + m.material.GetTextureOffset("_MainTex");
                if (c is Animator a) text += string.Concat(a.parameters.Select(p => $" {p.Key}={Plain(p.Value)}"));
                if (c is Camera cam) text += " orthographicSize=" + cam.orthographicSize;
            }
            Console.WriteLine(text);
        }
    }

    /// <summary>
    /// Floats print with up to three decimals, so 0.1f shows as 0.1 and 1.23456f as 1.235.
    /// </summary>
    static object Plain(object value) => value is float v ? v.ToString("0.###") : value;
}
