using UnityEngine;

/// <summary>
/// Base of the components of an object that an ObjectPool hands out. OnInitialize runs once, the
/// first time the object is picked; OnPicked, then OnPickedAfter, each time a picked object becomes
/// active; OnPooled each time it goes back to the pool.
/// </summary>
public abstract class PoolObjectBehavior : MonoBehaviour
{
    private ObjectPool ownerPool;
    private GameObject poolInstance;

    /// <summary>
    /// Called by the pool when it creates the instance this behaviour belongs to.
    /// </summary>
    internal void AttachToPool(ObjectPool pool, GameObject instance)
    {
        ownerPool = pool;
        poolInstance = instance;
    }

    internal void CallInitialize()
    {
        OnInitialize();
    }

    internal void CallPicked()
    {
        OnPicked();
    }

    internal void CallPickedAfter()
    {
        OnPickedAfter();
    }

    internal void CallPooled()
    {
        OnPooled();
    }

    protected virtual void OnInitialize()
    {
    }

    protected virtual void OnPicked()
    {
    }

    protected virtual void OnPickedAfter()
    {
    }

    protected virtual void OnPooled()
    {
    }

    /// <summary>
    /// Returns the pooled object this behaviour belongs to back to its pool.
    /// </summary>
    protected void PoolSelf()
    {
        if (ownerPool != null)
        {
            ownerPool.Pool(poolInstance);
            return;
        }

        Debug.LogWarning("PoolObjectBehavior: " + gameObject.name + " did not come from a pool");
        gameObject.SetActive(false);
    }

    /// <summary>
    /// A pick made while the object was inactive completes when it becomes active.
    /// </summary>
    private void OnEnable()
    {
        if (ownerPool != null)
        {
            ownerPool.CompletePick(poolInstance);
        }
    }
}
