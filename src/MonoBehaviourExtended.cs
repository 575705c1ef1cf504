/*
 * Extension helpers for Unity objects. Log is compiled in only when the LOG symbol is defined.
 * GetOrAdd returns an existing component of type T, at an optional child path, or adds one; its
 * Transform and MonoBehaviour overloads forward to the GameObject version. GetComponent on
 * Transform reads a child's component, or the Transform's own when the path is empty.
 */
using UnityEngine;
using System.Diagnostics;

public static class MonoBehaviourExtended
{
    [Conditional("LOG")]
    public static void Log(this MonoBehaviour mono, object message)
    {
        UnityEngine.Debug.Log(message);
    }
    
    public static T GetOrAdd<T>(this GameObject go, string path = "") where T : Component
    {
        Transform trans;
        // An empty path targets go itself; otherwise Transform.Find resolves a child path such as
        // "Panel/Button". A miss logs an error and returns null without adding anything.
        if (string.IsNullOrEmpty(path))
        {
            trans = go.transform;
        }
        else
        {
            trans = go.transform.Find(path);
        }

        if (trans == null)
        {
            UnityEngine.Debug.LogError("GetOrAdd not Find GameObject at Path: " + path);
            return null;
        }

        var t = trans.gameObject.GetComponent<T>();
        if (t == null)
        {
            t = trans.gameObject.AddComponent<T>();
        }
        return t;
    }
    //将Transform作为扩展的目标来源
    public static T GetOrAdd<T>(this Transform go, string path = "") where T : Component
    {
        return GetOrAdd<T>(go.gameObject, path);
    }

    public static T GetOrAdd<T>(this MonoBehaviour go, string path = "") where T : Component
    {
        return GetOrAdd<T>(go.gameObject, path);
    }

    /// <summary>
    /// 获取子节点指定类型组件 （自身节点也算）
    /// </summary>
    public static T GetComponent<T>(this Transform go, string path) where T : Component
    {
        Transform trans = go;
        if (!string.IsNullOrEmpty(path))
        {
            trans = go.Find(path);
            if (trans == null)
            {
                return null;
            }
        }

        return trans.GetComponent<T>();
    }

}
