using System.Runtime.InteropServices;

namespace CLUViz.NET
{
    public partial class EngineCtrl
    {
        #region Interface-Functions

        //! Starts the CLUViz engine for views embedded in a form (ViewCtrl).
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
            if (string.IsNullOrEmpty(sBinaryPath))
            {
                sBinaryPath = Path.SharedBinary;
            }
            // This init is separate from Engine's: ViewCtrl views need this engine, and a
            // standalone View needs Engine.
            if (CVN_CtrlInitParent(sScriptPath, sBinaryPath) == false)
            {
                LastError = "Could not start the CLUViz control engine from " + sBinaryPath;
                return false;
            }
            // The path and flag are set only after success, so a failed Start can be retried.
            m_sScriptPath = sScriptPath;
            m_bEngineOK = true;
            return true;
        }
        #endregion

        #region Native Functions
        [DllImport("CLUViz")] static extern bool CVN_CtrlInitParent(string sScriptPath, string sBinaryPath);
        [DllImport("CLUViz")] static extern void CVN_CtrlCleanupParent();
        [DllImport("CLUViz")] static extern bool CVN_CtrlDestroyAllViews();
        #endregion
    }
}
