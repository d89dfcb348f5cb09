using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class MatchJobsTests : TestWorld
{
    private readonly ITestOutputHelper o;
    public MatchJobsTests(ITestOutputHelper o) { this.o = o; }

    [Fact]
    public void Explore()
    {
        StartGame();
        Do("click PlayButton");
        for (int i = 0; i < 30; i++)
        {
            Do("wait 0.1");
            var s = Find("GameScene");
            o.WriteLine(Time.time + " " + (s == null ? "-" : s.GetComponent<SceneStateManager>()?.ToString()) + " " + (Get<AirplaneManager>()?.CurrentPlayer != null));
        }
        var sw = System.Diagnostics.Stopwatch.StartNew();
        Do("wait 5");
        o.WriteLine("5s took " + sw.ElapsedMilliseconds);
        o.WriteLine(Screen());
    }
}
