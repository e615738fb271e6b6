/// <summary>
/// Which rank list CS_reqRank asks for.
/// </summary>
public enum RANK_TYPE
{
    RANK_TYPE_TOP20 = 1
}

/// <summary>
/// The board of a rank request; SC_sendRankList echoes it back as 1..3.
/// </summary>
public enum RANK_WORLD_TYPE
{
    RANK_WORLD_TYPE_COIN = 1,
    RANK_WORLD_TYPE_DIMOND = 2,
    RANK_WORLD_TYPE_LEVEL = 3
}
