using Xunit;

public class IdTests
{
    [Fact]
    public void IdsFromOneSecondAreDistinctAndCarryTheTime()
    {
        long a = IdGenerater.GenerateId();
        long b = IdGenerater.GenerateId();
        Assert.NotEqual(a, b);
        Assert.InRange(a >> 16, TimeHelper.NowSeconds() - 1, TimeHelper.NowSeconds());
    }
}
