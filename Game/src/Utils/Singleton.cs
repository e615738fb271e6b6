/*
 * Gives MonoBehaviour subclasses a shared static instance that is found lazily. On first access,
 * Instance() looks for an existing component of type T in the scene. If there is none, it adds T
 * to a GameObject named "Singleton"; when that object is also missing, Instance() returns null.
 * OnDestroy releases the static reference so a later call can search again.
 */
using System;
using DG.Tweening;
using UnityEngine;
using Random = UnityEngine.Random;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

namespace Utils
{
    /// <summary>
    /// MonoSingleton工具类
    /// 从这个类继承就可以实现这个类是一个Mono的单例
    /// </summary>
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        // 统一的自动单实例访问控制
        private static T _instance = null;
        private static object _lock = new object();
        public static T Instance()
        {
            // The null check outside the lock skips locking once the instance is set;
            // createInstance checks again inside the lock.
            if (_instance == null)
            {
                lock (_lock)
                {
                    createInstance();
                }
            }
            return _instance;
        }

        private static void createInstance()
        {
            if (_instance == null)
            {
                // Any component of type T already loaded in the scene takes priority over creating
                // a new one.
                _instance = FindObjectOfType(typeof(T)) as T;
                if (_instance == null)
                {
                    GameObject singleton = GameObject.Find("Singleton");
                    if (singleton != null)
                    {
                        _instance = singleton.AddComponent(typeof(T)) as T;
                    }
                }
            }
        }

        /// <summary>
        /// Only the registered instance clears the field, so destroying an extra copy leaves it in
        /// place; subclasses that override this must call base.
        /// </summary>
        protected virtual void OnDestroy()
        {
            if (_instance == this)
            {
                _instance = null;
            }
        }
    }

}
