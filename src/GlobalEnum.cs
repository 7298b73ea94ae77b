/// <summary>
/// Holder imported with "using static" by GuideData.
/// </summary>
public static class GlobalEnum
{
}
