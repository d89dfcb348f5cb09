/*
 * Fires the default gun. While shooting, the base class calls DoShoot each physics step. DoShoot
 * rate-limits by an interval that shortens as power rises, then fires one bullet from every pivot
 * along the body's heading. Bullet hits come back through HandleBulletHit, which raises the base
 * hit and kill events. Heat is returned only when a volley actually fires.
 */
using UnityEngine;

/// <summary>
/// 默认射击
/// </summary>
public sealed class DefaultShooter : Shooter
{
    /// <summary>
    /// 子弹物体池名称
    /// </summary>
    public string bulletObjectName = "Bullet";

    /// <summary>
    /// 默认子弹生成间隔
    /// </summary>
    public float defaultShootInterval = 0.2f;

    /// <summary>
    /// 默认发热
    /// </summary>
    public float defaultHeat = 0.05f;

    public Transform[] shooterPivots;

    private ObjectPool objectPool;
    private ParticlePool particlePool;

    /// <summary>
    /// Starting at -100 means the first check passes right after startup.
    /// </summary>
    private float lastShootTime = -100; //上一次射击的时间



    protected override void OnInitialize()
    {
        objectPool = ServiceLocator.GetService<ObjectPool>();
        particlePool = ServiceLocator.GetService<ParticlePool>();
    }

    protected override float DoShoot(float power, float damageScale)
    {
        float time = Time.time;
        // Example: with a 0.2 s default, power 5 gives an interval of 0.125 s. Power above about
        // 6.7 hits the 0.1 s floor.
        if (time - lastShootTime < GetShootInterval(power))
        {
            return 0;
        }

        float direction = transform.eulerAngles.z; //当前机身方向
        for (int i = 0; i < shooterPivots.Length; i++)
        {
            Shoot(shooterPivots[i], power, damageScale, direction);
        }

        // Heat is charged once per volley, however many pivots fired.
        lastShootTime = time;
        return defaultHeat;
    }

    private void Shoot(Transform pivot, float power, float damageScale, float direction)
    {
        var position = pivot.position;
        // Moves the bullet onto the shooter's z plane, whatever the pivot's depth.
        position.z = transform.position.z;
        Bullet bullet = CreateBullet(position);
        float sizeScale = GetSizeScale(power);
        bullet.Fire(OwnerAirplane, direction, sizeScale, damageScale, HandleBulletHit);

        // The muzzle flash is parented to the shooter, then placed 0.2 units along its right axis
        // from the pivot.
        particlePool.PlayAsChild("BulletFire", transform, Vector3.zero).transform.position =
            position + transform.right * 0.2f;
    }

    /// <summary>
    /// 获取子弹射击间距
    /// </summary>
    private float GetShootInterval(float power)
    {
        float minInterval = defaultShootInterval / 2;
        return Mathf.Max(defaultShootInterval - power * 0.015f, minInterval);
    }

    //尺寸控制
    private float GetSizeScale(float power)
    {
        // Example: power 10 gives size 1.3, and the cap of 3 is reached near power 66.7.
        return Mathf.Min(1 + power * 0.03f, 3);
    }

    private Bullet CreateBullet(Vector3 position)
    {
        GameObject go = objectPool.Pick(bulletObjectName, true, position, Quaternion.identity);
        return go.GetComponent<Bullet>();
    }

    private void HandleBulletHit(Bullet bullet, Airplane other, bool killed)
    {
        NotifyHitOther(other, killed);
    }
}
