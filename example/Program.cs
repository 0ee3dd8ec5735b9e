// Does the engine's part: builds the scenes, runs the frames and turns typed lines into key presses and button clicks.
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Builds the status line of the scene built last; each scene builder replaces it, and Main
    /// compares the delegate itself to notice that a new scene was built.
    /// </summary>
    static Func<string> screen;
    /// <summary>
    /// Each entry is a typed word, the object that must be active for the word to count, and the
    /// method it calls.
    /// </summary>
    static (string word, GameObject panel, Action click)[] buttons;

    /// <summary>
    /// Runs about sixty frames a second while a console line is read on a worker task, so frames
    /// keep running while the program waits for input.
    /// </summary>
    public static async Task Main()
    {
        Register();
        Application.quitting += () => Environment.Exit(0);
        SceneManager.LoadScene("start");
        var tick = new PeriodicTimer(TimeSpan.FromSeconds(1 / 60.0));
        var read = Task.Run(Console.ReadLine);
        string last = null;
        while (await tick.WaitForNextTickAsync())
        {
            if (read.IsCompleted)
            {
                // ReadLine gives null when input ends, which ends the program.
                if (read.Result == null) return;
                Type(read.Result.Trim());
                read = Task.Run(Console.ReadLine);
            }
            // Engine.Frame runs a scene builder when a load is pending, and that builder assigns a
            // new screen, which the check below sees.
            var drawn = screen;
            Engine.Frame();
            var shown = screen();
            // a scene loaded in this frame is drawn once its scripts have run
            if (screen == drawn && shown != last) Console.WriteLine(last = shown);
        }
    }

    public static void Register()
    {
        Engine.scenes["start"] = Menu;
        Engine.scenes["001"] = Game;
        Engine.scenes["002"] = Tutorial;
    }

    static void Type(string word)
    {
        // A word with no match yields the default tuple, whose click is null; matching only active
        // panels lets the two menu words in Game resolve to whichever panel is shown.
        var button = buttons.FirstOrDefault(b => b.word == word && b.panel.activeSelf);
        // An empty line reprints the status even when unchanged, with the player's angle plus 180
        // wrapped below 360; for instance z = 270 shows 90°.
        if (word == "") Console.WriteLine(screen() + (GameObject.Find("player") is { } player ? $"  facing {(player.transform.eulerAngles.z + 180) % 360:0}°" : ""));
        else if (word == "space") Engine.Press(KeyCode.Space);
        else if (word == "back") Engine.Press(KeyCode.Escape);
        else if (button.click != null) button.click();
        else Console.WriteLine($"no button '{word}' here");
    }

    static void Menu()
    {
        var menu = new GameObject("menu").AddComponent<startjb>();
        menu.maxgrade = Text("maxgrade");
        screen = () => "menu  best " + menu.maxgrade.text;
        buttons = [("start", menu.gameObject, menu.Strt), ("tutorial", menu.gameObject, menu.Jiaocsc), ("exit", menu.gameObject, menu.Exit)];
    }

    static void Tutorial()
    {
        var page = new GameObject("tutorial").AddComponent<startjb1>();
        screen = () => "tutorial";
        buttons = [("menu", page.gameObject, page.Menu)];
    }

    static void Game()
    {
        // The rules script's fields are wired here, before its Awake and Start run in the next
        // frame.
        var rules = new GameObject("suniu").AddComponent<luoji>();
        var player = new GameObject("player").AddComponent<play>();
        var body = player.gameObject.AddComponent<Rigidbody2D>();
        player.gameObject.AddComponent<BoxCollider2D>();
        player.qiu = new GameObject("qiu");
        rules.player = player.gameObject;
        // Walls are thin boxes, 6 by 0.2 across and 0.2 by 10 up the sides; their positions are
        // left to the scripts.
        rules.wallup = Solid("wallup", 6, 0.2f).transform;
        rules.walldown = Solid("walldown", 6, 0.2f).transform;
        rules.wallleft = Solid("wallleft", 0.2f, 10).transform;
        rules.wallright = Solid("wallright", 0.2f, 10).transform;
        rules.dfb = Text("dfb");
        rules.bsb = Text("bsb");
        rules.timerss = new GameObject("timerss");
        rules.timers = Text("timers");
        rules.stopobj = new GameObject("stopobj");
        rules.loseobj = new GameObject("loseobj");
        rules.chumoping = new GameObject("chumoping");
        // Solid tags each object with its own name, which is how the status line finds the copies
        // of each rune.
        rules.fuwenji = [Solid("fushione"), Solid("fushitwo"), Solid("fushi")];
        // the runes are prefabs, kept off the field
        foreach (var prefab in rules.fuwenji) GameObject.Destroy(prefab);
        // The status line and the button words both depend on which of these panels is active.
        foreach (var panel in new[] { rules.timerss, rules.stopobj, rules.loseobj }) panel.SetActive(false);
        screen = () =>
        {
            var shown = $"score {rules.dfb.text}  steps {rules.bsb.text}";
            if (rules.timerss.activeSelf) shown += "  countdown " + rules.timers.text;
            if (rules.stopobj.activeSelf) shown += "  [paused]";
            if (rules.loseobj.activeSelf) shown += "  [game over]";
            if (rules.chumoping.activeSelf) shown += "  [touch]";
            // The prefabs are off the field, so a tag search finds only the copies placed in play.
            foreach (var prefab in rules.fuwenji)
                foreach (var rune in GameObject.FindGameObjectsWithTag(prefab.tag)) shown += $"  {prefab.tag} at {At(rune)}";
            // The position shows only at rest; otherwise the text would change on every frame of
            // movement and Main would print a line for each.
            if (body.velocity.x == 0 && body.velocity.y == 0) shown += "  player at " + At(player.gameObject);
            return shown;
        };
        buttons =
        [
            ("touch", rules.chumoping, player.Chumo), ("pause", rules.chumoping, rules.Stop),
            ("continue", rules.stopobj, rules.Continue), ("menu", rules.stopobj, rules.Menu), ("exit", rules.stopobj, rules.Exit),
            ("again", rules.loseobj, rules.Too), ("menu", rules.loseobj, rules.Menu),
        ];
    }

    static Text Text(string name) => new GameObject(name).AddComponent<Text>();

    static GameObject Solid(string name, float width = 1, float height = 1)
    {
        var solid = new GameObject(name) { tag = name };
        solid.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
        return solid;
    }

    /// <summary>
    /// Up to two decimals with trailing zeros dropped: 1.5 prints as 1.5 and 2.0 as 2.
    /// </summary>
    static string At(GameObject thing) => $"({thing.transform.position.x:0.##}, {thing.transform.position.y:0.##})";
}
