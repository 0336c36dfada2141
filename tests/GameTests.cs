/*
 * Drives the game from start to finish through its console player. Each test resets it with Fresh,
 * feeds it typed commands through Run, and reads the screen back through Line and the captured
 * console output, checking the keys saved with ES2 as it goes. Persistence values, engine objects,
 * environment settings and Application.hasQuit live in process-wide static state, so whatever one
 * test leaves behind is still there for the next. The assembly attribute makes xUnit run the tests
 * one at a time, and Fresh or explicit assignments set back the state a test depends on.
 */
using System;
using System.IO;
using System.Linq;
using LanneRen;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the console player on empty storage and drives it with typed commands.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Zeroes the four Persistence values, points LANNEREN_DATA at a new folder named with a fresh
    /// Guid so storage starts empty, and sets LANNEREN_SERVER, where the default null clears it so
    /// the stub WWW reads server/ beside the program. It then starts the player and returns
    /// everything the start printed.
    /// </summary>
    static string Fresh(string server = null)
    {
        Persistence.duit.Value = Persistence.pekaTertinggi.Value = Persistence.currentShirtMen.Value = Persistence.currentShirtWomen.Value = 0;
        Environment.SetEnvironmentVariable("LANNEREN_DATA", Path.Combine(Path.GetTempPath(), "lanneren-" + Guid.NewGuid()));
        Environment.SetEnvironmentVariable("LANNEREN_SERVER", server);
        return Capture(Program.Start);
    }

    /// <summary>
    /// Redirects Console.Out to a StringWriter for the length of the action; the finally block puts
    /// the real writer back even when the action throws, so a failing test does not swallow the
    /// output of later ones.
    /// </summary>
    static string Capture(Action action)
    {
        StringWriter output = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    /// <summary>
    /// Executes the commands in order and returns their combined printed output.
    /// </summary>
    static string Run(params string[] commands)
    {
        return Capture(() => Array.ForEach(commands, Program.Execute));
    }

    /// <summary>
    /// Returns the first screen line that begins with the name followed by ": ", or null when
    /// nothing of that name is shown, which the tests use to check that a panel has closed.
    /// </summary>
    static string Line(string name)
    {
        return Program.Look().Split('\n').FirstOrDefault(line => line.StartsWith(name + ": "));
    }

    /// <summary>
    /// Taps the chat at most ten times and stops as soon as the screen contains the text, returning
    /// what the taps printed; if the text never appears, the caller's next assertion is what fails.
    /// </summary>
    static string TapUntil(string shown)
    {
        string output = "";
        for (int i = 0; i < 10 && !Program.Look().Contains(shown); i++)
        {
            output += Run("click chat");
        }
        return output;
    }

    /// <summary>
    /// Taps to the story's option, takes the given choice and taps on to the game-over panel.
    /// </summary>
    static string PlayTo(int choice)
    {
        return TapUntil("option 0") + Run("click option " + choice) + TapUntil("udahan");
    }

    [Fact]
    public void Loading_FirstStartCopiesAndDownloads_SecondStartDoesNeither()
    {
        Assert.Contains("local0001", Fresh());
        // Checked partway through loading, before the download has finished, and again after a
        // further second, once the save count has reached 4.
        Run("wait 0.04", "wait 0.04");
        Assert.Equal("loading: 1/2", Line("loading"));
        Assert.Contains("cloud0003", Run("wait 1"));
        Assert.Equal(4, ES2.Load<int>("Saved/count"));
        Assert.Equal("mainkan: - MAINKAN -", Line("mainkan"));
        Assert.Contains("scene: Main Menu", Run("click mainkan"));

        // On a second start with the same storage, nothing is copied or fetched, and the menu is
        // ready after one short wait.
        string again = Capture(Program.Start) + Run("wait 0.04");
        Assert.DoesNotContain("local", again);
        Assert.DoesNotContain("cloud", again);
        Assert.Equal("mainkan: - MAINKAN -", Line("mainkan"));

        // Stopped after a file was stored but before the count was raised.
        ES2.Save(1, "Saved/count");
        Assert.Contains("Count Saved : 2", Capture(Program.Start));
        Run("wait 1");
        Assert.Equal(4, ES2.Load<int>("Saved/count"));
        Assert.Equal("mainkan: - MAINKAN -", Line("mainkan"));
    }

    [Fact]
    public void Loading_FailingServer_IsRetriedOrSkipped()
    {
        // Builds a private server folder holding every story except the one whose file ends in
        // 0003.json. The host folder exists but that file does not, so the stub WWW answers 404
        // for it and only three stories get saved.
        string server = Path.Combine(Path.GetTempPath(), "lanneren-server-" + Guid.NewGuid());
        string stories = Path.Combine(server, "lanneren.example", "Chronologies");
        Directory.CreateDirectory(stories);
        foreach (string file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "server", "lanneren.example", "Chronologies")))
        {
            if (!file.EndsWith("0003.json"))
            {
                File.Copy(file, Path.Combine(stories, Path.GetFileName(file)));
            }
        }
        Fresh(server);
        Assert.Contains("error : 404 Not Found", Run("wait 1"));
        Assert.Equal(3, ES2.Load<int>("Saved/count"));
        File.Copy(Path.Combine(AppContext.BaseDirectory, "server", "lanneren.example", "Chronologies", "chronology-0003.json"), Path.Combine(stories, "chronology-0003.json"));
        // Once the file is in place, the retry fetches it and the count reaches 4.
        Run("click coba lagi", "wait 1");
        Assert.Equal(4, ES2.Load<int>("Saved/count"));
        Assert.Equal("mainkan: - MAINKAN -", Line("mainkan"));

        // The host folder is missing under this server path, so WWW reports an unresolvable host
        // rather than a 404.
        Fresh(Path.Combine(server, "missing"));
        Assert.Contains("Cannot resolve destination host", Run("wait 1"));
        Assert.Contains("scene: Main Menu", Run("click lewat aja"));

        // Skipping after a single short wait leaves only the two stories stored by then.
        Fresh();
        Run("wait 0.04");
        Assert.Contains("scene: Main Menu", Run("click lewat aja", "wait 1"));
        Assert.Equal(2, ES2.Load<int>("Saved/count"));
    }

    [Fact]
    public void MainMenu_PromptsAndTransitionLeadToTheirScenes()
    {
        Fresh();
        Run("wait 1", "click mainkan");
        Run("click credit");
        Assert.Equal("credit: Credit", Line("credit"));
        Run("key escape");
        Assert.Null(Line("credit"));
        Assert.Contains("open: https://store.line.me/", Run("click line"));

        // Escape on the quit prompt closes it without quitting; hasQuit is static and is cleared
        // after the real quit, so the rest of the run does not see a quit player.
        Assert.DoesNotContain("quit", Run("click keluar", "key escape"));
        Assert.Null(Line("seriusan"));
        Run("key escape");
        Assert.Contains("quit", Run("click iya"));
        Application.hasQuit = false;
        Run("click enggak");
        Assert.Null(Line("seriusan"));

        string output = Run("click cerita kronologi", "key escape", "wait 1.1");
        Assert.Contains("scene: Change Scene", output);
        Assert.NotEqual("word: ", Line("word"));
        Assert.Contains("scene: Create Chronology", Run("wait 2"));
    }

    [Fact]
    public void MainGame_StoryPlayedToWin_IsRecordedAndKept()
    {
        Fresh();
        Run("wait 1", "click mainkan", "click mainkan", "wait 3.1");
        string first = Line("by");
        Assert.DoesNotContain("Bubble", Run("click chat 30 0"));
        Assert.Contains("delay: Pencet untuk lanjut...", Run("wait 2", "look"));
        TapUntil("option 0");
        Assert.Contains("delay: Pilih untuk lanjut...", Run("wait 2", "look"));

        Assert.Contains("sound: Win", PlayTo(0));
        Assert.True(Persistence.peka.Value > 0);
        Assert.Equal("duit: DUIT : " + Persistence.peka.Value, Line("duit"));
        Assert.Equal("peka tertinggi: Peka tertinggi loe : " + Persistence.peka.Value, Line("peka tertinggi"));
        Assert.Equal(1, ES2.Load<int>("Played/count"));
        // Restarting the same story and winning it again does not raise Played/count, so one story
        // is counted once however often it is won.
        ChatPresenter.Instance.Restart(true);
        PlayTo(0);
        Assert.Equal(1, ES2.Load<int>("Played/count"));
        Run("click lanjut");
        Assert.NotEqual(first, Line("by"));

        int duit = Persistence.duit.Value;
        // The values in memory are zeroed after a restart, so equal values after reaching the menu
        // show they were loaded back from storage rather than kept in memory.
        Capture(Program.Start);
        Persistence.duit.Value = Persistence.pekaTertinggi.Value = 0;
        Run("wait 1", "click mainkan");
        Assert.Equal(duit, Persistence.duit.Value);
        Assert.Equal(duit, Persistence.pekaTertinggi.Value);
    }

    [Fact]
    public void MainGame_LossWithHint_ReplaysTheStory_UntilNoLivesAreLeft()
    {
        Fresh();
        // With this seed a new draw would open another story than the one that was lost.
        Random.InitState(2);
        Run("wait 1", "click mainkan", "click mainkan", "wait 3.1");
        string story = Line("by");
        Assert.Contains("sound: Lose", PlayTo(1));
        // The value after one loss is 2; after the third loss it is 0, and the buttons no longer
        // include ulangin.
        Assert.Equal("nyawa: NYAWA : 2", Line("nyawa"));

        Assert.Contains("ad: rewarded video", Run("click hint"));
        Assert.NotEqual("hint: ", Line("hint"));
        Assert.Equal("buttons: chat, udahan, ulangin", Line("buttons"));
        Run("key escape");
        Assert.Null(Line("hint"));
        Run("click ulangin");
        Assert.Equal(story, Line("by"));

        PlayTo(1);
        Run("click ulangin");
        PlayTo(1);
        Assert.Equal("nyawa: NYAWA : 0", Line("nyawa"));
        Assert.Equal("buttons: chat, udahan", Line("buttons"));
        Assert.Contains("scene: Main Menu", Run("click udahan", "click iya", "wait 3.1"));
    }

    [Fact]
    public void MainGame_EveryStoryPlayed_ShowsTheAllPlayedView()
    {
        Fresh();
        Run("wait 1");
        // A played count of 4 matches the number of stories stored during loading, so no unplayed
        // story is left to draw.
        ES2.Save(4, "Played/count");
        Assert.Contains("All chronologies have been played", Run("click mainkan", "click mainkan", "wait 3.1"));
        Assert.Contains("open: https://play.google.com/", Run("click boleh"));
        Assert.Contains("scene: Main Menu", Run("click udahan", "click iya", "wait 3.1"));
    }

    [Fact]
    public void ReplayMenu_PlaysAPlayedStoryWithoutScoring()
    {
        Fresh();
        Run("wait 1");
        // Marks the story with id 2 as played, which is what makes its replay button appear in the
        // replay menu.
        ES2.Save(true, "Played/chronology_2");
        ES2.Save(1, "Played/count");
        Run("click mainkan", "click main ulang", "key escape", "click main ulang");
        Assert.Equal("buttons: balik, replay 2", Line("buttons"));

        Run("click replay 2", "wait 3.1");
        Assert.Equal("by: Kiki", Line("by"));
        PlayTo(0);
        Assert.Equal("buttons: chat, udahan, ulangin", Line("buttons"));
        // Winning a replay leaves duit at 0 and Played/count at 1, so the replay scores nothing.
        Assert.Equal("duit: DUIT : 0", Line("duit"));
        Assert.Equal(1, ES2.Load<int>("Played/count"));
        Run("click ulangin");
        Assert.Equal("by: Kiki", Line("by"));

        Run("key escape", "click iya", "wait 3.1");
        Assert.Equal(9999, ReplayMenuPresenter.replayId);
    }

    [Fact]
    public void ShirtMenu_BuysALockedShirtThatIsWornInTheGame()
    {
        // The shirt arrays are set before Fresh, which zeroes only the four Persistence values and
        // leaves these arrays as given here.
        Persistence.menShirtSave = new[] { true, false, false, false, false, false, false, false };
        Persistence.womenShirtSave = new[] { true, false, false, false, false, false, false };
        Fresh();
        Run("wait 1", "click mainkan");
        Persistence.duit.Value = 10;
        ShirtMenuPresenter.Instance.menScrollSnap.currentPage = 2;
        Run("click shirt");
        Assert.Equal(0, ShirtMenuPresenter.Instance.menScrollSnap.currentPage);
        Assert.Equal("harga: HARGA : 6", Line("harga"));

        // With 10 in duit and a price of 6, the purchase leaves 4 and raises the price to 8, and
        // the saved arrays then hold three owned shirts: the two starting ones plus the new one.
        Run("click cabinet", "key escape", "wait 2");
        Assert.Equal("harga: HARGA : 8", Line("harga"));
        Assert.Equal(4, Persistence.duit.Value);
        Assert.Equal(3, ES2.LoadArray<bool>("Persistence/menShirtSave").Concat(ES2.LoadArray<bool>("Persistence/womenShirtSave")).Count(owned => owned));

        Persistence.menShirtSave = Enumerable.Repeat(true, 8).ToArray();
        Persistence.womenShirtSave = Enumerable.Repeat(true, 7).ToArray();
        // With every shirt already owned, tapping the cabinet plays no animation.
        Assert.DoesNotContain("animation", Run("click cabinet"));

        Persistence.currentShirtMen.Value = 1;
        Run("key escape", "click mainkan", "wait 3.1", "click chat");
        ExpressionView expression = Object.FindObjectOfType<ExpressionView>();
        Assert.Equal("normal", expression.menShirt.sprite.name);
        Assert.False(expression.womenShirt.gameObject.activeSelf);
    }

    [Fact]
    public void CreateChronology_BuildsAndDeletesBranches()
    {
        Fresh();
        Run("wait 1", "click mainkan", "click cerita kronologi", "wait 3.1");
        CreatePresenter create = CreatePresenter.Instance;
        SubCreatePresenter root = create.currentSubCreate;
        ChatView chat = Object.FindObjectOfType<ChatView>();
        chat.ChatText("men", "Halo", true);
        CreateOptionItemView option = chat.CreateOption("men", new[] { "A", "B" }, true);
        option.InitializeSubCreate(2, root);
        // Branch ids join the parent's id with the branch index: the root's two branches are "0"
        // and "1", and three branches under "1" are "10", "11" and "12".
        Assert.Equal(new[] { "0", "1" }, option.subCreatePresenter.Select(branch => branch.id));

        chat.ChatNarator("Di cabang nol", false, option.subCreatePresenter[0]);
        create.currentSubCreate = option.subCreatePresenter[1];
        CreateOptionItemView inner = chat.CreateOption("women", new[] { "C", "D", "E" }, true);
        inner.InitializeSubCreate(3, create.currentSubCreate);
        Assert.Equal(new[] { "10", "11", "12" }, inner.subCreatePresenter.Select(branch => branch.id));
        Assert.Equal(2, root.children.Count);
        Assert.Single(option.subCreatePresenter[0].children);

        option.ShowDelete();
        Run("click x");
        Assert.Same(root, create.currentSubCreate);
        Assert.Single(root.children);
        // Deleting the outer option removes the whole subtree: destroyed engine objects convert to
        // false through the stub's bool operator, the current branch falls back to the root, and
        // the narrator line disappears from the screen.
        Assert.False(inner);
        Assert.False(option.subCreatePresenter[0]);
        Assert.Null(Line("narator"));
    }
}
