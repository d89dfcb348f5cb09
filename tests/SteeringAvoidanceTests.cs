using UnityEngine;
using Xunit;

public class SteeringAvoidanceTests : TestWorld
{
    [Fact]
    public void ReflectsOffNearWallAndHeadsBackFromOutside()
    {
        StartInGameScene();
        GameObject enemy = Get<EnemyManager>().Enemies[0].gameObject;
        // The plane's own steering would probe each step; the test asks instead.
        enemy.GetComponent<SteeringController>().enabled = false;
        var avoidance = enemy.GetComponent<SteeringAvoidance>();
        float max = avoidance.maxVelocity;

        // The right wall's inner face is at x = 100 (extent 100): 7.07 ahead along the diagonal.
        EngineHost.Run(0.25f);
        Vector2 toWall = avoidance.GetDesiredVelocity(new Vector2(95f, 0f), new Vector2(3f, 3f));
        AssertNear(new Vector2(-0.70710677f, 0.70710677f) * max, toWall);

        EngineHost.Run(0.25f);
        Assert.Equal(Vector2.zero, avoidance.GetDesiredVelocity(new Vector2(95f, 0f), new Vector2(-3f, 0f)));

        EngineHost.Run(0.25f);
        Vector2 back = avoidance.GetDesiredVelocity(new Vector2(120f, 90f), new Vector2(-3f, 0f));
        AssertNear(new Vector2(-0.8f, -0.6f) * max, back);
    }

    [Fact]
    public void SleepingBehaviorsKeepTheHeading()
    {
        StartInGameScene();
        GameObject enemy = Get<EnemyManager>().Enemies[0].gameObject;
        enemy.GetComponent<Bot>().enabled = false;
        enemy.GetComponent<SteeringController>().SleepAllBehaviors();
        // The turn that was under way comes to rest first.
        EngineHost.Run(1f);
        var motor = enemy.GetComponent<AirplaneMotor>();
        motor.SetDirectionImmediately(90f);

        EngineHost.Run(1f);
        Assert.Equal(90f, motor.direction, 1);
    }

    private static void AssertNear(Vector2 expected, Vector2 actual)
    {
        Assert.True((expected - actual).magnitude < 0.01f, "expected " + expected + ", got " + actual);
    }
}
