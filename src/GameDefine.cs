/// <summary>
/// Shared game-wide values: the -1 invalid-ID marker and version string.
/// </summary>
public class GameDefine 
{
	public static int INVALID_ID = -1;
	public const string GameVersion = "1.0.0";
}
