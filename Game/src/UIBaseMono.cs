// ui mono 基类

using UnityEngine;

public abstract class UIBaseMono : MonoBehaviour
{
    Transform _root;

    /// <summary>
    /// Caches the transform before ReplaceAwake; subclasses use ReplaceAwake because Awake is
    /// private here.
    /// </summary>
    void Awake()
    {
        _root = transform;
        ReplaceAwake();
    }
    
    /// <summary>
    /// 获取控件，不推荐使用
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    internal GameObject FindGameObject(string path)
    {
        // Throws if the path does not exist, because Find returns null.
        return _root.Find(path).gameObject;
    }

    /// <summary>
    /// 获取控件，不推荐使用
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="path"></param>
    /// <returns></returns>
    internal T FindComponent<T>(string path) where T : Component
    {
        return _root.Find(path).GetComponent<T>();
    }

    /// <summary>
    /// 获取控件，不推荐使用
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    internal Transform FindTransform(string path)
    {
        return _root.Find(path);
    }

    /// <summary>
    /// 替代Awake
    /// </summary>
    protected abstract void ReplaceAwake();
}
