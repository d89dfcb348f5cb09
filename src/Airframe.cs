using UnityEngine;
using UnityEngine.Assertions;

/// <summary>
/// 所有机身组件的基类
/// </summary>
public abstract class Airframe : MonoBehaviour
{
    /// <summary>
    /// 开火.
    /// 抽象类作为桥梁连接Shooter与发射子弹的实现,调用子弹的Fire方法
    /// </summary>
    /// <param name="owner">所归属的Airplane(目前各个Airplane没关系,友军误伤))</param>
    /// <param name="direction">角度</param>
    /// <param name="scale">比例</param>
    /// <param name="hitHandler">碰撞后执行函数</param>
    public abstract void Shoot(Airplane owner, float direction, float scale, Bullet.HitHandler hitHandler);
}
