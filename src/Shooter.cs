/*
 * Base for guns held by a pooled airplane. StartShoot stores power and damageScale, and
 * FixedUpdate passes them to the subclass's DoShoot while shooting is on and the shooter is not
 * asleep. A positive heat result is reported through OnShoot. Subclasses call NotifyHitOther to
 * raise the hit and kill events. OnPicked wipes the owner, state and all subscribers, so set the
 * owner and subscribe after picking.
 */
using UnityEngine;
using UnityEngine.Assertions;

/// <summary>
/// 射击者,一架飞机最多一个
/// 唯一核心为DoShoot
/// </summary>
public abstract class Shooter : PoolObjectBehavior
{
    //发射弹数回调
    public event ShootHandler OnShoot;

    //击中敌方回调
    public event HitHandler OnHitOther;

    //击杀回调
    public event HitHandler OnKillOther;

    private float power;
    private float damageScale = 1f;

    private bool isShooting;
    private bool sleeping;

    /// <summary>
    /// 返回这架飞机的开火状态
    /// </summary>
    public bool IsShooting => isShooting;

    private Airplane ownerAirplane;

    public Airplane OwnerAirplane => ownerAirplane;

    protected override void OnPicked()
    {
        base.OnPicked();
        power = 0;
        damageScale = 1;
        isShooting = false;
        sleeping = false;
        ownerAirplane = null;
        // Clearing the events drops handlers left over from the object's previous use.
        OnShoot = null;
        OnHitOther = null;
        OnKillOther = null;
    }

    public void SetOwnerAirplane(Airplane ownerAirplane)
    {
        this.ownerAirplane = ownerAirplane;
    }

    public void StartShoot(float power, float damageScale)
    {
        this.power = power;
        this.damageScale = damageScale;
        isShooting = true;
    }

    public void StopShoot()
    {
        isShooting = false;
    }

    public void SetSleep(bool sleep)
    {
        // Sleep pauses firing without touching isShooting or power, so waking resumes with the
        // same settings.
        sleeping = sleep;
    }

    private void FixedUpdate()
    {
        if (!isShooting || sleeping)
        {
            return;
        }

        // A result of zero means nothing fired this step, as when DefaultShooter is still within
        // its interval.
        float heat = DoShoot(power, damageScale);
        if (heat > 0 && OnShoot != null)
        {
            OnShoot(heat);
        }
    }

    /// <summary>
    /// 真正的射击方法
    /// </summary>
    /// <param name="power">机舱能量</param>
    /// <param name="damageScale">伤害程度比例</param>
    protected abstract float DoShoot(float power, float damageScale);


    protected void NotifyHitOther(Airplane other, bool killed)
    {
        if (OnHitOther != null)
        {
            OnHitOther(other);
        }

        // A kill raises both events, the hit event first.
        if (killed && OnKillOther != null)
        {
            OnKillOther(other);
        }
    }

    /// <summary>
    /// 发射弹数时的回调
    /// </summary>
    public delegate void ShootHandler(float heat);

    /// <summary>
    /// 伤害时的回调
    /// </summary>
    public delegate void HitHandler(Airplane other);
}
