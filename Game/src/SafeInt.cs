/*
 * Wraps an int with a per-write random XOR key alongside the plain copy. Reading it compares the
 * decoded value with the copy; on a mismatch it adds one to "cheatTime" in PlayerPrefs and calls
 * Application.Quit.
 */
using UnityEngine;

/// <summary>
/// 为任何实体类包裹int成员，以确保内存中的该数值不会被友好的修改，参考单词AGE
/// </summary>
public class SafeInt
{
    int num;        // 经过编码后的数
    int realNum;    // 真实的数
    int numKey = 0; // 加密用的key

    //构造函数
    public SafeInt(int value)
    {
        this.Num = value;
    }

    //用Num读取时就会解码，写入时会编码
    public int Num
    {
        get
        {
            if (realNum != (num ^ numKey))
            {
                // 若发现数字被不该有的方式修改时，进行如下处理
                int nCheatTime = PlayerPrefs.GetInt("cheatTime", 0);
                nCheatTime += 1;
                PlayerPrefs.SetInt("cheatTime", nCheatTime);
                // Execution goes on after Quit is requested, so this read still returns the
                // decoded value.
                Application.Quit();
            }
            return num ^ numKey;
        }
        set
        {
            realNum = value;
            // The key comes from 0 to 254, so only the lowest eight bits of the stored int are
            // ever changed.
            numKey = Random.Range(0, 255);
            num = value ^ numKey;
        }
    }
}
