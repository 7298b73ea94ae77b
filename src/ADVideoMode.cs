/// <summary>
/// What a rewarded video is watched for.
/// </summary>
public enum ADVideoMode
{
    Box,
    Revive,
    Light,
    Gold
}
