/*
 * Stores a long as value XOR key along with its plain value. Every read decodes it and checks the
 * result against that plain value, and a mismatch increments the persisted "cheatTime" count and
 * calls Application.Quit.
 */
using UnityEngine;

/// <summary>
/// 为任何实体类包裹Long成员，以确保内存中的该数值不会被友好的修改，参考单词AGE
/// </summary>
public class SafeLong
{
    long num;        // 经过编码后的数
    long realNum;    // 真实的数
    long numKey = 0; // 加密用的key

    //构造函数
    public SafeLong(long value)
    {
        this.Num = value;
    }

    //用Num读取时就会解码，写入时会编码
    public long Num
    {
        get
        {
            // The check only catches writes to one field; changing both fields consistently leaves
            // it unnoticed.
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
            // The int key from 0 to 254 is widened to long, so only the low byte gets masked.
            numKey = Random.Range(0, 255);
            num = value ^ numKey;
        }
    }
}
