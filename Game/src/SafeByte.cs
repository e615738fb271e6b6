/*
 * Keeps a byte XOR-encoded with a random key and also keeps the plain value, which is checked on
 * each read. If someone changes the encoded byte in memory, the check fails: a persisted
 * "cheatTime" counter goes up and the app is asked to quit.
 */
using UnityEngine;

/// <summary>
/// 为任何实体类包裹byte成员，以确保内存中的该数值不会被友好的修改，参考单词AGE
/// </summary>
public class SafeByte
{
    byte num;        // 经过编码后的数
    byte realNum;    // 真实的数
    byte numKey = 0; // 加密用的key

    //构造函数
    public SafeByte(byte value)
    {
        this.Num = value;
    }

    //用Num读取时就会解码，写入时会编码
    public byte Num
    {
        get
        {
            // Example: storing 10 with key 3 keeps 9; if 9 later becomes 8, 8^3=11≠10 and the
            // check fails.
            if (realNum != (num ^ numKey))
            {
                // 若发现数字被不该有的方式修改时，进行如下处理
                int nCheatTime = PlayerPrefs.GetInt("cheatTime", 0);
                nCheatTime += 1;
                PlayerPrefs.SetInt("cheatTime", nCheatTime);
                Application.Quit();
            }
            return (byte)(num ^ numKey);
        }
        set
        {
            realNum = value;
            // Range(0, 255) gives a new key from 0 to 254 on every write.
            numKey = (byte)Random.Range(0, 255);
            num = (byte)(value ^ numKey);
        }
    }
}
