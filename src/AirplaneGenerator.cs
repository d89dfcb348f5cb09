/*
 * Spawns player and enemy airplanes from the object pool at random safe-zone positions under the
 * foreground transform, then sets them up through Airplane's setters. The player also gets
 * remote-config responsiveness, a name, three seconds of invincibility and a damage scale that
 * falls as the saved difficulty rises. Enemies are made invincible only when asked.
 */
using UnityEngine;

public sealed class AirplaneGenerator : MonoBehaviour {
    public Transform foreground;

    private ObjectPool objectPool;
    private SafeZone safeZone;
    private SaveDataManager saveDataManager;

    // Public Methods

    void Awake() {
        objectPool = ServiceLocator.GetService<ObjectPool>();
        safeZone = ServiceLocator.GetService<SafeZone>();
        saveDataManager = ServiceLocator.GetService<SaveDataManager>();
    }

    public Player CreatePlayer(string playerName, string frameName = "default") {
        var startPosition = safeZone.PickRandomPosition();

        // create airplane
        var go = objectPool.Pick("Player", false, startPosition, Quaternion.identity);
        // Keeps the world position picked above while parenting the object under foreground.
        go.transform.SetParent(foreground, true);
        go.SetActive(true);

        var player = go.GetComponent<Player>();
        player.Airplane.SetBaseResponsiveness(RemoteConfig.PlayerResponsiveness());
        player.Airplane.SetSizeScale(RemoteConfig.AirplaneSizeScale());
        player.Airplane.SetAirplaneName(playerName);
        player.Airplane.ResetFrame(frameName);
        // This runs after the setters have called ApplyExp, so the starting velocity uses the
        // experience-based speed.
        player.Airplane.Motor.SetDirectionImmediately(Random.Range(0, 360f));
        player.Airplane.MakeInvicibleForSeconds();

        var difficulty = saveDataManager.Difficulty;
        var extraPower = RemoteConfig.PlayerExtraDamage();
        var playerMinDamage = RemoteConfig.PlayerMinDamage();
        // Example with extra power 0.5: difficulty 0 gives a bonus of log2(1) × 0.5 = 0 and a
        // scale of min + 0.5. Difficulty 1 gives a bonus of 0.5 and a scale of min. Difficulty 3
        // gives a bonus of 1 and a scale of min − 0.5.
        var diffBonus = Mathf.Log(difficulty + 1, 2f) * extraPower;
        var damageScale = playerMinDamage + extraPower - diffBonus;

        player.Airplane.ShooterController.damageScale = damageScale;
        return player;
    }

    public Enemy CreateEnemy(string frameName, bool invincible) {
        var startPosition = safeZone.PickRandomPosition();

        var go = objectPool.Pick("Enemy", false, startPosition, Quaternion.identity);
        go.transform.SetParent(foreground, true);
        go.SetActive(true);

        var enemy = go.GetComponent<Enemy>();
        enemy.Airplane.SetSizeScale(RemoteConfig.AirplaneSizeScale());
        enemy.Airplane.ResetFrame(frameName);
        enemy.Airplane.Motor.SetDirectionImmediately(Random.Range(0, 360f));

        if (invincible) {
            enemy.Airplane.MakeInvicibleForSeconds();
        }
        return enemy;
    }
}
