/*
 * Checks the first launch on empty storage: the SDK and platform calls are logged, and the
 * tutorial's board and tray appear instead of the main menu. Its scripted drops accept only the
 * asked cell, each step loads the next layout and hint objects, and the last step clears the
 * board, sets guide_new to false and deals a normal tray. The guide button replays it, and
 * backInGuide_btn leaves it for the menu.
 */
using UnityEngine;
using Xunit;

public class TutorialTests
{
    [Fact]
    public void FirstStartGoesStraightIntoTheTutorial()
    {
        // Start with no prefs is the first launch, so no tutorial flag is stored yet.
        string log = Play.Start();
        Assert.Contains("java: currentActivity.hideSplash()", log);
        Assert.Contains("facebook: init", log);
        Assert.Contains("umeng: start", log);
        Assert.Contains("java: currentActivity.loadVideo", log);
        Assert.False(Play.Active("main"));
        Assert.Equal("... ... ... ... .B. ... ... ... ...", Play.Board());
        Assert.Equal("... B.B ...", Play.Tray());
    }

    [Fact]
    public void TutorialTakesOnlyTheAskedCellAndEndsInAGame()
    {
        Play.Start();
        // Cell 3 is not the asked cell, so the piece returns and the tray is unchanged.
        Play.Do("drag 1 3");
        Assert.Equal("... B.B ...", Play.Tray());
        Play.Do("drag 1 4");
        Assert.Equal("... .BB ... .R. ..R ... ... ... ...", Play.Board());
        Assert.Contains("text curScore_t: 3", Play.Screen);
        // The hint for the next step is built under hand and Mask, which are emptied once the
        // tutorial ends.
        Assert.Equal(2, GameObject.Find("hand").transform.childCount);
        Assert.Equal(1, GameObject.Find("Mask").transform.childCount);

        // Cell 4 is refused for piece 2, which only goes into cell 5.
        Play.Do("drag 2 4");
        Assert.Equal("... ... R..", Play.Tray());
        Play.Do("drag 2 5");
        Assert.Equal("... .BB ... ... ... ... ... ... ...", Play.Board());
        // This last drop clears every ring, bringing the score to 18.
        Play.Do("drag 1 1");
        Assert.Equal("... ... ... ... ... ... ... ... ...", Play.Board());
        Assert.Contains("text curScore_t: 18", Play.Screen);
        Assert.Equal("false", Play.Pref("guide_new"));
        Assert.All(PlayerGroup.instance.ringGroups, rg => Assert.False(rg.CheckFullEmpty()));
        Assert.Equal(0, GameObject.Find("hand").transform.childCount);
        Assert.Equal(0, GameObject.Find("Mask").transform.childCount);

        Play.Do("click back_btn");
        Play.Do("click guide_btn");
        Assert.Equal("... B.B ...", Play.Tray());
        Play.Do("drag 1 4");
        // Leaving mid-tutorial returns to the menu, and classic mode then opens a normal game with
        // its back and eraser buttons.
        Play.Do("click backInGuide_btn");
        Assert.Contains("buttons: modeBasic_btn modeTime_btn guide_btn sound_btn", Play.Screen);
        Play.Do("click modeBasic_btn");
        Assert.Contains("buttons: back_btn earse_btn", Play.Screen);
    }
}
