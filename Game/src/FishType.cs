/// <summary>
/// Kind of a fish or boss; only held in their type field.
/// </summary>
public enum FishType
{
    Fish,
    Pet,
    Boss
}
