/*
 * Tests standalone View windows against a started or missing Engine. Each test instance writes a
 * temporary script "a = 1;" and Dispose ends the engine and deletes the file. HandleView exposes
 * the protected engine handle so a test can see whether LoadScript reuses the window. The tests
 * cover reuse and Destroy, invalidation by DestroyAllViews and End, and failures before Start and
 * for a missing file.
 */
using System;
using System.IO;
using Xunit;
using View = CLUViz.NET.View;

namespace CLUViz.NET.Tests
{
    public class ViewTests : IDisposable
    {
        class HandleView : View
        {
            /// <summary>
            /// Reads m_iHandle, which LoadScript sets only when it is not yet positive.
            /// </summary>
            public int Handle { get { return m_iHandle; } }
        }

        Engine m_xEngine = new Engine();
        string m_sScriptFile = System.IO.Path.GetTempFileName();

        public ViewTests()
        {
            File.WriteAllText(m_sScriptFile, "a = 1;");
        }

        public void Dispose()
        {
            m_xEngine.End();
            File.Delete(m_sScriptFile);
        }

        [Fact]
        public void LoadScriptOpensTheViewReusesItAndDestroyCloses()
        {
            Assert.True(m_xEngine.Start());
            HandleView xView = new HandleView();
            Assert.True(xView.LoadScript(m_sScriptFile));
            Assert.True(xView.IsValid);
            int iHandle = xView.Handle;
            Assert.True(xView.LoadScript(m_sScriptFile));
            // The second load keeps the same handle instead of creating a new window.
            Assert.Equal(iHandle, xView.Handle);
            Assert.True(xView.Destroy());
            Assert.False(xView.IsValid);
        }

        [Fact]
        public void DestroyAllViewsAndEndInvalidateLoadedViews()
        {
            Assert.True(m_xEngine.Start());
            View xFirst = new View();
            View xSecond = new View();
            Assert.True(xFirst.LoadScript(m_sScriptFile));
            Assert.True(m_xEngine.DestroyAllViews());
            Assert.False(xFirst.IsValid);
            // A view that was never loaded still creates its window after DestroyAllViews.
            Assert.True(xSecond.LoadScript(m_sScriptFile));
            Assert.True(m_xEngine.End());
            Assert.False(xSecond.IsValid);
        }

        [Fact]
        public void LoadScriptFailsBeforeStartAndForAMissingFile()
        {
            View xView = new View();
            // Before Start the create call fails and the handle goes back to 0, so the error
            // mentions "not started".
            Assert.False(xView.LoadScript(m_sScriptFile));
            Assert.Contains("not started", xView.LastError);
            Assert.False(xView.IsValid);

            Assert.True(m_xEngine.Start());
            // The same view now gets a window, but the missing file fails and LastError names it.
            Assert.False(xView.LoadScript(m_sScriptFile + ".missing"));
            Assert.Contains(".missing", xView.LastError);
            Assert.False(xView.IsValid);
        }
    }
}
