/// <summary>
/// Kind of game chosen at the start.
/// </summary>
public enum GameMode
{
    Survival,
    Story
}
