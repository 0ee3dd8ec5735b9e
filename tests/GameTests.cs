/*
 * Loads the game scenes through Program.Register and SceneManager.LoadScene, steps Engine.Frame by
 * hand, and checks the labels, fields and saved best score the scripts leave behind. A load takes
 * two frames: the first builds the scene at its end, the second runs Awake, Start and Update.
 * Engine.field, luoji.fenshu, luoji.stop, Time.deltaTime and PlayerPrefs.json are static or on
 * disk, so they carry from one test to the next.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class GameTests
{
    luoji rules;
    play player;

    static void Frames(int count) => Enumerable.Range(0, count).ToList().ForEach(_ => Engine.Frame());

    static T Find<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();

    void Game()
    {
        Program.Register();
        SceneManager.LoadScene("001");
        Frames(2);
        rules = Find<luoji>("suniu");
        player = Find<play>("player");
    }

    GameObject[] Runes() => rules.fuwenji.SelectMany(prefab => GameObject.FindGameObjectsWithTag(prefab.tag)).ToArray();

    /// <summary>
    /// Input.down is cleared at the end of the frame, so GetKeyDown sees the key only in that one
    /// frame's Update.
    /// </summary>
    static void Press(KeyCode key)
    {
        Engine.Press(key);
        Frames(1);
    }

    [Fact]
    public void MenuShowsBestScoreAndOpensEachScene()
    {
        PlayerPrefs.SetInt("maxGrade", 7);
        Game();
        rules.Menu();
        Frames(2);
        var menu = Find<startjb>("menu");
        var quit = false;
        // Main's handler that exits the process is never attached here, so quitting only sets the
        // flag.
        Application.quitting += () => quit = true;
        menu.Exit();
        Assert.Equal(("7", true), (menu.maxgrade.text, quit));
        menu.Jiaocsc();
        Frames(1);
        Find<startjb1>("tutorial").Menu();
        Frames(1);
        Find<startjb>("menu").Strt();
        Frames(1);
        Assert.NotNull(GameObject.Find("suniu"));
    }

    [Fact]
    public void NewRoundStartsFromScratch()
    {
        System.IO.File.Delete("PlayerPrefs.json");
        // A leftover score, to check that a new round still shows 0.
        luoji.fenshu = 5;
        Game();
        Assert.Equal(("0", "3", 0f, 0f), (rules.dfb.text, rules.bsb.text, player.transform.position.x, player.transform.position.y));
        // ±2.8125 equals ±540 × 10 / 1920 and −5 equals −960 × 10 / 1920, half the stub screen's
        // width and height as mapped by its camera.
        Assert.Equal((4.5f, -5f, -2.8125f, 2.8125f), (rules.wallup.position.y, rules.walldown.position.y, rules.wallleft.position.x, rules.wallright.position.x));
        Assert.True(PlayerPrefs.HasKey("maxGrade"));
        Assert.Single(Runes());
    }

    [Fact]
    public void RuneSpawnsOnTheFarSideOfThePlayer()
    {
        Game();
        foreach (var (x, y) in new[] { (1.5f, 1.5f), (-1.5f, 1.5f), (1.5f, -1.5f), (-1.5f, -1.5f) })
        {
            Object.Destroy(Runes().Single());
            player.transform.position = new Vector3(x, y, 0);
            rules.Create();
            var rune = Runes().Single().transform.position;
            // For a player at (1.5, 1.5) the rune needs x < 1.5 and y < 1.5; at (−1.5, 1.5) it
            // needs x > −1.5 and y < 1.5.
            Assert.True(rune.x * x < x * x && rune.y * y < y * y);
        }
        // here Create asks for Random.Range(25, 22)
        player.transform.position = new Vector3(0.5f, 1.5f, 0);
        // Passes as long as Create doesn't throw; the stub's Range sorts its bounds, whereas
        // System.Random.Next throws when the minimum exceeds the maximum.
        rules.Create();
    }

    [Fact]
    public void LaunchSpendsAStepAndGoesBackwards()
    {
        Game();
        rules.Stop();
        Press(KeyCode.Space);
        Assert.Equal(3, rules.bushu);
        luoji.stop = false;
        Press(KeyCode.Space);
        var angle = player.transform.eulerAngles.z;
        Frames(5);
        Press(KeyCode.Space);
        Assert.Equal((2, false, angle), (rules.bushu, player.qiu.activeSelf, player.transform.eulerAngles.z));
        Frames(60);
        player.transform.eulerAngles = new Vector3(0, 0, 180);
        // deltaTime is static, so it is put back to 1/60 after this launch for the other tests.
        Time.deltaTime = 1 / 30f;
        player.Chumo();
        Frames(2);
        Time.deltaTime = 1 / 60f;
        // At 180°, transform.right is (−1, 0), so a velocity.x of +5 runs against it.
        Assert.Equal((1, 5f), (rules.bushu, System.MathF.Round(player.playrig.velocity.x)));
    }

    [Fact]
    public void HittingARuneGivesStepsAndScore()
    {
        // Each case: which prefab is copied, the steps and score it adds, and what it adds to
        // rotavalue on top of 100.
        foreach (var (index, steps, score, spin) in new[] { (0, 1, 1, 5), (1, 2, 1, 5), (2, 2, 0, 0) })
        {
            Game();
            Object.Destroy(Runes().Single());
            var rune = Object.Instantiate(rules.fuwenji[index], new Vector3(-2, 0, 0), Quaternion.identity);
            Press(KeyCode.Space);
            Frames(20);
            // within the cooldown
            Press(KeyCode.Space);
            Assert.Equal((2 + steps, score, 100 + spin, 0f), (rules.bushu, luoji.fenshu, player.rotavalue, player.playrig.velocity.x));
            Assert.NotEqual(rune, Runes().Single());
        }
    }

    [Fact]
    public void HittingAWallWithNoStepsLeftEndsTheRound()
    {
        PlayerPrefs.SetInt("maxGrade", 1);
        Game();
        rules.bushu = 1;
        luoji.fenshu = 2;
        Press(KeyCode.Space);
        Frames(40);
        Assert.Equal((0f, true, true, false), (player.playrig.velocity.x, player.isrota, rules.loseobj.activeSelf, rules.chumoping.activeSelf));
        luoji.fenshu = 1;
        rules.IsWin();
        // A round ending on 1 after a best of 2 leaves 2 saved, so the lower score does not
        // replace the best.
        Assert.Equal(2, PlayerPrefs.GetInt("maxGrade"));
        rules.Too();
        Frames(2);
        Assert.Equal((false, 3), (luoji.stop, Find<luoji>("suniu").bushu));
    }

    [Fact]
    public void PauseFreezesAndContinueCountsDown()
    {
        Game();
        Press(KeyCode.Escape);
        var angle = player.transform.eulerAngles.z;
        Frames(10);
        Assert.Equal((true, false, angle), (rules.stopobj.activeSelf, rules.chumoping.activeSelf, player.transform.eulerAngles.z));
        rules.Continue();
        var counts = "";
        var frames = 0;
        // Capped at 300 frames so a countdown that never ends fails the test instead of hanging
        // it.
        for (; luoji.stop && frames < 300; frames++)
        {
            Frames(1);
            // Each change of the countdown text is appended once, so 210 means the label showed 2,
            // 1 and 0 in turn.
            if (rules.timerss.activeSelf && !counts.EndsWith(rules.timers.text)) counts += rules.timers.text;
        }
        // 160 to 180 frames at 1/60 s is about 2.7 to 3 seconds.
        Assert.Equal(("210", true), (counts, frames is > 160 and < 180));
    }
}
