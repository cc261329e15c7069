/*
 * Checks that OpacityChain.build(4) splits 100 into four even levels, and that next steps to the
 * next lower level, maps a value between levels to the level below it (60 gives 50), and wraps
 * from the lowest level back to 100.
 */
using ImageOverlayUtility.src.AppLogic;
using Xunit;

namespace ImageOverlayUtility.Tests
{
    public class OpacityChainTests
    {
        [Fact]
        public void KeyStepsDownThroughEvenLevelsAndWraps()
        {
            var chain = OpacityChain.build(4);

            Assert.Equal(new[] { 100.0, 75.0, 50.0, 25.0 }, chain);
            Assert.Equal(75, OpacityChain.next(chain, 100));
            Assert.Equal(50, OpacityChain.next(chain, 60));
            Assert.Equal(100, OpacityChain.next(chain, 25));
        }
    }
}
