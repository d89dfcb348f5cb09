/*
 * Pooled enemy component that caches its Airplane when initialized and exposes the name label set
 * in the inspector.
 */
using UnityEngine;

public sealed class Enemy : PoolObjectBehavior
{
    [SerializeField]
    private EnemyName enemyName;

    public Airplane Airplane { get; private set; }
    public EnemyName EnemyName { get { return enemyName; } }

    protected override void OnInitialize()
    {
        Airplane = GetComponent<Airplane>();
    }
}
