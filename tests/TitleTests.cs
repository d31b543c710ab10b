/*
 * Drives the title scene end to end through the Play harness. Each test builds a Play and
 * sometimes seeds save slots with Play.Save before restarting Title. It then waits for
 * TitleManager, steers it with Tap and Run, and checks the manager's public fields, saved values,
 * printed log lines and engine flags. Every Play is disposed by using, and the screenshot test
 * also puts back the Screen size it changes.
 */
using System.IO;
using System.Linq;
using BigGustave;
using UnityEngine;
using UnityStub;
using Xunit;

/// <summary>The title scene's jobs, driven through its PlayerInput and keys.</summary>
public class TitleTests
{
    static TitleManager Title(Play p)
    {
        // Runs twelve frames before fetching the manager, so every test starts after the scene's
        // opening frames.
        p.Run(12);
        return Play.Get<TitleManager>();
    }

    /// <summary>
    /// The main menu test expects item n at n * 320 + 160, so item 4 sits at 1440.
    /// </summary>
    static float CursorX(UnityEngine.UI.Image image) => ((RectTransform)image.transform).anchoredPosition.x;

    [Fact]
    public void MainMenuMovesOverTheFiveItemsWithoutWrapping()
    {
        using var p = new Play();
        TitleManager tm = Title(p);
        // A keyboard d moves the cursor one item right, the same as the pad's Dright.
        p.Tap("d", 8);
        Assert.Equal(1, tm.curX);
        // Holding right for sixty frames stops at index 4, the last of five items, which shows the
        // menu does not wrap.
        p.Run(60, "Dright");
        Assert.Equal(4, tm.curX);
        Assert.Equal(4 * 320 + 160, CursorX(tm.cursorImage));
        // Twelve frames of held left move two items, from 4 to 2.
        p.Run(12, "Dleft");
        Assert.Equal(2, tm.curX);
        p.Run(60, "Dleft");
        Assert.Equal(0, tm.curX);
        p.Tap("A");
        Assert.Equal(1, tm.MenuNum);
        Assert.True(tm.selData.activeSelf);
    }

    [Fact]
    public void NewGameResetsTheChosenSlotAndLoadsStage01()
    {
        using var p = new Play();
        Play.Save(2, ("Stage", 7), ("Score", 5000));
        p.Start("Title");
        TitleManager tm = Title(p);
        p.Tap("Dright", 8);
        p.Tap("A");
        Assert.Contains("DATA:02　STAGE:7　1周目", tm.selDataTxt.text);
        // This first pass through the panel ends with it closed and MenuNum back at 0, so the
        // second pass below starts again from the main menu.
        p.Tap("Ddown");
        p.Tap("A");
        p.Tap("Dright");
        p.Tap("A");
        Assert.False(tm.selData.activeSelf);
        Assert.Equal(0, tm.MenuNum);

        p.Tap("A");
        p.Tap("A");
        p.Tap("Dleft");
        // The long tap lets the countdown run until the fade shows, and the scene loads only one
        // frame later.
        p.Tap("A", 120);
        Assert.True(tm.fadeOutStage.gameObject.activeSelf);
        Assert.False(p.Printed("scene Stage01 loaded"));
        p.Run(1);
        Assert.True(p.Printed("scene Stage01 loaded"));
        // New game resets Stage to 1 and Score to 0, and records slot 2 under slot 0's UseFile.
        Assert.Equal(1, Play.Load(2, "Stage", 0));
        Assert.Equal(0, Play.Load(2, "Score", -1));
        Assert.Equal(2, Play.Load(0, "UseFile", 0));
    }

    [Fact]
    public void ContinueLoadsTheStageTheSlotHolds()
    {
        using var p = new Play();
        // Rank 2 appears in the panel text as 2周目.
        Play.Save(3, ("Stage", 4), ("Rank", 2));
        p.Start("Title");
        TitleManager tm = Title(p);
        p.Tap("A");
        Assert.Contains("DATA:03　STAGE:4　2周目", tm.selDataTxt.text);
        p.Tap("Ddown");
        p.Tap("Ddown");
        p.Tap("A");
        // Continue loads Stage04, the slot's saved stage, and StageManager then reads 4.
        p.Tap("A", 125);
        Assert.True(p.Printed("scene Stage04 loaded"));
        Assert.Equal(3, Play.Load(0, "UseFile", 0));
        Assert.Equal(4, Play.Get<StageManager>().stage);
    }

    [Fact]
    public void ResultsShowTheTenRowTableAndBClosesIt()
    {
        using var p = new Play();
        TitleManager tm = Title(p);
        p.Tap("Dright", 8);
        p.Tap("Dright", 8);
        p.Tap("A");
        Assert.True(tm.resultObj.activeSelf);
        // Each table text is a header followed by ten newline-separated rows.
        Assert.Equal("SCORE\n100000\n90000\n80000\n70000\n60000\n50000\n40000\n35350\n20000\n10000", tm.scoreText.text);
        Assert.Equal("STAGE\n8\n8\n8\n7\n6\n5\n4\n3\n2\n1", tm.stageText.text);
        Assert.StartsWith("MAX HIT\n35\n35", tm.hitText.text);
        p.Tap("B");
        Assert.False(tm.resultObj.activeSelf);
        Assert.Equal(0, tm.MenuNum);
    }

    /// <summary>The volumes set in Config come back on the next start.</summary>
    [Fact]
    public void ConfigVolumesAndControllerAreSavedAndComeBack()
    {
        using var p = new Play();
        Play.Save(1, ("Stage", 5));
        p.Start("Title");
        TitleManager tm = Title(p);
        p.Tap("A");
        p.Tap("A");
        p.Tap("Dright");
        p.Tap("A");
        for (int i = 0; i < 3; i++) p.Tap("Dright", 8);
        p.Tap("A");
        Assert.True(tm.configObj.activeSelf);
        // Before any change the three volumes read 80%, 100% and 100%.
        Assert.Equal("80%\n100%\n100%", tm.volTxt.text);
        // Right on the first row switches the controller type, which shows padType02.
        p.Tap("Dright");
        Assert.True(tm.padType02.gameObject.activeSelf);
        p.Tap("Ddown");
        p.Tap("Ddown");
        for (int i = 0; i < 4; i++) p.Tap("Dleft");
        p.Tap("Ddown");
        for (int i = 0; i < 7; i++) p.Tap("Dleft");
        // Four left taps take the second volume from 100% to 60%, and seven take the third to 30%,
        // so each tap is 10%.
        Assert.Equal("80%\n60%\n30%", tm.volTxt.text);
        tm.mixer.GetFloat("SeVol", out float se);
        // The third volume drives SeVol, and 30% reads -35 here.
        Assert.Equal(-35f, se);
        p.Tap("Ddown");
        p.Tap("A");
        Assert.False(tm.configObj.activeSelf);
        // Closing Config leaves slot 1's Stage value untouched.
        Assert.Equal(5, Play.Load(1, "Stage", 0));

        // After a restart the values must come back: BgmVol -20 for 60%, SeVol -35, and PsCon set
        // by the earlier controller change.
        p.Start("Title");
        tm = Title(p);
        tm.mixer.GetFloat("BgmVol", out float bgm);
        tm.mixer.GetFloat("SeVol", out se);
        Assert.Equal((-20f, -35f), (bgm, se));
        Assert.True(tm.PsCon);
        for (int i = 0; i < 3; i++) p.Tap("Dright", 8);
        p.Tap("A");
        Assert.Equal("80%\n60%\n30%", tm.volTxt.text);
    }

    [Fact]
    public void QuitFadesOutTheVolumeAndEndsTheRun()
    {
        using var p = new Play();
        TitleManager tm = Title(p);
        // Forty frames of right reach the last item, Quit.
        p.Run(40, "Dright");
        p.Run(8);
        p.Tap("A", 120);
        Assert.True(tm.fadeOutStage.gameObject.activeSelf);
        Assert.False(Engine.QuitRequested);
        p.Run(1);
        Assert.True(Engine.QuitRequested);
        tm.mixer.GetFloat("MasterVol", out float master);
        // masterVol has stopped at -70.5 while the mixer's MasterVol reads -80.
        Assert.Equal((-70.5f, -80f), (tm.masterVol, master));
    }

    [Fact]
    public void BClosesAnyPanelUntilACountdownHasBegun()
    {
        using var p = new Play();
        TitleManager tm = Title(p);
        p.Tap("Dright", 8);
        p.Tap("A");
        p.Tap("A");
        // The second A moves into the panel's second cursor, and B then closes the whole panel.
        Assert.True(tm.selDataCousor2.activeSelf);
        p.Tap("B");
        Assert.False(tm.selData.activeSelf);
        Assert.False(tm.selDataCousor2.activeSelf);
        Assert.Equal(0, tm.MenuNum);

        p.Tap("A");
        p.Tap("A");
        // Once the countdown starts, B no longer closes the panel and the stage still loads.
        p.Tap("A", 2);
        p.Tap("B", 2);
        Assert.True(tm.selData.activeSelf);
        p.Run(120);
        Assert.True(p.Printed("scene Stage01 loaded"));
    }

    [Fact]
    public void ScreenshotsArePngsOfTheScreenUnderDataPathSS()
    {
        using var p = new Play();
        // A small screen keeps the PNGs small, and the finally block restores 1920x1080 so later
        // tests see the default size.
        Screen.width = 64;
        Screen.height = 48;
        try
        {
            Title(p);
            p.Tap("Print", 2);
            Play.Find("TitleManager").AddComponent<ScreenshotOnF1Up>();
            p.Tap("F1", 2);
            Engine.LoadScene("Stage02");
            p.Tap("F1", 2);
            Engine.Drain();
            // Three saves are expected: one from Print on the title, then two from F1 through the
            // added component, the second after Stage02 loads.
            Assert.Equal(3, p.Lines.Count(l => l.Contains("log スクショ保存完了")));
            Assert.False(p.Printed("error ReadPixels"));
            string[] files = Directory.GetFiles(Path.Combine(p.Dir, "SS"), "*.png");
            Assert.Contains(files, f => Path.GetFileName(f).StartsWith("pmwss_"));
            // Both name prefixes must appear among the saved files.
            Assert.Contains(files, f => Path.GetFileName(f).StartsWith("Screenshot_"));
            using var stream = File.OpenRead(files[0]);
            Png png = Png.Open(stream);
            // The decoded image must match the 64x48 screen.
            Assert.Equal((64, 48), (png.Width, png.Height));
        }
        finally
        {
            Screen.width = 1920;
            Screen.height = 1080;
        }
    }
}
