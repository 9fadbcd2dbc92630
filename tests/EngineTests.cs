/*
 * Checks the life cycle of Engine and EngineCtrl: DestroyAllViews fails before Start and, for
 * EngineCtrl, after End. After Start both calls succeed and ScriptPath keeps the given path.
 * Path.Normalize is also checked.
 */
using Xunit;

namespace CLUViz.NET.Tests
{
    public class EngineTests
    {
        [Fact]
        public void EngineStartsDestroysViewsAndEnds()
        {
            Engine xEngine = new Engine();
            Assert.False(xEngine.DestroyAllViews());
            Assert.True(xEngine.Start());
            Assert.True(xEngine.IsRunning);
            // Start() without arguments is expected to record an empty script path.
            Assert.Equal("", xEngine.ScriptPath);
            Assert.True(xEngine.DestroyAllViews());
            Assert.True(xEngine.End());
            Assert.False(xEngine.IsRunning);
        }

        [Fact]
        public void EngineCtrlStartsDestroysViewsAndEnds()
        {
            EngineCtrl xEngine = new EngineCtrl();
            Assert.False(xEngine.DestroyAllViews());
            Assert.True(xEngine.Start("scripts", ""));
            Assert.Equal("scripts", xEngine.ScriptPath);
            Assert.True(xEngine.DestroyAllViews());
            Assert.True(xEngine.End());
            Assert.False(xEngine.DestroyAllViews());
        }

        [Fact]
        public void PathNormalizeUsesBackslashesAndDropsOneTrailingSeparator()
        {
            // Only the ending is asserted, since the normalized path may be made absolute.
            Assert.EndsWith(@"scripts\cluviz", Path.Normalize("scripts/cluviz/"));
            Assert.Equal("", Path.Normalize(""));
        }
    }
}
