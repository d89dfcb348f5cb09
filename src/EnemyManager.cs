/*
 * Fills the match with AI enemies and tracks the living ones. Start first creates 20 enemies with
 * random experience and health loss. It then runs a coroutine that keeps adding invincible enemies
 * at random intervals while auto generation is on and the airplane count allows. Each created
 * enemy is listed, and is removed again when its Airplane reports death.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public sealed class EnemyManager : MonoBehaviour
{
    [SerializeField]
    private EnemyData enemyData;

    [SerializeField]
    private int maxAirplaneCount = 30;

    public bool autoGeneration = true;

    private readonly List<Enemy> enemies = new List<Enemy>(50);

    private AirplaneManager airplaneManager;
    private AirplaneGenerator airplaneGenerator;
    private AirframeManager airframeManager;
    private SaveDataManager saveDataManager;

    // for outside
    public EnemyData Data { get { return enemyData; } }
    public List<Enemy> Enemies { get { return enemies; } }

    void Awake()
    {
        airplaneManager = ServiceLocator.GetService<AirplaneManager>();
        airplaneGenerator = ServiceLocator.GetService<AirplaneGenerator>();
        airframeManager = ServiceLocator.GetService<AirframeManager>();
        saveDataManager = ServiceLocator.GetService<SaveDataManager>();
    }

    void Start()
    {
        PrepareEnemies();
        StartCoroutine(CreateEnemiesOnRandom());
    }

    IEnumerator CreateEnemiesOnRandom()
    {
        while (true)
        {
            // While generation is off, the loop polls every 0.5 s, so it resumes soon after the
            // flag is set again.
            if (autoGeneration == false)
            {
                yield return new WaitForSeconds(0.5f);
                continue;
            }

            float delay = UnityEngine.Random.Range(1f, 5f);
            yield return new WaitForSeconds(delay);

            // Spawns while the count is at most maxAirplaneCount; at 30 one more is still added,
            // giving 31.
            if (airplaneManager.Airplanes.Count <= maxAirplaneCount)
            {
                string frameName = airframeManager.PickRandomAirframeName();
                CreateEnemy(frameName, true);
            }
        }
    }

    private void PrepareEnemies()
    {
        // Prepare airframe list before create new enemy.
        float difficulty = saveDataManager.Difficulty;
        airframeManager.RefreshRandomAirframeRatio(difficulty);

        // Setup exp and damage
        List<RandomItem> scoreRatios = new List<RandomItem>();
        // Candidate experience caps with their ratios, passed to RandomUtils.Pick; the picked cap
        // bounds the random exp below.
        scoreRatios.Add(new RandomItem() { item = 5f, ratio = 1f });
        scoreRatios.Add(new RandomItem() { item = 7f, ratio = 0.2f });
        scoreRatios.Add(new RandomItem() { item = 12f, ratio = 0.1f });
        scoreRatios.Add(new RandomItem() { item = 17f, ratio = 0.05f });

        for (int i = 0; i < 20; i++)
        {
            // Create enemy
            RandomItem picked = RandomUtils.Pick(scoreRatios);
            // Float Random.Range includes both ends, so exp lies between 0 and the picked cap, and
            // damage between 0 and 10.
            float exp = UnityEngine.Random.Range(0, (float)picked.item);
            float damage = UnityEngine.Random.Range(0, 10f);
            CreateEnemy(airframeManager.PickRandomAirframeName(), false, exp, damage);
        }
    }

    private void CreateEnemy(string frameName, bool invincible,
        float exp = 0f, float damage = 0f)
    {
        Enemy enemy = airplaneGenerator.CreateEnemy(frameName, invincible);
        string name = enemyData.PickRandomName();
        enemy.EnemyName.SetName(name);
        enemy.Airplane.SetAirplaneName(name);
        enemy.Airplane.SetExp(exp);
        // Damage lowers health directly, so these initial enemies start already hurt.
        enemy.Airplane.Health.Health -= damage;

        enemy.Airplane.OnDeath += HandleEnemyDeath;

        enemies.Add(enemy);
    }

    private void HandleEnemyDeath(Airplane airplane)
    {
        // Unsubscribing keeps each subscription to a single call, so creating an enemy on the same
        // Airplane again adds exactly one handler.
        airplane.OnDeath -= HandleEnemyDeath;

        Enemy enemy = airplane.GetComponent<Enemy>();
        enemies.Remove(enemy);
    }
}
