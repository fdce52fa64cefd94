/*
 * Checks that Purview reads rights from a comma-separated code list, that a look right doesn't
 * bring the add right, and that " 35" with a space doesn't count.
 */
using DataOper;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class PurviewTests
{
    [Fact]
    public void EachRightIsItsOwnCode()
    {
        var p = new Purview("1,35,43");
        Assert.True(p.UserLook());
        Assert.True(p.AppLook());
        Assert.True(p.DGXXEdit());
        Assert.False(p.UserAdd());
        Assert.False(p.AppAdd());
        Assert.False(new Purview("1, 35").AppLook());
    }
}
