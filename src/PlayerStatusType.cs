/// <summary>
/// What the player is doing.
/// </summary>
public enum PlayerStatusType
{
    Idle,
    Walk,
    Collect,
    PinkUp,
    Fight,
    Die
}
