// One test for each job of the game, through src/'s scripts on the scenes that example/ builds,
// then the rules those jobs rest on. The engine stand-in is static, so the tests run one at a time.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The engine, PlayerPrefs and AdManager.Instance are static and carry over from test to test. Each
/// test therefore sets the stored keys it reads and restarts through Host.Start.
/// </summary>
public class GameTests
{
    private static T Script<T>(string holder) where T : Component
    {
        // Find returns only active objects, so a holder that is inactive or absent makes this
        // throw a NullReferenceException.
        return GameObject.Find(holder).GetComponent<T>();
    }

    private static Text Cell(int i)
    {
        return Script<Text>("Text " + i);
    }

    private static int[] Filled()
    {
        // The indexes of the cells that show a number, in ascending order; an emptied cell drops
        // out.
        return Enumerable.Range(0, 16).Where(i => Cell(i).text != "").ToArray();
    }

    private static GameManagerC Game(int level)
    {
        // The menu's stored level picks the round: 0 Easy, 1 Medium, 2 Hard.
        PlayerPrefs.SetInt("DifficultyLevel", level);
        Host.Start(1);
        var game = Script<GameManagerC>("GameManager");
        // Replaces the dealt target, so a test's own combination reaches the target only where the
        // test sets Answer itself.
        game.Answer = 9999;
        return game;
    }

    private static string Output(Action action)
    {
        var before = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            // Restored in finally, so a throwing action still leaves the console as it was for
            // later tests.
            Console.SetOut(before);
        }
        return output.ToString();
    }

    [Fact]
    public void MenuOpensOnTheStoredLevel()
    {
        // Level 1 reads its best from the key "High Score Medium".
        PlayerPrefs.SetInt("DifficultyLevel", 1);
        PlayerPrefs.SetInt("High Score Medium", 42);
        Host.Start(0);
        var menu = Script<MainMenuManager>("MainMenu");
        Assert.Equal("High Score (Medium) 42", Script<Text>("txt_HighScore").text);
        Assert.True(menu.M.image.color == menu.DifficultyLevelColor);
        Assert.True(menu.E.image.color == menu.NotSelectedColor && menu.H.image.color == menu.NotSelectedColor);
        // The Tick shares the Medium button's y of 200, as Host placed it.
        Assert.Equal(menu.M.transform.position.y, menu.Tick.transform.position.y);

        Host.Start(4);
        Assert.Equal("High Score (Medium) 42", Script<Text>("txt_HighScore").text);
    }

    [Fact]
    public void ChoosingALevelStoresItAndShowsItsBest()
    {
        PlayerPrefs.SetInt("High Score Easy", 7);
        PlayerPrefs.SetInt("High Score Hard", 3);
        Host.Start(0);
        var menu = Script<MainMenuManager>("MainMenu");
        // Level 5 is stored as 2 and shows Hard's best, and the Tick moves to y 100.
        menu.SetDifficultyLevel(5);
        Assert.Equal(2, PlayerPrefs.GetInt("DifficultyLevel"));
        Assert.Equal("High Score (Hard) 3", Script<Text>("txt_HighScore").text);
        Assert.Equal(menu.H.transform.position.y, menu.Tick.transform.position.y);
        menu.SetDifficultyLevel(0);
        Assert.Equal(0, PlayerPrefs.GetInt("DifficultyLevel"));
        Assert.Equal("High Score (Easy) 7", Script<Text>("txt_HighScore").text);

        Host.Start(4);
        // The newer menu also stores 9 as 2, Hard.
        Script<NewMainMenuManager>("MainMenu").SetDifficultyLevel(9);
        Assert.Equal(2, PlayerPrefs.GetInt("DifficultyLevel"));
        Assert.Equal("High Score (Hard) 3", Script<Text>("txt_HighScore").text);
    }

    [Fact]
    public void MenuButtonsOpenScenesSettingsAndQuit()
    {
        Host.Start(0);
        var menu = Script<MainMenuManager>("MainMenu");
        menu.OpenSettingWindow();
        Assert.True(menu.SettingWindow.activeSelf);
        menu.CloseSettingWindow();
        Assert.False(menu.SettingWindow.activeSelf);

        bool quit = false;
        Action onQuit = () => quit = true;
        Application.quitting += onQuit;
        menu.EndGame();
        // The handler is removed so that later tests' quits don't set this test's flag.
        Application.quitting -= onQuit;
        Assert.True(quit);

        menu.HowToPlay();
        Assert.NotNull(GameObject.Find("HowToPlay"));
        // Loading How To Play removed the menu, so it is rebuilt before StartGame.
        Host.Start(0);
        Script<MainMenuManager>("MainMenu").StartGame();
        Assert.NotNull(GameObject.Find("GameManager"));
    }

    [Fact]
    public void ARoundDealsFourNumbersATargetAndTheClockByLevel()
    {
        // Starting seconds by level: Easy 61, Medium 46, Hard 31.
        int[] seconds = { 61, 46, 31 };
        for (int level = 0; level < 3; level++)
        {
            var game = Game(level);
            var cells = Filled();
            Assert.Equal(4, cells.Length);
            Assert.Equal(4, cells.Select(i => Cell(i).text).Distinct().Count());
            // The target that txt_Answer shows is kept in ResetNums at index 16.
            Assert.Equal(game.ResetNums[16], Script<Text>("txt_Answer").text);
            // Host.Start's last frame may already run one Update of the game, so up to two frames
            // of 0.1 s are allowed: Medium passes anywhere from 45.8 to 46.
            Assert.InRange(game.Timer, seconds[level] - 0.2f, seconds[level]);
        }
    }

    [Fact]
    public void CombiningReplacesTheSecondNumberAndEmptiesTheFirst()
    {
        var game = Game(0);
        var cells = Filled();
        int a = int.Parse(Cell(cells[0]).text), b = int.Parse(Cell(cells[1]).text);
        game.Button(cells[0]);
        game.Operator("btn sub");
        // First, operator, second: with 7 and 3 the first cell empties and the second shows "4".
        game.Button(cells[1]);
        Assert.Equal("", Cell(cells[0]).text);
        Assert.Equal((a - b).ToString(), Cell(cells[1]).text);
    }

    [Fact]
    public void PickingRulesDropEmptyAndDivisionByZero()
    {
        var game = Game(0);
        var cells = Filled();
        int empty = Enumerable.Range(0, 16).First(i => !cells.Contains(i));
        game.Button(cells[0]);
        // A second tap on the same cell drops the pick and turns it back to white.
        game.Button(cells[0]);
        Assert.Null(game.b1);
        Assert.True(game.btns[cells[0]].image.color == Color.white);
        // An empty cell is not picked.
        game.Button(empty);
        Assert.Null(game.b1);

        Cell(cells[1]).text = "0";
        string first = Cell(cells[0]).text;
        game.Button(cells[0]);
        // Any name the other operators don't match selects division.
        game.Operator("anything else divides");
        Assert.True(game.opDiv);
        // Dividing by the "0" set in the second cell changes neither cell.
        game.Button(cells[1]);
        Assert.Equal(first, Cell(cells[0]).text);
        Assert.Equal("0", Cell(cells[1]).text);
    }

    [Fact]
    public void ReachingTheTargetScoresTheSecondsLeftAndDealsAgain()
    {
        var game = Game(1);
        var cells = Filled();
        game.Answer = int.Parse(Cell(cells[0]).text) + int.Parse(Cell(cells[1]).text);
        // With 20.7 seconds left the score gains 20, the whole seconds. The clock then resets to
        // Medium's 46 and a new target is dealt.
        game.Timer = 20.7f;
        game.Button(cells[0]);
        game.Operator("btn add");
        game.Button(cells[1]);
        Assert.Equal(20, game.Score);
        Assert.Equal("20", Script<Text>("txt_Score").text);
        Assert.Equal(46f, game.Timer);
        Assert.Equal(game.Answer.ToString(), Script<Text>("txt_Answer").text);

        // The next tap picks the number shown rather than adding it to the old answer.
        Assert.Null(game.b1);
        int next = Filled().First(i => i != cells[1]);
        string shown = Cell(next).text;
        game.Button(next);
        Assert.Equal(shown, Cell(next).text);
        Assert.Equal(int.Parse(shown), game.operand1);
    }

    [Fact]
    public void TheClockTurnsRedThenEndsTheGameKeepingOnlyABetterBest()
    {
        PlayerPrefs.SetInt("High Score Easy", 5);
        var game = Game(0);
        var clock = Script<Button>("btn_Time");
        game.Timer = 11.2f;
        // The clock goes from 11.2 to 11.1 and keeps its default colour; the next frame brings it
        // to 11.0 and turns it red.
        Engine.Frame(0.1f);
        Assert.True(clock.image.color == game.TimerDefaultColor);
        Engine.Frame(0.1f);
        Assert.True(clock.image.color == Color.red);
        game.Score = 3;
        game.Timer = 0.05f;
        // 0.05 minus one 0.1 frame runs the clock out and ends the game. A score of 3 does not
        // replace the stored best of 5.
        Engine.Frame(0.1f);
        Assert.True(game.gameOver.activeSelf && game.GameStop);
        // Child 4 of gameOver is txt_FinalScore in the order Host builds them.
        Assert.Equal("Score = 3", game.gameOver.transform.GetChild(4).gameObject.GetComponent<Text>().text);
        Assert.Equal(5, PlayerPrefs.GetInt("High Score Easy"));

        game = Game(0);
        game.Score = 8;
        game.Timer = 0.05f;
        Engine.Frame(0.1f);
        // 8 beats 5 and is stored.
        Assert.Equal(8, PlayerPrefs.GetInt("High Score Easy"));
    }

    [Fact]
    public void GameOverKeepsTheBestUnderTheLevelsKey()
    {
        PlayerPrefs.SetInt("High Score Medium", 0);
        PlayerPrefs.SetInt("High Score Hard", 0);
        var game = Game(1);
        game.Score = 4;
        game.GameOver();
        game = Game(2);
        game.Score = 6;
        game.GameOver();
        // Each level's best goes under its own key, so Hard's 6 leaves Medium's 4 alone.
        Assert.Equal(4, PlayerPrefs.GetInt("High Score Medium"));
        Assert.Equal(6, PlayerPrefs.GetInt("High Score Hard"));
    }

    [Fact]
    public void OneNumberLeftEndsTheGame()
    {
        var game = Game(0);
        var cells = Filled();
        // With two of the four numbers cleared, combining the other two leaves one number, which
        // ends the game.
        Cell(cells[2]).text = "";
        Cell(cells[3]).text = "";
        game.Button(cells[0]);
        game.Operator("btn mul");
        game.Button(cells[1]);
        Assert.True(game.gameOver.activeSelf && game.GameStop);
    }

    [Fact]
    public void ResetRestoresTheDealAndCostsFiveSecondsWhileSixRemain()
    {
        var game = Game(0);
        var dealt = Enumerable.Range(0, 16).Select(i => Cell(i).text).ToArray();
        var cells = Filled();
        game.Button(cells[0]);
        game.Operator("btn add");
        game.Button(cells[1]);
        game.Timer = 20f;
        game.reset();
        Assert.Equal(dealt, Enumerable.Range(0, 16).Select(i => Cell(i).text));
        Assert.Equal(game.ResetNums[16], Script<Text>("txt_Answer").text);
        Assert.Null(game.b1);
        // Reset costs 5 seconds when time allows, 20 to 15; at 5.5 seconds the clock is left as it
        // is.
        Assert.Equal(15f, game.Timer);
        game.Timer = 5.5f;
        game.reset();
        Assert.Equal(5.5f, game.Timer);
    }

    [Fact]
    public void ExitPromptOpensClosesAndLeaves()
    {
        var game = Game(0);
        game.ExitPrompt();
        Assert.True(game.areYouSure.activeSelf);
        game.ClosePromptMenu();
        Assert.False(game.areYouSure.activeSelf);
        game.NewGame();
        // NewGame reloads the game scene, so a new GameManagerC replaces this one.
        Assert.NotSame(game, Script<GameManagerC>("GameManager"));
        Script<GameManagerC>("GameManager").LoadMenu();
        Assert.NotNull(GameObject.Find("MainMenu"));
    }

    [Fact]
    public void HowToPlayPagesAndWraps()
    {
        Host.Start(2);
        var pager = Script<HowToPlayController>("HowToPlay");
        // From the first page, Previous wraps to page 4. Next then wraps to page 1 and once more
        // gives page 2.
        pager.Previous();
        Assert.Equal(new[] { false, false, false, true }, pager.Images.Select(i => i.activeSelf));
        pager.Next();
        pager.Next();
        Assert.Equal(new[] { false, true, false, false }, pager.Images.Select(i => i.activeSelf));
        pager.LoadMenu();
        Assert.NotNull(GameObject.Find("MainMenu"));
    }

    [Fact]
    public void TutorialPassesOnAdditionAndRetriesOtherwise()
    {
        Host.Start(3);
        var tutorial = Script<Train>("Tutorial");
        tutorial.B1();
        tutorial.B2();
        // The first pass runs a frame between B2 and B3; the second pass below calls them without
        // one and gets just as far.
        Engine.Frame(0.1f);
        tutorial.B3();
        tutorial.btnAdd();
        tutorial.B5();
        // 4 plus 6 in the tutorial's cell 7 gives 10 and passes with 60 points.
        Assert.Equal("10", Cell(7).text);
        Assert.Equal("You scored 60 points.", Script<Text>("txt5.5").text);

        Host.Start(3);
        tutorial = Script<Train>("Tutorial");
        tutorial.B1();
        tutorial.B2();
        tutorial.B3();
        tutorial.btnMul();
        tutorial.B5();
        // Multiplying fails, shows FailedMessage and step 0; retry moves on to step 2 and restores
        // the cells to 4 and 6.
        Assert.True(tutorial.FailedMessage.activeSelf && tutorial.TM[0].activeSelf);
        tutorial.retry();
        Assert.False(tutorial.FailedMessage.activeSelf);
        Assert.True(tutorial.TM[2].activeSelf);
        Assert.Equal("4", Cell(4).text);
        Assert.Equal("6", Cell(7).text);
    }

    [Fact]
    public void AdsShowTheBannerAndAnInterstitialEachTime()
    {
        // The menu's first frame shows the bottom banner and an interstitial; ShowVideo shows
        // another.
        string start = Output(() => Host.Start(0));
        Assert.Contains("Banner", start);
        Assert.Contains("BOTTOM_CENTER", start);
        Assert.Contains("interstitial", start);
        var manager = AdManager.Instance;
        Assert.Contains("interstitial", Output(() => manager.ShowVideo()));

        // Back on the menu, its scene's second AdManager goes and the first stays.
        Script<MainMenuManager>("MainMenu").StartGame();
        Engine.Frame(0.1f);
        Script<GameManagerC>("GameManager").LoadMenu();
        Engine.Frame(0.1f);
        // A round trip through the game scene and back builds a second AdManager, which goes,
        // while the first instance stays.
        Assert.Single(Engine.Objects, o => o.name == "AdManager");
        Assert.Same(manager, AdManager.Instance);
    }

    [Fact]
    public void PoolHandsOutInactiveCopiesAndRefillsDestroyedOnes()
    {
        Host.Start(2);
        var pool = new GameObject("Pool").AddComponent<Pool>();
        // A pool of two: a third request before anything returns gives null.
        pool.CreatePool(new GameObject("Ball"), 2);
        var first = pool.GetObject();
        var second = pool.GetObject();
        Assert.True(first.activeSelf && second.activeSelf && first != second);
        Assert.Equal("Ball(Clone)", first.name);
        Assert.Null(pool.GetObject());
        UnityEngine.Object.Destroy(first);
        // After the destroyed clone is removed at the end of this frame, one request still gives
        // null and the next gives a fresh copy.
        Engine.Frame(0.1f);
        Assert.Null(pool.GetObject());
        var refilled = pool.GetObject();
        Assert.True(refilled && refilled != first);
    }

    [Fact]
    public void ASoundIsGoneAFifthOfASecondLater()
    {
        Host.Start(2);
        Script<HowToPlayController>("HowToPlay").Next();
        // The click sound's clone is still there after one 0.1 s frame and gone after the second.
        Engine.Frame(0.1f);
        Assert.NotNull(GameObject.Find("MenuClickSound(Clone)"));
        Engine.Frame(0.1f);
        Assert.Null(GameObject.Find("MenuClickSound(Clone)"));
    }

    [Fact]
    public void SettingsPanelOpensAfterTheFirstFrameOnlyOnce()
    {
        Host.Start(0);
        var menu = Script<MainMenuManager>("MainMenu");
        var panel = menu.SettingWindow.transform.GetChild(0).gameObject;
        // The panel does not open when the window does, but one frame later.
        menu.OpenSettingWindow();
        Assert.False(panel.activeSelf);
        Engine.Frame(0.1f);
        Assert.True(panel.activeSelf);
        menu.CloseSettingWindow();
        // Closing and reopening the window does not toggle the panel again: it stays open after
        // the next frame.
        menu.OpenSettingWindow();
        Engine.Frame(0.1f);
        Assert.True(panel.activeSelf);
    }
}
