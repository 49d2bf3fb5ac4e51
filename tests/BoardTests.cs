/*
 * Xunit tests of the board rules. The tests load a saved game with Play.Saved(tray, board) and
 * then drag tray pieces onto cells. A tray is three pieces and a board is nine cells, each written
 * as three characters, one per ring size, with a colour letter or '.' for empty. Play.Cells builds
 * a board text from (cell index, sizes) pairs, leaving the other cells empty. Cells run 0 to 8 row
 * by row, so (3,4,5) is a row and (0,4,8) a diagonal. The tests check the board and tray texts,
 * the on-screen score text and fields of PlayerGroup and GameGroup.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BoardTests
{
    [Fact]
    public void ClassicGameClearsALineAndDealsOnceAllThreePiecesAreDown()
    {
        Play.Saved("R.. .G. ..B", Play.Cells((0, "R.."), (1, "R..")));
        // One ring group per board cell.
        Assert.Equal(9, GameGroup.instance.ringGroups.Count);
        // Red at size 0 on cell 2 joins the red rings on cells 0 and 1, so row 0-1-2 clears and
        // scores 3.
        Play.Do("drag 0 2");
        Assert.Equal(Play.Cells(), Play.Board());
        Assert.Contains("text curScore_t: 3", Play.Screen);
        Play.Do("drag 1 4");
        // Pieces 0 and 1 are used up and show as empty, while piece 2 waits.
        Assert.Equal("... ... ..B", Play.Tray());
        Play.Do("drag 2 8");
        // After the third drop, green on 4 and blue on 8 make no line. With all three pieces
        // placed, a new tray is dealt in which no group is fully empty, and the score stays 3.
        Assert.Equal(Play.Cells((4, ".G."), (8, "..B")), Play.Board());
        Assert.All(PlayerGroup.instance.ringGroups, rg => Assert.False(rg.CheckFullEmpty()));
        Assert.Contains("text curScore_t: 3", Play.Screen);
    }

    [Fact]
    public void ALineOfOneColourClearsInEachDirectionAndAnotherColourBreaksIt()
    {
        // The lines cover a row, a column, the main diagonal and the other diagonal. In the last
        // one the drop fills the middle cell, so completion is checked from any position in the
        // line.
        foreach (var (a, b, c) in new[] { (3, 4, 5), (4, 7, 1), (0, 4, 8), (2, 6, 4) })
        {
            Play.Saved("R.. ... ...", Play.Cells((a, ".R."), (b, ".R.")));
            Play.Do("drag 0 " + c);
            Assert.Equal(Play.Cells(), Play.Board());
        }
        // Green at cell 4 breaks row 3-4-5, so the red dropped on cell 5 stays and nothing clears.
        Play.Saved("R.. ... ...", Play.Cells((3, ".R."), (4, ".G.")));
        Play.Do("drag 0 5");
        Assert.Equal(Play.Cells((3, ".R."), (4, ".G."), (5, "R..")), Play.Board());
    }

    [Fact]
    public void APieceGoesBackWhereOneOfItsSizesIsTaken()
    {
        // Piece RR. needs sizes 0 and 1, and cell 0 already holds size 1, so the drop is refused.
        Play.Saved("RR. ... ...", Play.Cells((0, ".G.")));
        Play.Do("drag 0 0");
        Assert.Equal(Play.Cells((0, ".G.")), Play.Board());
        Assert.Equal("RR. ... ...", Play.Tray());
        // The refused piece returns to its slot with its rings at local position zero.
        Assert.Equal(Vector3.zero, PlayerGroup.instance.ringGroups[0].rings.localPosition);
    }

    [Fact]
    public void ACellOfThreeSizesInOneColourScoresThree()
    {
        // Cell 0 holds red at sizes 0 and 2, so dropping the red size 1 fills all three sizes in
        // one colour and the cell clears alone for 3 points.
        Play.Saved(".R. .R. ...", Play.Cells((0, "R.R"), (2, "G.R")));
        Play.Do("drag 0 0");
        Assert.Equal(Play.Cells((2, "G.R")), Play.Board());
        Play.Do("drag 1 2");
        // Cell 2 becomes GRR, mixed colours, so it stays and the score is still 3.
        Assert.Equal(Play.Cells((2, "GRR")), Play.Board());
        Assert.Contains("text curScore_t: 3", Play.Screen);
    }

    [Fact]
    public void ClearingDropsInARowMultiplyThePointsAndAMissResetsTheChain()
    {
        Play.Saved("R.. G.. B..", Play.Cells((0, ".R."), (1, ".R."), (3, ".G."), (4, ".G.")));
        // The first clear, row 0-1-2 in red, is worth 3.
        Play.Do("drag 0 2");
        // Clearing row 3-4-5 in green with the next drop shows "Combine X 2" and earns 3 × 2 = 6,
        // for the total of 9 checked below.
        Play.Capture(() => { Host.Drag(1, 5); Engine.Frame(); });
        Assert.Contains(Object.FindObjectsOfType<Text>(), t => t.text == "Combine X 2");
        Play.Do("wait 0");
        Assert.Contains("text curScore_t: 9", Play.Screen);
        // Blue on cell 8 clears nothing, which must reset elimChan to 0.
        Play.Do("drag 2 8");
        Assert.Equal(0, PlayerGroup.instance.elimChan);
    }

    [Fact]
    public void MoreColoursComeInAsTheScoreGrows()
    {
        Play.Saved("R.. ... ...", Play.Cells());
        // colorMax is 3 below 50, then 4 from 50, 5 from 100, 6 from 130, 7 from 150 and 8 from
        // 200. Each boundary is tried on both sides.
        var steps = new Dictionary<int, int> { { 49, 3 }, { 50, 4 }, { 99, 4 }, { 100, 5 }, { 129, 5 }, { 130, 6 }, { 149, 6 }, { 150, 7 }, { 199, 7 }, { 200, 8 } };
        foreach (var step in steps)
        {
            PlayerGroup.instance.curScore = step.Key;
            PlayerGroup.instance.RefreshColorMax();
            Assert.Equal(step.Value, PlayerGroup.instance.colorMax);
        }
    }

    [Fact]
    public void NewPiecesAreCutFromTheFreeSlots()
    {
        // Every size of every cell is taken except size 2 of cell 4, the "RG." entry.
        string full = string.Join(" ", new[] { "RGB", "GBR", "BRG", "GBR", "RG.", "GBR", "BRG", "GBR", "RGB" });
        Play.Saved("..R ... ...", full);
        // The only free slot, 2, must come back for GetShape(1), and GetShape(2) may use only
        // slots 0 and 1, tried twenty times because of randomness.
        Assert.Equal(new List<int> { 2 }, GameGroup.instance.GetShape(1));
        for (int i = 0; i < 20; i++)
            Assert.All(GameGroup.instance.GetShape(2), slot => Assert.InRange(slot, 0, 1));

        // With cell 4 filled too and the game reloaded through key D, the board is completely full
        // and GetShape(0) gives null.
        PlayerPrefs.SetString("Basic", Play.Map("..R ... ...") + "@" + Play.Map(full.Replace("RG.", "RGB")));
        Play.Do("key D");
        Assert.Null(GameGroup.instance.GetShape(0));

        // With cell 4 emptied instead, GetShape(0) gives two slots.
        Play.Saved("R.. ... ...", full.Replace("RG.", "..."));
        Assert.Equal(2, GameGroup.instance.GetShape(0).Count);
    }

    [Fact]
    public void ARestoredBoardOnWhichNothingFitsIsDealtAnew()
    {
        // Every cell's size 2 is taken and each tray piece needs size 2. Restoring this logs
        // "isFull True", then the board is cleared and a fresh tray is dealt.
        string log = Play.Saved("..R ..G ..B", "..R ..G ..B ..R ..G ..B ..R ..G ..B");
        Assert.Contains("isFull True", log);
        Assert.Equal(Play.Cells(), Play.Board());
        Assert.All(PlayerGroup.instance.ringGroups, rg => Assert.False(rg.CheckFullEmpty()));
    }
}
