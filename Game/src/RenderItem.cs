/*
 * A component that tags a GameObject with an order index and a list of string parameters. Get
 * returns the existing component or adds a new one, which keeps one per object as
 * DisallowMultipleComponent also requires.
 */
using UnityEngine;
using System;

/// <summary>
/// 渲染次序 中用于标记游戏物体在视图上次序
/// </summary>
[DisallowMultipleComponent]
public class RenderItem:MonoBehaviour
{
    /// <summary>
    /// 获取
    /// </summary>
    public static RenderItem Get(GameObject go)
    {
        return go.GetComponent<RenderItem>()==null?go.AddComponent<RenderItem>():go.GetComponent<RenderItem>();
    }

    //标识切片页模型次序
     public int Index;
    /// <summary>
    /// 参数列表
    /// </summary>
    public string[] Params; 
    public string GetParam(int index) {
        // An out-of-range index returns an empty string instead of throwing; a null Params array
        // still throws on Length.
        if (index < 0 || index >= Params.Length)
            return "";

        return Params[index];
    }
}
