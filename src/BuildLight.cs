/// <summary>
/// Event keys that turn the buildings' lights on and off.
/// </summary>
public enum BuildLight
{
    ON,
    OFF
}
