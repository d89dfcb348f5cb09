using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The airplane rules in the game scene as the example builds it, on the planes its own generator
/// and pool hand out: exp, health, death and the pool; the gun's heat and the bullets; pickups,
/// the arena's borders, the finder and the bot's choice of target; the player's damage scale.
/// </summary>
public class AirplaneRulesTests : TestWorld
{
    /// <summary>
    /// The game scene with its 20 enemies calmed (no bot, no gun, no spawning coroutine), so only
    /// what a test does changes a plane; the player waits at the centre.
    /// </summary>
    private Enemy[] Play()
    {
        StartInGameScene();
        var manager = Get<EnemyManager>();
        manager.StopAllCoroutines();
        foreach (Enemy e in manager.Enemies)
        {
            e.GetComponent<Bot>().enabled = false;
            e.Airplane.ShooterController.StopShoot();
        }
        Place(Get<AirplaneManager>().CurrentPlayer.Airplane, 0f, 0f, 0f);
        return manager.Enemies.ToArray();
    }

    /// <summary>An enemy flying straight (no steering) at full health with this exp, placed.</summary>
    private static Airplane Plane(Enemy e, float x, float y, float heading, float exp = 0f)
    {
        e.GetComponent<SteeringController>().enabled = false;
        e.Airplane.SetExp(exp);
        e.Airplane.Health.Health = 100f;
        return Place(e.Airplane, x, y, heading);
    }

    private static Airplane Place(Airplane a, float x, float y, float heading)
    {
        a.transform.position = new Vector3(x, y, a.transform.position.z);
        a.Motor.SetDirectionImmediately(heading);
        return a;
    }

    [Fact]
    public void ExpHealthDeathAndThePool()
    {
        Enemy[] enemies = Play();
        Airplane p = Get<AirplaneManager>().CurrentPlayer.Airplane;
        // The generator's player damage scale at difficulty 0 with the defaults: 0.8 + 0.5.
        Assert.Equal(1.3f, p.ShooterController.damageScale, 4);

        // 60 % of exp counts: scale 1 + 0.2 × e (cap 10), speed 10 + e (cap 30), turn rate
        // 0.4 + 0.005 × e (within 0.05..1), power e; negative exp counts as 0.
        p.SetExp(10f);
        AssertShape(p, 2.2f, 16f, 0.43f, 6f);
        p.SetExp(1000f);
        AssertShape(p, 10f, 30f, 1f, 600f);
        p.SetExp(-5f);
        AssertShape(p, 1f, 10f, 0.4f, 0f);
        p.SetBaseResponsiveness(0f);
        Assert.Equal(0.05f, p.Motor.responsiveness, 4);

        // Health stays within 0..max; invincible, a hit changes nothing and reports nothing;
        // an overkill reports 0 and kills.
        Airplane h = enemies[0].Airplane;
        var reports = new List<float>();
        h.Health.OnDamaged += (health, attacker) => reports.Add(health);
        h.Health.Health = 150f;
        Assert.Equal(100f, h.Health.Health);
        h.Health.Health = -5f;
        Assert.Equal(0f, h.Health.Health);
        h.Health.Health = 40f;
        h.Health.Invincible = true;
        h.Health.MakeDamage(30f, p);
        Assert.Equal(40f, h.Health.Health);
        Assert.Empty(reports);
        h.Health.Invincible = false;
        h.Health.MakeDamage(30f, p);
        h.Health.IncreaseHealth(500f);
        Assert.Equal(100f, h.Health.Health);
        h.Health.MakeDamage(250f, p);
        Assert.Equal(new[] { 10f, 0f }, reports);
        Assert.True(h.Killed);

        // Kill: OnDeath and the explosion once, back to the pool, out of the manager's list,
        // five cubes per exp (3 gives 15; 30 gives 150, capped at 100).
        var manager = Get<AirplaneManager>();
        var cubes = Get<CubeManager>();
        Airplane a = enemies[1].Airplane, b = enemies[2].Airplane;
        a.SetExp(3f);
        b.SetExp(30f);
        int deaths = 0, count = cubes.debug_currentCubeCount, booms = Explosions();
        a.OnDeath += x => deaths++;
        a.Kill(null);
        a.Kill(p);
        Assert.Equal(1, deaths);
        Assert.Equal(booms + 1, Explosions());
        Assert.False(a.gameObject.activeSelf);
        Assert.DoesNotContain(a, manager.Airplanes);
        Assert.Equal(count + 15, cubes.debug_currentCubeCount);
        b.Kill(null);
        Assert.Equal(count + 115, cubes.debug_currentCubeCount);

        // The pool hands the last plane back; picking registers it again.
        Enemy again = Get<AirplaneGenerator>().CreateEnemy("default", false);
        Assert.Same(b, again.Airplane);
        Assert.Contains(b, manager.Airplanes);
        Assert.False(b.Killed);

        // At the top difficulty (1) the player's damage scale falls to 0.8 + 0.5 - 0.5.
        Get<SaveDataManager>().RankPoint = 1000000;
        EngineHost.LoadScene(Example.Game.Play);
        EngineHost.Run(0.1f);
        Assert.Equal(0.8f, Get<AirplaneManager>().CurrentPlayer.ShooterController.damageScale, 4);
    }

    private static void AssertShape(Airplane a, float scale, float speed, float turn, float power)
    {
        Assert.Equal(scale, a.transform.localScale.x, 3);
        Assert.Equal(speed, a.Motor.speed, 3);
        Assert.Equal(turn, a.Motor.responsiveness, 3);
        Assert.Equal(power, a.ShooterController.power, 3);
    }

    private static int Explosions()
    {
        return EngineHost.AllObjects().Count(go => go.name.StartsWith("Explosion") && go.GetComponent<ParticleSystem>().isPlaying);
    }

    [Fact]
    public void GunHeatAndBullets()
    {
        Enemy[] enemies = Play();
        // The player flies along the empty strip between the safe edge and the death border.
        Player player = Get<AirplaneManager>().CurrentPlayer;
        Airplane p = Place(player.Airplane, -80f, 105f, 0f);
        p.SetExp(0f);
        p.Health.Invincible = false;
        AirplaneShooterController gun = player.ShooterController;
        // Two targets wait in the strip at the bottom.
        Airplane first = Plane(enemies[0], -80f, -105f, 0f);
        Airplane second = Plane(enemies[1], -70f, -105f, 0f);

        // Power 4: a volley every 0.14 s, bullets 1.12; heat 0.05 a volley while firing.
        gun.power = 4f;
        var volleys = new List<float>();
        Record(gun, volleys, () =>
        {
            Do("down ShootButton");
            EngineHost.Run(0.5f);
        });
        AssertGaps(volleys, 0.14f);
        Assert.Equal(0.05f * volleys.Count, gun.Heat, 4);
        AssertBullets(p, 1.12f);
        Do("up ShootButton");

        // Power 100: 0.1 s (the floor), bullets 3 (the cap); at heat 1 the gun locks.
        gun.power = 100f;
        volleys = new List<float>();
        Record(gun, volleys, () =>
        {
            Do("down ShootButton");
            while (!gun.IsHeatSleeping && Time.time < 8f)
            {
                EngineHost.Frame();
            }
        });
        AssertGaps(volleys, 0.1f);
        AssertBullets(p, 3f);
        Assert.Equal(1f, gun.Heat);

        // Locked with the button held: no volley while it cools at 0.5 a second to 0.
        int fired = volleys.Count;
        Record(gun, volleys, () => EngineHost.Run(1f));
        Assert.InRange(gun.Heat, 0.48f, 0.52f);
        Record(gun, volleys, () => EngineHost.Run(0.9f));
        Assert.True(gun.IsHeatSleeping);
        Assert.Equal(fired, volleys.Count);
        Record(gun, volleys, () => EngineHost.Run(0.2f));
        Assert.False(gun.IsHeatSleeping);
        Assert.Equal(fired + 1, volleys.Count);
        Do("up ShootButton");
        EngineHost.Run(0.7f);

        // One volley at two planes in a row ahead: only the first takes 5 × 1.3, once.
        var hits = new List<Airplane>();
        var kills = new List<Airplane>();
        gun.OnHitOther += hits.Add;
        gun.OnKillOther += kills.Add;
        Ahead(p, first, 4f);
        Ahead(p, second, 7f);
        Volley(gun);
        Assert.Equal(93.5f, first.Health.Health, 3);
        Assert.Equal(100f, second.Health.Health);
        Assert.Equal(new[] { first }, hits);
        Assert.Empty(kills);

        // A hit that empties the plane reports the kill.
        first.Health.Health = 6f;
        Ahead(p, first, 4f);
        Volley(gun);
        Assert.True(first.Killed);
        Assert.Equal(new[] { first }, kills);

        // A bullet fired from inside its owner passes it and hits the next plane (5 × 2).
        var pool = Get<ObjectPool>();
        Ahead(p, second, 4f);
        Bullet own = pool.Pick("Bullet", true, p.transform.position, Quaternion.identity).GetComponent<Bullet>();
        own.Fire(p, 0f, 1f, 2f);
        EngineHost.Run(0.2f);
        Assert.Equal(100f, p.Health.Health);
        Assert.Equal(90f, second.Health.Health, 3);

        // A bullet that hits nothing goes back to the pool after its 0.3 s.
        Bullet stray = pool.Pick("Bullet", true, p.transform.position, Quaternion.identity).GetComponent<Bullet>();
        stray.Fire(p, 90f, 1f, 1f);
        EngineHost.Run(0.25f);
        Assert.True(stray.gameObject.activeSelf);
        EngineHost.Run(0.1f);
        Assert.False(stray.gameObject.activeSelf);
    }

    private static void Record(AirplaneShooterController gun, List<float> times, System.Action run)
    {
        System.Action add = () => times.Add(Time.time);
        gun.OnShoot += add;
        run();
        gun.OnShoot -= add;
    }

    /// <summary>Puts the plane this far ahead of the shooter, flying the same way.</summary>
    private static void Ahead(Airplane shooter, Airplane plane, float distance)
    {
        Place(plane, shooter.Position.x + distance, shooter.Position.y, 0f);
    }

    /// <summary>One volley at power 0 (the next is 0.2 s away), then 0.2 s for the bullet.</summary>
    private static void Volley(AirplaneShooterController gun)
    {
        gun.power = 0f;
        Do("down ShootButton");
        EngineHost.Run(0.05f);
        Do("up ShootButton");
        EngineHost.Run(0.2f);
    }

    private static void AssertGaps(List<float> times, float interval)
    {
        Assert.True(times.Count >= 3, times.Count + " volleys");
        for (int i = 1; i < times.Count; i++)
        {
            Assert.InRange(times[i] - times[i - 1], interval - 0.001f, interval + 0.021f);
        }
    }

    private static void AssertBullets(Airplane owner, float size)
    {
        Bullet[] live = EngineHost.AllObjects().Select(go => go.GetComponent<Bullet>())
            .Where(b => b != null && b.gameObject.activeInHierarchy && b.currentOwner == owner).ToArray();
        Assert.NotEmpty(live);
        Assert.All(live, b => Assert.Equal(size, b.transform.localScale.x, 3));
    }

    [Fact]
    public void PickupsBordersFinderAndBotTargets()
    {
        Enemy[] enemies = Play();
        var cubes = Get<CubeManager>();
        var hearts = Get<HeartBoxManager>();
        int cubeCount = cubes.debug_currentCubeCount;
        int heartCount = hearts.GetComponentsInChildren<HeartBox>().Length;
        Assert.Equal(cubeCount, cubes.GetComponentsInChildren<Cube>().Length);

        // Two big planes at one spot in the empty strip: a cube dropped there is collected once.
        Airplane a = Plane(enemies[0], -40f, 105f, 0f, 10f);
        Airplane b = Plane(enemies[1], -40f, 105f, 0f, 10f);
        Cube cube = cubes.GetComponentInChildren<Cube>();
        Drop(cube, a);
        EngineHost.Run(0.05f);
        Assert.Equal(20.1f, a.Exp + b.Exp, 4);
        Assert.Equal(cubeCount, cubes.debug_currentCubeCount);
        Assert.Equal(cubeCount, cubes.GetComponentsInChildren<Cube>().Length);

        // A heart box gives +3 health; the manager keeps its count.
        Place(b, 40f, 105f, 0f);
        b.Health.Health = 50f;
        HeartBox heart = hearts.GetComponentInChildren<HeartBox>();
        Drop(heart, b);
        EngineHost.Run(0.05f);
        Assert.Equal(53f, b.Health.Health);
        Assert.Equal(heartCount, hearts.GetComponentsInChildren<HeartBox>().Length);

        // A plane whose collider is on another layer collects nothing.
        Airplane c = Plane(enemies[2], 0f, 105f, 0f, 10f);
        c.GetComponentInChildren<Collider2D>().gameObject.layer = 0;
        Cube missed = cubes.GetComponentsInChildren<Cube>().First(x => x != cube);
        Drop(missed, c);
        EngineHost.Run(0.05f);
        Assert.Equal(10f, c.Exp);
        Assert.True(missed.isActive);

        // Crossing the safe edge raises one event each way; past the death border the plane dies.
        Airplane s = Plane(enemies.Skip(3).First(e => !e.Airplane.Killed), 60f, 95f, 90f);
        EngineHost.Run(0.05f);
        int enter = 0, exit = 0;
        s.Safety.OnEnterDangerZone += () => enter++;
        s.Safety.OnExitDangerZone += () => exit++;
        EngineHost.Run(0.8f);
        Assert.Equal((1, 0), (enter, exit));
        Place(s, 60f, 90f, 90f);
        EngineHost.Run(0.1f);
        Assert.Equal((1, 1), (enter, exit));
        Place(s, 60f, 109f, 90f);
        EngineHost.Run(0.05f);
        Assert.False(s.Killed);
        EngineHost.Run(0.1f);
        Assert.True(s.Killed);

        // Far from the arena, with no frame run: the closest plane within the distance (the
        // edge counts), through the filter.
        Airplane near = Place(a, 997f, 0f, 0f);
        Airplane far = Place(b, 1005f, 0f, 0f);
        var origin = new Vector2(1000f, 0f);
        AirplaneFinder finder = Get<AirplaneManager>().Finder;
        Assert.Null(finder.FindClosestOne(origin, 2.9f));
        Assert.Same(near, finder.FindClosestOne(origin, 3f));
        Assert.Same(near, finder.FindClosestOne(origin, 10f));
        Assert.Same(far, finder.FindClosestOne(origin, 10f, t => t != near));

        // A bot there attacks the plane ahead, not the closer one behind it.
        Place(c, 1000f, 0f, 0f);
        Assert.Same(far.transform, Target(c));
        Place(c, 1000f, 0f, 180f);
        Assert.Same(near.transform, Target(c));
    }

    /// <summary>Puts a pickup on the plane (the managers orbit it round its base position).</summary>
    private static void Drop(MovableItem item, Airplane on)
    {
        item.basePos = on.transform.position;
        item.MoveTo(on.Position);
    }

    /// <summary>The bot, back in its default state, evaluates once: whom its attack follows.</summary>
    private static Transform Target(Airplane plane)
    {
        Enemy e = plane.GetComponent<Enemy>();
        e.GetComponent<Bot>().SetState<BotDefaultState>();
        var follow = e.GetComponent<SteeringFollow>();
        follow.target = null;
        e.GetComponentInChildren<BotDefaultState>().OnEvaluate();
        return follow.target;
    }
}
