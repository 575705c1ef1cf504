using UnityEngine;

/// <summary>
/// Base of the UI panels that UIManager opens and closes. On every open the manager shows the panel,
/// calls OnStartAnimation(true) and passes the open arguments to SetParams; on close it calls
/// OnStartAnimation(false) and OnPanelClosed. A hide animation ends with OnEndAnimation(false),
/// which deactivates the panel; the default OnStartAnimation does that at once.
/// </summary>
public class BasePanel : BaseEventPanel
{
    public virtual void SetParams(params object[] args)
    {
    }

    protected virtual void OnStartAnimation(bool isShow)
    {
        OnEndAnimation(isShow);
    }

    public void OnEndAnimation(bool isShow)
    {
        gameObject.SetActive(isShow);
    }

    public virtual void OnPanelClosed()
    {
    }

    /// <summary>
    /// The component T on the child at path under root (root itself for an empty path), or null.
    /// </summary>
    protected T GetComponent<T>(Transform root, string path) where T : Component
    {
        return root.GetComponent<T>(path);
    }

    internal void Open(object[] args)
    {
        gameObject.SetActive(true);
        transform.SetAsLastSibling();
        OnStartAnimation(true);
        SetParams(args);
    }

    internal void Close()
    {
        OnStartAnimation(false);
        OnPanelClosed();
    }
}
