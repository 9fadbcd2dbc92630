using System.Runtime.InteropServices;

namespace CLUViz.NET
{
    public partial class Engine
    {
        #region Interface-Functions

        //! Starts the CLUViz engine for standalone view windows.
        /*!
        \param sScriptPath the path of the scripts
        \param sBinaryPath the folder of the engine's binaries; empty: Path.SharedBinary
        \return true: operation successful; false: error, see LastError()
        */
        public bool Start(string sScriptPath, string sBinaryPath)
        {
            // A repeated Start returns true and ignores the new paths until End is called.
            if (m_bEngineOK)
            {
                return true;
            }
            // A null or empty binary path falls back to Path.SharedBinary.
            if (string.IsNullOrEmpty(sBinaryPath))
            {
                sBinaryPath = Path.SharedBinary;
            }
            if (CVN_InitParent(sScriptPath, sBinaryPath) == false)
            {
                LastError = "Could not start the CLUViz engine from " + sBinaryPath;
                return false;
            }
            // The path and flag are set only after native init succeeds, so a failed Start can be
            // retried.
            m_sScriptPath = sScriptPath;
            m_bEngineOK = true;
            return true;
        }
        #endregion

        #region Native Functions
        [DllImport("CLUViz")] static extern bool CVN_IsCluVizRunning(int iWhich);
        [DllImport("CLUViz")] static extern bool CVN_InitParent(string sScriptPath, string sBinaryPath);
        [DllImport("CLUViz")] static extern void CVN_CleanupParent();
        [DllImport("CLUViz")] static extern bool CVN_DestroyAllViews();
        #endregion
    }
}
