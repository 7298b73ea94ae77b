/// <summary>
/// Packs Unix seconds above a 16-bit counter that wraps after 65535.
/// </summary>
public static class IdGenerater
{
    private static ushort value;

    public static long GenerateId()
    {
        long time = TimeHelper.NowSeconds();

        return (time << 16) + (++value);
    }
}
