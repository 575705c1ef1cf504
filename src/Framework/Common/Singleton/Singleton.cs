/*
 * Creates one plain-class instance per T through its parameterless constructor on the first
 * Instance read, then returns that cached object. The base constructor throws SingletonException
 * if an instance already exists. It calls the virtual Init before the derived constructor body
 * runs.
 */
using UnityEngine;
using System;

namespace Framework.Common.Singleton
{
    public abstract class Singleton<T> where T : class, new()
    {
        protected static T _Instance;

        public static T Instance
        {
            get
            {
                if (_Instance == null)
                {
                    _Instance = new T();
                }
                return _Instance;
            }
        }

        protected Singleton()
        {
            if (_Instance != null)
            {
                throw new SingletonException("This " + typeof(T).ToString()
                    + " Singleton Instance is not null !!!");
            }
            Init();
        }

        public virtual void Init()
        {

        }
    }

    public class SingletonException : Exception
    {
        public SingletonException(string msg)
            : base(msg)
        {
        }
    }
}
