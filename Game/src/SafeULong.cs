/*
 * Holds a ulong as value XOR random key together with the unencoded value. Each read re-derives
 * the number and checks it against that copy; if they differ, the "cheatTime" entry goes up by one
 * and the app is asked to quit.
 */
using UnityEngine;

/// <summary>
/// 为任何实体类包裹ulong成员，以确保内存中的该数值不会被友好的修改，参考单词AGE
/// </summary>
public class SafeULong
{
    ulong num;        // 经过编码后的数
    ulong realNum;    // 真实的数
    ulong numKey = 0; // 加密用的key

    //构造函数
    public SafeULong(ulong value)
    {
        this.Num = value;
    }

    //用Num读取时就会解码，写入时会编码
    public ulong Num
    {
        get
        {
            // The check happens only when Num is read, so a changed field goes unnoticed until the
            // next read.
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
            // Each write draws a fresh key, so the stored form of the same value changes between
            // writes.
            numKey = (ulong)Random.Range(0, 255);
            num = value ^ numKey;
        }
    }
}
