/// <summary>
/// Which side of the player's skeleton faces the camera.
/// </summary>
public enum SkeletonDir
{
    Front
}
