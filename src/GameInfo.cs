/// <summary>
/// Shared game constants: the gacha price and the maximum food count, both 50.
/// </summary>
public class GameInfo
{
    public const int GachaPrice = 50;
    public const int MaxFoodCount = 50;
}
