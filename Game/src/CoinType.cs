/// <summary>
/// Kind of a coin; only held in CoinEntity.type.
/// </summary>
public enum CoinType
{
    Coin
}
