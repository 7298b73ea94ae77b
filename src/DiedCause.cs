/// <summary>
/// Why the player died; Normal while alive.
/// </summary>
public enum DiedCause
{
    Normal,
    DieBattle,
    Hunger,
    Asphyxia,
    CaseFatality,
    Trap
}
