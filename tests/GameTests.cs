/*
 * Checks a Basic game from saved states: Play.Saved writes the tray and board into storage and the
 * menu's classic button restores them, then drag, key and click commands act and the board, tray,
 * score and prefs are read back. The tests cover the single free eraser at a dead end, the eraser
 * button, saving with back across restarts, the debug keys, and the Diamond and One modes.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests
{
    [Fact]
    public void ADeadEndSpendsTheFreeEraserOnceThenShowsTheEndAlert()
    {
        // With Earse=true the dead end after piece 0 fills cell 8 spends the eraser instead of
        // showing the end alert.
        Play.Saved(Play.DeadTray, Play.DeadBoard, "Earse=true");
        Play.Do("drag 0 8");
        string board = Play.Board();
        // Rings are conserved: DeadBoard holds 17 rings, the dropped piece adds 1, and each ring
        // that leaves the board adds one point, so the two counts always sum to 18.
        Assert.Equal(18, board.Count(char.IsLetter) + PlayerGroup.instance.curScore);
        // After the drop the board holds six colours; five remain once the eraser has taken one.
        Assert.Equal(5, board.Where(char.IsLetter).Distinct().Count());
        Assert.All(PlayerGroup.instance.ringGroups, rg => Assert.False(rg.CheckFullEmpty()));
        Assert.Equal("false", Play.Pref("Earse"));

        // Without Earse the same dead end shows the alert, and a score of 0 against Best_Basic=0
        // still sets Basic_new.
        Play.Saved(Play.DeadTray, Play.DeadBoard, "Best_Basic=0");
        Play.Do("drag 0 8");
        Assert.Contains("text endAlert_t:   No more moves / Press to continue", Play.Screen);
        Play.Do("click end_btn");
        string screen = Play.Screen;
        Assert.Contains("text curScore_t: 0", screen);
        Assert.Contains("text bestScore_t: 0", screen);
        Assert.Contains("text new: New high score", screen);
        Assert.Equal("true", Play.Pref("Basic_new"));
    }

    [Fact]
    public void TheEraserClearsOneColourOnceAndNothingOnAnEmptyBoard()
    {
        Play.Start("guide_new=false");
        // No eraser is stored here, so clicking it changes nothing and the button stays.
        Play.Do("click earse_btn");
        Assert.Contains("earse_btn", Play.Screen);

        // The three G rings are the only ones on the board; erasing G empties it and scores 3, one
        // point per ring.
        Play.Saved("R.. ... ...", Play.Cells((0, "G.."), (4, ".GG")), "Earse=true");
        Assert.Contains("uploadStatistic(使用橡皮, 2)", Play.Do("click earse_btn"));
        Assert.Equal(Play.Cells(), Play.Board());
        Assert.Contains("text curScore_t: 3", Play.Screen);
        Assert.DoesNotContain("earse_btn", Play.Screen);
    }

    [Fact]
    public void BackSavesTheGameAndTheMenuRestoresItAfterARestart()
    {
        Play.Saved("R.. .G. ..B", Play.Cells((0, "R.."), (1, "R.."), (5, ".B.")));
        Play.Do("drag 0 2");
        // Quitting right after the drop that cleared row R still keeps the game, since the score
        // of 3 survives into the next session.
        Play.Restart(quit: true);
        Play.Do("click modeBasic_btn");
        Play.Do("drag 1 4");
        Play.Do("click back_btn");
        Assert.Contains("buttons: modeBasic_btn", Play.Screen);
        Play.Restart(quit: true);
        Play.Do("click modeBasic_btn");
        // The state saved by back_btn comes back after the second restart: the dropped G in cell
        // 4, the old B in cell 5 and the remaining B piece.
        Assert.Equal(Play.Cells((4, ".G."), (5, ".B.")), Play.Board());
        Assert.Equal("... ... ..B", Play.Tray());
        Assert.Contains("text curScore_t: 3", Play.Screen);
    }

    [Fact]
    public void KeysAEraseOnceThenAlertSDealsADRebuildsFromTheSave()
    {
        Play.Saved("R.. .G. ..B", Play.Cells((0, "Y.."), (3, "..C")), "Earse=true");
        // S deals a new tray, and D rebuilds both tray and board from the Basic save.
        Play.Do("key S");
        Assert.NotEqual("R.. .G. ..B", Play.Tray());
        Play.Do("key D");
        Assert.Equal("R.. .G. ..B", Play.Tray());
        Assert.Equal(Play.Cells((0, "Y.."), (3, "..C")), Play.Board());
        // The first A spends the eraser and leaves one filled cell; the second finds no eraser and
        // shows the end alert.
        Play.Do("key A");
        Assert.Single(GameGroup.instance.ringGroups, rg => !rg.CheckFullEmpty());
        Play.Do("key A");
        Assert.True(GameView.instance.EndAlert.activeSelf);
    }

    [Fact]
    public void DiamondHasThirteenCellsAndNoLargeRingsAndOneDealsOnlyTheMiddle()
    {
        Play.Start("guide_new=false", "Basic_new=false");
        // Diamond mode has 13 cells and deals no piece with a large ring; One mode has 9 cells and
        // deals only the middle slot, refilled after each drop.
        Play.Capture(() => { MainView.instance.ChangeMode(EMode.Diamond); Engine.Run(1); });
        Assert.Equal(13, GameGroup.instance.ringGroups.Count);
        Assert.All(PlayerGroup.instance.ringGroups, rg => Assert.Equal(-1, rg.GetRingColor(2)));

        Play.Capture(() => { MainView.instance.ChangeMode(EMode.One); Engine.Run(1); });
        Assert.Equal(9, GameGroup.instance.ringGroups.Count);
        Assert.Matches(@"^\.\.\. [^ ]*[A-Z][^ ]* \.\.\.$", Play.Tray());
        Play.Do("drag 1 0");
        Assert.Matches(@"^\.\.\. [^ ]*[A-Z][^ ]* \.\.\.$", Play.Tray());
    }

    [Fact]
    public void DiamondClearsTheColourAlongTheWholeLineAcrossAGap()
    {
        string board = "... ... ... ... .R. G.. ... .R. .R. ... ... ... ...";
        Play.Start("guide_new=false", "Basic_new=false", "Diamond_new=false", "Diamond=" + Play.Map("R.. .G. ...") + "@" + Play.Map(board));
        Play.Capture(() => { MainView.instance.ChangeMode(EMode.Diamond); Engine.Run(1); });
        // Dropping R into cell 6 removes the R rings in cells 4, 6, 7 and 8, leaving only G in
        // cell 5, and scores 4.
        Play.Do("drag 0 6");
        Assert.Equal("... ... ... ... ... G.. ... ... ... ... ... ... ...", Play.Board());
        Assert.Contains("text curScore_t: 4", Play.Screen);
    }
}
