/*
 * Stores a uint in XOR-encoded form next to its plain copy, and draws a new key on every
 * assignment. When a read finds the two disagree, it records a cheat in PlayerPrefs and calls
 * Application.Quit.
 */
using UnityEngine;

/// <summary>
/// 为任何实体类包裹uint成员，以确保内存中的该数值不会被友好的修改，参考单词AGE
/// </summary>
public class SafeUInt
{
    uint num;        // 经过编码后的数
    uint realNum;    // 真实的数
    uint numKey = 0; // 加密用的key

    //构造函数
    public SafeUInt(uint value)
    {
        this.Num = value;
    }

    //用Num读取时就会解码，写入时会编码
    public uint Num
    {
        get
        {
            // Example: 200 stored with key 15 gives 199; decoding gives 199^15=200, which matches,
            // so the read passes.
            if (realNum != (num ^ numKey))
            {
                // 若发现数字被不该有的方式修改时，进行如下处理
                int nCheatTime = PlayerPrefs.GetInt("cheatTime", 0);
                nCheatTime += 1;
                PlayerPrefs.SetInt("cheatTime", nCheatTime);
                Application.Quit();
            }
            return num ^ numKey;
        }
        set
        {
            realNum = value;
            // Random.Range returns an int; since it is never negative here, the cast to uint keeps
            // its value.
            numKey = (uint)Random.Range(0, 255);
            num = value ^ numKey;
        }
    }
}
