/*
 * Checks the timed mode's clock: it starts from 40, ends the game at zero with the end buttons
 * shown, caps TimeAdd at the start value, stands still while the dead-end alert is up, and does
 * not keep a game that was left before its first drop.
 */
using Xunit;

public class TimedTests
{
    [Fact]
    public void TimedGameCountsDownFromFortyAndEndsAtZero()
    {
        Play.Start("guide_new=false", "Basic_new=false");
        Play.Do("click modeTime_btn");
        Assert.Contains("text time_t: 39", Play.Screen);
        // 39 shows after entering; 38 more waits still leave time, and 2 more bring GameOver.
        Play.Do("wait 38");
        Assert.Contains("GameOver", Play.Do("wait 2"));
        Assert.Contains("buttons: video_btn reset_btn record_btn share_btn replay_btn", Play.Screen);
    }

    [Fact]
    public void TimeAddedIsCappedAtTheStartValue()
    {
        Play.Start("guide_new=false", "Basic_new=false");
        Play.Do("click modeTime_btn");
        Play.Do("wait 10");
        TimeMgr.instance.TimeAdd(3);
        Assert.InRange(TimeMgr.instance.GetTime(), 30.9f, 31.1f);
        // Adding 20 would pass 40, so the time is clamped to exactly 40.
        TimeMgr.instance.TimeAdd(20);
        Assert.Equal(40, TimeMgr.instance.GetTime());
    }

    [Fact]
    public void ATimedDeadEndPausesTheClockAtTheEndAlert()
    {
        Play.Start("guide_new=false", "Basic_new=false", "Time_new=false", "Time=" + Play.Map(Play.DeadTray) + "@" + Play.Map(Play.DeadBoard));
        Play.Do("click modeTime_btn");
        Play.Do("drag 0 8");
        string screen = Play.Screen;
        Assert.Contains("text endAlert_t", screen);
        // Five waits later the screen is unchanged, so the timer text did not move while the alert
        // was shown.
        Play.Do("wait 5");
        Assert.Equal(screen, Play.Screen);
    }

    [Fact]
    public void ATimedGameLeftBeforeItsFirstDropStartsAgainAfterARestart()
    {
        Play.Start("guide_new=false", "Basic_new=false");
        Play.Do("click modeTime_btn");
        // Quitting before any drop saves nothing, so re-entering deals a full tray and starts the
        // clock again at 39.
        Play.Restart(quit: true);
        Play.Do("click modeTime_btn");
        Assert.All(PlayerGroup.instance.ringGroups, rg => Assert.False(rg.CheckFullEmpty()));
        Assert.Contains("text time_t: 39", Play.Screen);
    }
}
