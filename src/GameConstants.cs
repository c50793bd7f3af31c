/// <summary>
/// Created by GameController at start; it holds nothing yet.
/// </summary>
public class GameConstants
{
}
