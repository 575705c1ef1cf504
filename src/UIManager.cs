using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Opens and closes the UI panels. A panel is loaded from Resources at UIDefines.GetPath(type) the
/// first time it opens, as a child of the scene object "RootUI" named after its type, and kept by
/// type; closing hides it. A panel that was destroyed is loaded again on its next open.
/// </summary>
public class UIManager
{
    private readonly Dictionary<Type, BasePanel> _panels = new Dictionary<Type, BasePanel>();

    /// <summary>
    /// Shows the panel, brings it to the front and passes args to its SetParams, also when it was
    /// already open.
    /// </summary>
    public void OpenPanel<T>(params object[] args) where T : BasePanel
    {
        OpenPanel(typeof(T), args);
    }

    public void OpenPanel(Type[] uiTypes)
    {
        foreach (Type uiType in uiTypes)
        {
            OpenPanel(uiType, new object[0]);
        }
    }

    public void OpenPanelCloseOther<T>(params object[] args) where T : BasePanel
    {
        foreach (Type uiType in new List<Type>(_panels.Keys))
        {
            if (uiType != typeof(T))
            {
                ClosePanel(uiType, true);
            }
        }
        OpenPanel(typeof(T), args);
    }

    public void ClosePanel<T>() where T : BasePanel
    {
        ClosePanel(typeof(T));
    }

    /// <summary>
    /// Closes an open panel of this type; any other type is ignored. isBatch is true when
    /// OpenPanelCloseOther closes it; the close is the same.
    /// </summary>
    public void ClosePanel(Type uiType, bool isBatch = false)
    {
        BasePanel panel = GetPanel(uiType);
        if (panel != null && panel.gameObject.activeSelf)
        {
            panel.Close();
        }
    }

    /// <summary>
    /// The loaded panel of this type, or null.
    /// </summary>
    public BasePanel GetPanel(Type uiType)
    {
        BasePanel panel;
        if (_panels.TryGetValue(uiType, out panel) && panel != null)
        {
            return panel;
        }
        return null;
    }

    private void OpenPanel(Type uiType, object[] args)
    {
        BasePanel panel = GetPanel(uiType);
        if (panel == null)
        {
            GameObject prefab = Resources.Load<GameObject>(UIDefines.GetPath(uiType));
            if (prefab == null)
            {
                Debug.LogError("UIManager: no panel prefab at " + UIDefines.GetPath(uiType));
                return;
            }
            GameObject rootUI = GameObject.Find("RootUI");
            GameObject panelObject = UnityEngine.Object.Instantiate(prefab, rootUI != null ? rootUI.transform : null);
            panelObject.name = uiType.Name;
            panel = panelObject.GetComponent(uiType) as BasePanel;
            _panels[uiType] = panel;
        }
        panel.Open(args);
    }
}
