/*
 * Wraps a short by XOR-ing it with a random key chosen on every assignment. A read that finds the
 * decoded value differing from the kept plain value bumps PlayerPrefs "cheatTime" and calls
 * Application.Quit.
 */
using UnityEngine;

/// <summary>
/// 为任何实体类包裹short成员，以确保内存中的该数值不会被友好的修改，参考单词AGE
/// </summary>
public class SafeShort
{
    short num;        // 经过编码后的数
    short realNum;    // 真实的数
    short numKey = 0; // 加密用的key

    //构造函数
    public SafeShort(short value)
    {
        this.Num = value;
    }

    //用Num读取时就会解码，写入时会编码
    public short Num
    {
        get
        {
            if (realNum != (num ^ numKey))
            {
                // 若发现数字被不该有的方式修改时，进行如下处理
                int nCheatTime = PlayerPrefs.GetInt("cheatTime", 0);
                nCheatTime += 1;
                PlayerPrefs.SetInt("cheatTime", nCheatTime);
                Application.Quit();
            }
            // C# promotes the shorts to int for the XOR, so the result has to be cast back to
            // short.
            return (short)(num ^ numKey);
        }
        set
        {
            realNum = value;
            // The key ranges from 0 to 254, which fits inside a short without overflow.
            numKey = (short)Random.Range(0, 255);
            num = (short)(value ^ numKey);
        }
    }
}
