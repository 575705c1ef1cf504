/*
 * Gives each subclass T one lazily created component on a shared GameObject named DDOL, which
 * survives scene loads. The first Instance read finds or creates that object and gets or adds T on
 * it, and quitting the application clears the cached reference.
 */
using UnityEngine;
namespace Framework.Common.Singleton
{
    /// <summary>
    /// 能跨场景切换的单例，使用范围较小
    /// </summary>
    public abstract class DDOLSingleton<T> : MonoBehaviour where T : DDOLSingleton<T>
    {
        protected static T _Instance;
        public static T Instance
        {
            get
            {
                if (null == _Instance)
                {
                    GameObject __DDOL = GameObject.Find("DDOL");
                    if (null == __DDOL)
                    {
                        __DDOL = new GameObject("DDOL");
                        DontDestroyOnLoad(__DDOL);
                    }
                    _Instance = __DDOL.GetOrAdd<T>();
                }
                return _Instance;
            }
        }

        void OnApplicationQuit()
        {
            _Instance = null;
        }
    }
}
