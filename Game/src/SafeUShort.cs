/*
 * Wraps a ushort by XOR-ing it with a per-write random key, keeping the real value beside it. A
 * read where decoding disagrees with the real value adds to the persisted "cheatTime" count and
 * calls Application.Quit.
 */
using UnityEngine;

/// <summary>
/// 为任何实体类包裹ushort成员，以确保内存中的该数值不会被友好的修改，参考单词AGE
/// </summary>
public class SafeUShort
{
    ushort num;        // 经过编码后的数
    ushort realNum;    // 真实的数
    ushort numKey = 0; // 加密用的key

    //构造函数
    public SafeUShort(ushort value)
    {
        this.Num = value;
    }

    //用Num读取时就会解码，写入时会编码
    public ushort Num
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
            // The XOR is done as int, so the result is cast back to ushort; nothing is lost,
            // because both operands fit in 16 bits.
            return (ushort)(num ^ numKey);
        }
        set
        {
            realNum = value;
            // Example: writing 500 with key 7 stores 500^7=499 and keeps 500 as the real value.
            numKey = (ushort)Random.Range(0, 255);
            num = (ushort)(value ^ numKey);
        }
    }
}
