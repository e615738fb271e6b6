using UnityEngine;
using Utils;

/// <summary>
/// Keeps the server's clock: each heartbeat gives the server's time in seconds, and between beats
/// it advances with the local clock. The ad cooldown checks read it.
/// </summary>
public class HeartBeat : Singleton<HeartBeat>
{
    private int serverTime;
    private float receivedAt;

    public void OnHeatBeat(int time)
    {
        serverTime = time;
        receivedAt = Time.realtimeSinceStartup;
    }

    public int GetServerTime()
    {
        return serverTime + (int)(Time.realtimeSinceStartup - receivedAt);
    }
}
