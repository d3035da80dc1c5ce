/*
 * Runs the game's behaviours in scenes built by Scenes and checks what they leave in PlayerPrefs,
 * Text fields and the set of live objects. The constructor wipes the prefs and the static isOver
 * flag before each test. Play seeds string prefs and plays one second of GamePlay. Result seeds
 * GameStatus and loads Main, where GameController's Start instantiates the result panel. Live
 * lists the names of objects in the scene.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Plays the game's classes on the start's scenes. One class: the engine's state is static.
public class GameTests
{
    public GameTests()
    {
        PlayerPrefs.DeleteAll();
        GamePlayController.isOver = false;
    }

    // Sets the prefs, given as "KEY VALUE KEY VALUE", then loads GamePlay and plays its first second.
    static GamePlayController Play(string prefs)
    {
        string[] words = prefs.Split(' ');
        // Words are taken in pairs, so an odd count throws. Values are stored as strings, which
        // the stub's GetInt and GetFloat parse.
        for (int i = 0; i < words.Length; i += 2) PlayerPrefs.SetString(words[i], words[i + 1]);
        Scenes.Load("GamePlay");
        Scenes.Wait(1);
        return Object.FindObjectOfType<GamePlayController>();
    }

    static GameUp Result(string status)
    {
        PlayerPrefs.SetString("GameStatus", status);
        Scenes.Load("Main");
        // The first of two frames wakes GameController, whose Start copies the GameUp template.
        // Instantiate wakes that copy, and the second frame starts it.
        Scenes.Wait(0.2f);
        return Object.FindObjectOfType<GameUp>();
    }

    /// <summary>
    /// Copies of templates appear here, but the templates and their children do not, since
    /// FindObjectsOfType skips objects outside the scene.
    /// </summary>
    static string[] Live() { return Object.FindObjectsOfType<GameObject>().Select(g => g.name).ToArray(); }

    [Fact]
    public void LevelSetUpCountsTheSeriesTarget()
    {
        GamePlayController c = Play("Hint Done GPTime 60 GPSeries Sniper GPDeers 3 GPRabits 2");
        Assert.Equal("3", c.targetText.text);
        Assert.Equal("Deer(s) Remaining", c.progressTxt.text);
        c = Play("GPSeries Rifle GPBears 1 GPRhinos 2");
        Assert.Equal("6", c.targetText.text);
        Assert.Equal("Animal(s) Remaining", c.progressTxt.text);
        // Two shotgun kills lower the remaining count from 6 to 4.
        c.getTargetKilledShotgun(2);
        Assert.Equal("4", c.targetText.text);
    }

    [Fact]
    public void EachAnimalIsSpawnedOnceOnWalkableGround()
    {
        Play("Hint Done GPTime 60 GPDeers 2 GPBears 1 GPRhinos 1 GPRabits 3");
        Scenes.Wait(1);
        // Contains is a substring test on the name list. The templates named Deer, Bear, Boar and
        // Rabit stay out of the scene, so only spawned animals match. GPRhinos 1 is expected to
        // appear as one Boar.
        GameObject[] animals = Object.FindObjectsOfType<GameObject>().Where(g => "Deer Bear Boar Rabit".Contains(g.name)).ToArray();
        Assert.Equal("Bear Boar Deer Deer Rabit Rabit Rabit", string.Join(" ", animals.Select(g => g.name).OrderBy(n => n)));
        // The stub's SamplePosition places every hit on the plane y = 0.
        Assert.All(animals, g => Assert.Equal(0, g.transform.position.y));
    }

    [Fact]
    public void FirstPlayPausesUnderTheHintUntilItIsClosed()
    {
        GamePlayController c = Play("Musics True GPTime 60 GPDeers 1");
        Assert.True(c.Musics.isPlaying);
        PopUp hint = Object.FindObjectOfType<PopUp>();
        Assert.Equal("Sensitivity Option", hint.TitleTxt.text);
        Assert.Equal("", c.GameTimerTxt.text);
        hint.buttonAction();
        Scenes.Wait(1.5f);
        Assert.Equal("0:58", c.GameTimerTxt.text);
        // Only the constructor clears prefs, so this second Play keeps the first one's values.
        c = Play("Musics False");
        Assert.False(c.Musics.isPlaying);
        Assert.Null(Object.FindObjectOfType<PopUp>());
    }

    [Fact]
    public void TimeUpEndsTheGameAndContinuePaysTheBonus()
    {
        GamePlayController c = Play("Hint Done GPTime 61.5 GPDeers 1 Score 10");
        // 61.5 s less the one second that Play runs leaves 60.5 s, shown as 1:00.
        Assert.Equal("1:00", c.GameTimerTxt.text);
        c.getScore(40);
        c.addBonus(30);
        Scenes.Wait(63);
        Assert.Equal("GameOver", PlayerPrefs.GetString("GameStatus"));
        GameUp up = Object.FindObjectOfType<GameUp>();
        Assert.Equal("30", up.BonusRewardCash.text);
        Assert.Contains("CollectButtton", Live());
        up.Continue();
        Assert.Equal(30, PlayerPrefs.GetInt("Cash"));
        // Score was seeded with 10, so 10 + 40 = 50, and the bonus of 30 goes to Cash.
        Assert.Equal(50, PlayerPrefs.GetInt("Score"));
    }

    [Fact]
    public void KillsScoreAndWinTheNewestLevel()
    {
        GamePlayController c = Play("Hint Done GPTime 60 GPDeers 2 GPSeason S1 GPSeries Sniper S1Sniper_Level 4 S1Sniper_LevelComp 5");
        c.getTarget(1);
        Assert.Equal("1", c.targetText.text);
        c.getScore(100);
        c.getScore(50);
        Assert.Equal("150", c.scoreTxt.text);
        Assert.Equal(150, PlayerPrefs.GetInt("PlayerGameScore"));
        c.addBonus(20);
        c.addBonus(5);
        Assert.Equal(25, PlayerPrefs.GetInt("LevelBonus"));
        c.getHitPoint("Deer");
        Assert.Equal("Deer Shot", c.hitText.text);
        c.getTarget(1);
        Assert.Equal("GameUp", PlayerPrefs.GetString("GameStatus"));
        // Winning level 4 with LevelComp 5 raises LevelComp to 6. The next test wins level 2 and
        // expects LevelComp to stay 5.
        Assert.Equal(6, PlayerPrefs.GetInt("S1Sniper_LevelComp"));
        Scenes.Wait(3.5f);
        Assert.Equal("Main", Application.loadedLevelName);
    }

    [Fact]
    public void WinningAnOlderLevelOpensNoNewOne()
    {
        Play("Hint Done GPTime 60 GPDeers 1 GPSeason S1 GPSeries Sniper S1Sniper_Level 2 S1Sniper_LevelComp 5").getTarget(1);
        Assert.Equal(5, PlayerPrefs.GetInt("S1Sniper_LevelComp"));
    }

    [Fact]
    public void PauseMenuStopsTheCountdownAndLeadsToReplayOrMain()
    {
        GamePlayController c = Play("Hint Done GPTime 60 GPDeers 1");
        c.Hud("pause");
        string shown = c.GameTimerTxt.text;
        Scenes.Wait(2);
        Assert.Equal(shown, c.GameTimerTxt.text);
        Assert.Contains("PauseMenu", Live());
        c.pauseButtonsAction("replay");
        Scenes.Wait(1.1f);
        Assert.NotSame(c, Object.FindObjectOfType<GamePlayController>());
        // Precision 1 compares both values after rounding them to one decimal.
        Assert.Equal(3, PlayerPrefs.GetFloat("Timer"), 1);
        Object.FindObjectOfType<GamePlayController>().pauseButtonsAction("main");
        Scenes.Wait(0.2f);
        Assert.Equal("Main", Application.loadedLevelName);
        Assert.Equal("NONE", PlayerPrefs.GetString("GameStatus"));
        Assert.Equal(4.1, PlayerPrefs.GetFloat("Timer"), 1);
        // GameStatus NONE makes GameController's Start instantiate nothing.
        Assert.Null(Object.FindObjectOfType<GameUp>());
    }

    [Fact]
    public void WinResultFillsTheXpBarAndCollectPays()
    {
        GamePlayController c = Play("Hint Done GPTime 60 GPDeers 1 CashReward 500 GoldReward 5 XpReward 30 Cash 100 HighScore 50");
        c.getScore(80);
        c.addBonus(20);
        c.getTarget(1);
        Scenes.Wait(4);
        GameUp up = Object.FindObjectOfType<GameUp>();
        Assert.Equal("500", up.LevelRewardCash.text);
        Assert.Equal("5", up.LevelRewardGold.text);
        Assert.Equal(30, PlayerPrefs.GetInt("XP"));
        Assert.Equal(80, PlayerPrefs.GetInt("Score"));
        Assert.DoesNotContain("CollectButtton", Live());
        Scenes.Wait(4);
        // 30 XP against level 1's target of 100 gives a fill of 0.3.
        Assert.Equal(0.3f, up.xpBar.fillAmount, 3);
        Camera camera = Object.FindObjectOfType<Camera>();
        Assert.False(camera.enabled);
        up.collectReward();
        // Cash 100 + CashReward 500 + bonus 20 = 620, and HighScore rises to the game score of 80.
        Assert.Equal(620, PlayerPrefs.GetInt("Cash"));
        Assert.Equal(5, PlayerPrefs.GetInt("Gold"));
        Assert.Equal(80, PlayerPrefs.GetInt("HighScore"));
        Assert.False(PlayerPrefs.HasKey("CashReward") || PlayerPrefs.HasKey("GameStatus") || PlayerPrefs.HasKey("PlayerGameScore"));
        // The implicit bool conversion is false once the panel is destroyed.
        Assert.False(up);
        Assert.True(camera.enabled);
    }

    [Fact]
    public void ReviewIsAskedOnTheThirdResultOnly()
    {
        for (int i = 1; i <= 6; i++)
        {
            Result("GameOver").Continue();
            PopUp review = Object.FindObjectOfType<PopUp>();
            // Only the third of six results shows a review popup, and closing it records Review as
            // Done.
            Assert.Equal(i == 3, review != null);
            if (review) review.buttonAction();
        }
        Assert.Equal("Done", PlayerPrefs.GetString("Review"));
    }

    [Fact]
    public void XpRewardCanRaiseTwoLevels()
    {
        PlayerPrefs.SetInt("XP", 50);
        PlayerPrefs.SetInt("XpReward", 260);
        Result("GameUp");
        GameController gc = Object.FindObjectOfType<GameController>();
        Assert.Equal(3, gc.currentLvl);
        // 50 + 260 XP passes levels 1 and 2 at 100 and 200, leaving 10 toward level 3's target of
        // 300.
        Assert.Equal(300, gc.nextTargetXp);
        Assert.Equal(10, PlayerPrefs.GetInt("XP"));
    }
}
