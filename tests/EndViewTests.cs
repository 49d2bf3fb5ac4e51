/*
 * Drives a timed game until its countdown runs out, then checks the end view through Play's host
 * commands: the new-high-score label, the record panel, sharing, the video offer that sets up a
 * different skin, replay and the return to the menu. TimedGameOver starts on a fresh storage file
 * holding the given prefs, so each test begins from reset GameConfig statics and an empty best
 * score unless a pref sets one. The skin checks read GameConfig.skinId and nextSkinId straight
 * after the end view has chosen them.
 */
using UnityEngine;
using Xunit;

public class EndViewTests
{
    static void TimedGameOver(params string[] prefs)
    {
        Play.Start(prefs);
        Play.Do("click modeTime_btn");
        // Forty waits use up the whole clock; TimedTests shows 39 after entering and GameOver once
        // 38 and then 2 more waits have passed.
        Play.Do("wait 40");
    }

    [Fact]
    public void EndViewButtonsRecordShareVideoReplayAndReset()
    {
        TimedGameOver("guide_new=false", "Basic_new=false");
        // No Best_Time is stored, so even a score of 0 counts as a new high score.
        Assert.Contains("text new: New high score", Play.Screen);
        Play.Do("click record_btn");
        Assert.Contains("text recordScore_t: 0", Play.Screen);
        Assert.Contains("cell 8:", Play.Screen);
        // The record button toggles: the first click shows the record panel, the second brings
        // back the Game Over text.
        Play.Do("click record_btn");
        Assert.Contains("text desc_t: Game Over", Play.Screen);
        Assert.Contains("facebook: share https://play.google.com", Play.Do("click share_btn"));

        // Watching the video hides its button, logs the statistic with value 2 and puts one
        // preview shape under nextShapeParent.
        string log = Play.Do("click video_btn");
        Assert.Contains("java: currentActivity.playVideo()", log);
        Assert.Contains("uploadStatistic(更换形状, 2)", log);
        Assert.DoesNotContain("video_btn", Play.Screen);
        Assert.Equal(1, GameView.instance.EndView.nextShapeParent.childCount);
        int skin = GameConfig.nextSkinId;

        Play.Do("click replay_btn");
        Assert.Contains("text time_t: 39", Play.Screen);
        // The replayed board uses the offered skin's prefix, and the default skin 0 appears
        // nowhere.
        Assert.Contains(" " + skin + "_", Play.Screen);
        Assert.DoesNotContain(" 0_", Play.Screen);

        Play.Do("wait 40");
        Play.Do("click reset_btn");
        Assert.Contains("buttons: modeBasic_btn modeTime_btn guide_btn sound_btn", Play.Screen);
    }

    [Fact]
    public void NoNewHighScoreBelowTheBest()
    {
        TimedGameOver("guide_new=false", "Basic_new=false", "Best_Time=5");
        Assert.Contains("text bestScore_t: 5", Play.Screen);
        Assert.DoesNotContain("text new:", Play.Screen);
    }

    [Fact]
    public void TheOfferedSkinIsNeverTheCurrentOne()
    {
        TimedGameOver("guide_new=false", "Basic_new=false");
        // Show(0) runs 200 times, twenty for each current skin from 1 to 10, so a choice that
        // differs between calls is sampled repeatedly.
        for (int skin = 1; skin <= 10; skin++)
            for (int i = 0; i < 20; i++)
            {
                GameConfig.skinId = skin;
                EndView.instance.Show(0);
                Assert.NotEqual(skin, GameConfig.nextSkinId);
                Assert.InRange(GameConfig.nextSkinId, 1, 10);
            }
    }

    [Fact]
    public void SdkMgrPlaysTheVideoAndItsEndChangesTheSkin()
    {
        TimedGameOver("guide_new=false", "Basic_new=false");
        // One engine frame after PlayVideo finishes the video, which applies nextSkinId and hides
        // video_ui.
        Assert.Contains("java: currentActivity.playVideo()", Play.Capture(() => { SdkMgr.PlayVideo(); Engine.Run(1); }));
        Assert.Equal(GameConfig.nextSkinId, GameConfig.skinId);
        Assert.False(GameView.instance.EndView.video_ui.activeSelf);
    }
}
