using Xunit;

public class TimedTests
{
    [Fact]
    public void TimedGameCountsDownFromFortyAndEndsAtZero()
    {
        Play.Start("guide_new=false", "Basic_new=false");
        Play.Do("click modeTime_btn");
        Assert.Contains("text time_t: 39", Play.Screen);
        Play.Do("wait 38");
        Assert.Contains("GameOver", Play.Do("wait 2"));
        Assert.True(Play.Active("end") || Play.Active("manager"));
        Assert.DoesNotContain("cell ", Play.Screen);
    }
}
