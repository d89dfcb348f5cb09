using UnityEngine;

/// <summary>
/// 子弹类
/// </summary>
[RequireComponent(typeof(Rigidbody2D))]
public sealed class Bullet : PoolObjectBehavior
{
    /// <summary>
    /// 是否已经销毁
    /// </summary>
    public bool isDestroyed;

    /// <summary>
    /// 子弹速度
    /// </summary>
    public float speed = 60f;

    /// <summary>
    /// 生命周期
    /// </summary>
    public float lifetime = 0.3f;

    /// <summary>
    /// 初始伤害
    /// </summary>
    public float initialDamage = 5;

    /// <summary>
    /// 击打的火花特效
    /// </summary>
    public string hitParticleName = "Spark";

    /// <summary>
    /// 属于哪一个飞机
    /// </summary>
    public Airplane currentOwner;

    /// <summary>
    /// 击中后执行的函数做返回调用
    /// </summary>
    private HitHandler currentHitHandler;

    /// <summary>
    /// 当前子弹伤害
    /// </summary>
    private float damage;

    /// <summary>
    /// 最初的缩放
    /// </summary>
    private Vector3 baseScale;


    /// <summary>
    /// 子弹击中后的小火焰
    /// </summary>
    private ParticlePool particlePool;

    /// <summary>
    /// 子弹刚体
    /// </summary>
    private Rigidbody2D rbody;

    /// <summary>
    /// 是否醒来
    /// </summary>
    private bool awaken;


    protected override void OnInitialize()
    {
        EnsureAwake();
    }

    protected override void OnPicked()
    {
        // Per-shot state is cleared on reuse, so a bullet never carries the previous owner,
        // handler or damage.
        isDestroyed = false;
        currentOwner = null;
        currentHitHandler = null;
        damage = initialDamage;
    }

    /// <summary>
    /// This runs from both OnInitialize and Fire, so the cached references exist whichever comes
    /// first. The awaken flag limits it to one run.
    /// </summary>
    private void EnsureAwake()
    {
        if (awaken)
        {
            return;
        }

        awaken = true;
        // baseScale is read only once. Fire overwrites localScale, so reading it again would stack
        // the size scaling on each reuse.
        baseScale = transform.localScale;

        particlePool = ServiceLocator.GetService<ParticlePool>();
        rbody = GetComponent<Rigidbody2D>();
    }

    /// <summary>
    /// 发射子弹
    /// </summary>
    /// <param name="owner">所属的飞机</param>
    /// <param name="direction">角度(仅用于设置初速度(瞬移速度) 直线子弹单一方向 散弹枪需要随机角度)</param>
    /// <param name="sizeScale">子弹大小</param>
    /// <param name="damageScale">子弹伤害比例</param>
    /// <param name="hitHandler">子弹击中后执行函数</param>
    public void Fire(Airplane owner, float direction, float sizeScale, float damageScale, HitHandler hitHandler = null)
    {
        EnsureAwake();
        currentOwner = owner;
        currentHitHandler = hitHandler;
        damage = initialDamage * damageScale;

        rbody.velocity = MathUtils.DirToVec(direction) * speed;

        //设置子弹速度(根据自身算法 子弹会旋转)
        rbody.rotation = direction;
        transform.localScale = baseScale * sizeScale;

        //获取生命周期
        float lifeScale = Mathf.Max(1, Mathf.Log(sizeScale + 1, 2));

        //生命周期结束后销毁方法调用
        Invoke(nameof(DestroyBullet), lifetime * lifeScale);
    }

    /// <summary>
    /// 销毁子弹
    /// </summary>
    private void DestroyBullet()
    {
        // Cancelling the timed call matters when a hit destroys the bullet early. Otherwise the
        // pending call could pool the bullet again after it has been reused.
        CancelInvoke(nameof(DestroyBullet));
        if (isDestroyed)
        {
            return;
        }

        PoolSelf();
        isDestroyed = true;
    }

    /// <summary>
    /// 碰撞检测
    /// 排查己方飞机(子弹误伤)
    /// 造成伤害,产生特效,调用函数,执行销毁
    /// </summary>
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (isDestroyed)
        {
            return;
        }

        Airplane hitOwner = other.GetComponentInParent<Airplane>();
        // Colliders with no Airplane above them are ignored, and so is the shooter's own plane.
        // Every other plane takes the hit.
        if (hitOwner == null || hitOwner == currentOwner)
        {
            return;
        }

        // 碰到飞机,给飞机造成伤害
        hitOwner.Health.MakeDamage(damage, currentOwner);
        particlePool.Play(hitParticleName, transform.position);

        if (currentHitHandler != null)
        {
            // This is checked after MakeDamage, so the result includes this bullet's damage.
            bool killed = hitOwner.Health.Health <= 0;
            currentHitHandler(this, hitOwner, killed);
        }

        // A bullet is spent on the first plane it hits. Later triggers return early through
        // isDestroyed.
        DestroyBullet();
    }

    /// <summary>
    /// 伤害时的回调
    /// </summary>
    public delegate void HitHandler(Bullet bullet, Airplane other, bool kill);
}
