/*
 * Checks each track's waypoint count at its finish line, with 0 for track five.
 */
using System.Linq;
using Xunit;

public class PathsTests
{
    [Fact]
    public void EachTrackHoldsItsWaypointsAndAnyOtherNone()
    {
        Assert.Equal(new[] { 190, 330, 185, 325, 0 }, new[] { 1, 2, 3, 4, 5 }.Select(n => new Paths(n).pFinishLinePathNum));
        Assert.Equal(190, new Paths(1).points.length);
    }
}
