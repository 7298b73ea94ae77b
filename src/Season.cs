/// <summary>
/// Season of the year, 1 to 4 in the order they follow one another.
/// </summary>
public enum Season
{
    Monsoon = 1,
    PolarDay = 2,
    PolarNight = 3,
    RainySeason = 4
}
