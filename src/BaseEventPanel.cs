/*
 * Abstract UI panel base: when enabled it registers listeners and then refreshes, and when
 * disabled it removes listeners and stops its coroutines. Subclasses override the empty hooks.
 */
using UnityEngine;

/// <summary>
/// UI基类
/// </summary>
public abstract class BaseEventPanel : MonoBehaviour , IEventListener
{
    protected virtual void OnRefresh()
    {
        
    }
    

    protected virtual void OnEnable()
    {
        AddListener();
        OnRefresh();
    }

    protected virtual void OnDisable()
    {
        RemoveListener();
        StopAllCoroutines();
    }

    public virtual void AddListener()
    {
    }

    public virtual void RemoveListener()
    {
    }

}
