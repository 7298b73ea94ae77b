/// <summary>
/// Day or night; the numbers are MonsterTable's LifeTimeType and DropType codes (1 means always).
/// </summary>
public enum GameDayState
{
    Day = 2,
    Night = 3
}
