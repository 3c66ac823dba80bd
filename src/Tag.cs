/// <summary>
/// Tag string constants matched with CompareTag in collision handlers.
/// </summary>
public class Tag
{
    public const string Player = "Player";
    public const string Block = "Block";
    public const string GameOver = "GameOver";
    public const string Controller = "Controller";
}
