/// <summary>
/// MonsterTable's AttackType column (when a monster fights); BOSS matches its Type column.
/// Day equals GameDayState.Day, as Monster compares the two.
/// </summary>
public enum MonsterType
{
    NoHaveFight = 0,
    AllDay = 1,
    Day = 2,
    LateNight = 3,
    BOSS = 4
}
