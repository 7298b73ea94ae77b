/// <summary>
/// AI state of a monster.
/// </summary>
public enum MonsterState
{
    Patrol,
    Stay,
    Chase,
    Attack,
    BeAttack,
    Escape,
    Retreat,
    Return,
    Die
}
