/*
 * Xunit tests that run the app end to end through the Play helper. Each one starts from given
 * preferences or a saved game, then feeds clicks, taps, keys and engine time. It checks the text
 * each step writes out, along with sprite names, stored preferences and which objects are active.
 * The last few tests call static helpers directly: QCsv reading cells of csv text assets added to
 * Resources, Util.RandomSort, and the LangMgr texts.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class AppTests
{
    [Fact]
    public void SoundSwitchesOffAndOnWithItsIconAndKeepsTheChoice()
    {
        Play.Start("guide_new=false", "Basic_new=false");
        // Switching sound off must itself be silent: the output of that click may hold no "sound:"
        // line, and the button's sprite turns to sound_off.
        Assert.DoesNotContain("sound:", Play.Do("click sound_btn"));
        Assert.Equal("sound_off", MainView.instance.sound_btn.image.sprite.name);
        // After a quit and restart the choice must survive as the Sound preference "off". Clicks
        // elsewhere stay silent until the button is pressed again, and that press already plays
        // its click.
        Play.Restart(quit: true);
        Assert.Equal("off", Play.Pref("Sound"));
        Assert.DoesNotContain("sound:", Play.Do("click modeBasic_btn"));
        Play.Do("click back_btn");
        Assert.Contains("sound: click", Play.Do("click sound_btn"));
        Assert.Equal("sound_on", MainView.instance.sound_btn.image.sprite.name);
    }

    [Fact]
    public void TheChanSoundComesLateAndNotAtAllWithSoundOff()
    {
        Play.Start("guide_new=false", "Basic_new=false");
        // PlaySound(Sound.chan) writes nothing in the first 0.3 s, but the line appears within the
        // next 0.1 s, so the sound lands between 0.3 and 0.4 s after the call.
        Assert.DoesNotContain("chan", Play.Capture(() => { SoundMgr.instance.PlaySound(Sound.chan); Engine.Run(0.3f); }));
        Assert.Contains("sound: chan", Play.Capture(() => Engine.Run(0.1f)));
        // With SoundOn false, a whole second passes with no chan line at all.
        SoundMgr.instance.SoundOn = false;
        Assert.DoesNotContain("chan", Play.Capture(() => { SoundMgr.instance.PlaySound(Sound.chan); Engine.Run(1); }));
    }

    [Fact]
    public void TheBackKeyTwiceQuitsAfterUploadingTheStatistic()
    {
        Play.Start("guide_new=false", "Basic_new=false");
        Play.Do("key Escape");
        // The real 600 ms pause puts the first two presses too far apart to quit. The third press,
        // made at once after the second, quits and logs the statistic upload with the count 2.
        System.Threading.Thread.Sleep(600);
        Play.Do("key Escape");
        Assert.False(Engine.quitting);
        Assert.Contains("uploadStatistic(退出应用, 2)", Play.Do("key Escape"));
        Assert.True(Engine.quitting);
    }

    [Fact]
    public void TheVideoAlertStopsDraggingAndEitherButtonClosesItOnTheEndAlert()
    {
        string tray = Play.DeadTray, board = Play.DeadBoard;
        foreach (string button in new[] { "close_btn", "video_btn" })
        {
            // Each button gets a fresh copy of the dead tray and board with Earse=true, so the
            // first pass cannot affect the second.
            Play.Saved(tray, board, "Earse=true");
            GameView.instance.videoAlert.SetActive(true);
            Play.Do("wait 0");
            // While the video alert is shown, dragging piece 0 to cell 8 must leave the board
            // exactly as saved.
            Play.Do("drag 0 8");
            Assert.Equal(board, Play.Board());
            // The Basic preference is rewritten to a new saved game before key D is pressed; the
            // chosen button must then close the video alert and leave the end alert showing.
            PlayerPrefs.SetString("Basic", Play.Map("..G ..B ...") + "@" + Play.Map(board.Replace(" ..Y", " R.Y")));
            Play.Do("key D");
            Play.Do("click " + button);
            Assert.False(GameView.instance.videoAlert.activeSelf);
            Assert.True(GameView.instance.EndAlert.activeSelf);
        }
        Assert.False(GameView.instance.earse_btn.gameObject.activeSelf);
    }

    [Fact]
    public void PauseResumeQuitGuiButtonsAndClicksReachTheAnalytics()
    {
        Play.Start("guide_new=false", "Basic_new=false");
        Assert.Contains("umeng: onPause", Play.Do("pause"));
        Assert.Contains("umeng: onResume", Play.Do("resume"));
        // Screen taps at (400, 1770) and (400, 1570) must reach the GUI buttons that log
        // startLevel and finishLevel.
        Assert.Contains("umeng: startLevel your level name", Play.Do("tap 400 1770"));
        Assert.Contains("umeng: finishLevel your level name", Play.Do("tap 400 1570"));
        Assert.Contains("java: com.batmobi.unity.StatisticManager.uploadStatistic(经典模式, 2)", Play.Do("click modeBasic_btn"));
        Assert.Contains("umeng: onKillProcess", Play.Capture(Engine.Quit));
    }

    [Fact]
    public void QCsvReadsACellOfACsvUnderResourcesAndCachesItByName()
    {
        Resources.Add("csv/levels", new TextAsset("id,name,score\r\n1,first,10\r\n2,second,20"));
        // The row is picked by its id value 2 and the column by its header, so "score" on that row
        // gives "20".
        Assert.Equal("20", QCsv.Read("levels", 2, "score"));
        // Replacing the asset under the same path changes nothing, because the first read cached
        // "levels" by name; the old row 2 still answers "second".
        Resources.Add("csv/levels", new TextAsset("id,name,score\r\n2,changed,99"));
        Assert.Equal("second", QCsv.Read("levels", 2, "name"));
    }

    [Fact]
    public void QCsvAnswersEmptyForAMissingFileRowOrColumn()
    {
        Resources.Add("csv/items", new TextAsset("id,name\r\n1,ring"));
        // A file, row or column that cannot be found each yields an empty string, even after
        // LoadFile was called for the missing name.
        Assert.Equal("", QCsv.Read("missing", 1, "name"));
        QCsv.LoadFile("absent");
        Assert.Equal("", QCsv.Read("absent", 1, "name"));
        Assert.Equal("", QCsv.Read("items", 2, "name"));
        Assert.Equal("", QCsv.Read("items", 1, "price"));
    }

    [Fact]
    public void RandomSortGivesEachOrderOfThreeEqually()
    {
        var counts = new Dictionary<string, int>();
        // Six thousand shuffles over six orders expect 1000 each. The allowed 850 to 1150 is about
        // five standard deviations (about 29) either side, so a fair shuffle almost never fails.
        for (int n = 0; n < 6000; n++)
        {
            string order = string.Join("", Util.RandomSort(new List<int> { 0, 1, 2 }));
            counts[order] = counts.GetValueOrDefault(order) + 1;
        }
        Assert.Equal(6, counts.Count);
        Assert.All(counts.Values, c => Assert.InRange(c, 850, 1150));
    }

    [Fact]
    public void EffectsRemoveThemselvesAfterTheirTime()
    {
        Play.Saved("R.. ... ...", Play.Cells((0, ".R."), (1, ".R.")));
        // Dropping piece 0 on cell 2 completes the line of red and spawns DelayDestroy effects.
        Play.Capture(() => Host.Drag(0, 2));
        Assert.NotEmpty(Object.FindObjectsOfType<DelayDestroy>());
        // After 1.1 s of engine time every DelayDestroy must have removed its own object.
        Play.Capture(() => Engine.Run(1.1f));
        Assert.Empty(Object.FindObjectsOfType<DelayDestroy>());
    }

    [Fact]
    public void LangMgrKeepsOnlyTheEnglishPartOfEachText()
    {
        Play.Start();
        Assert.Equal("New high score", LangMgr.EndNewContext);
        Assert.Equal("Place the rings on the field.", LangMgr.GuideContext[0]);
        Assert.Equal("  No more moves\nPress to continue", LangMgr.EndAlertContext);
    }
}
