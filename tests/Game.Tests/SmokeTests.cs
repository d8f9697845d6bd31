using Xunit;

public class SmokeTests
{
    [Fact]
    public void BuildLoads() { Assert.NotNull(typeof(SmokeTests).Assembly); }
}
