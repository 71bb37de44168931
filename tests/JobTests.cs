// One short test a job of ../shared/JOBS.md, through the example's scenes and commands.
using UnityEngine;
using Xunit;

public class JobTests
{
    [Fact]
    public void RunAndTurn()
    {
        string output = Play.Run("play", "right 30");
        Assert.Contains("Alex plays Alex_Run", output);
        Assert.True(Play.Alex.transform.position.x > 1);
        Assert.Equal(1, Play.Alex.transform.localScale.x);
        Play.Run("play", "wait 5", "left 30");
        Assert.True(Play.Alex.transform.position.x < -1);
        Assert.Equal(-1, Play.Alex.transform.localScale.x);
    }
}
