/*
 * Wraps an engine session whose state is the m_bEngineOK flag, false from construction. IsRunning
 * asks CVN_IsCluVizRunning directly and ignores the flag. DestroyAllViews returns false until the
 * flag is set, and End runs CVN_CleanupParent only while it is set, then clears it. The
 * parameterless Start forwards empty strings to the two-string overload.
 */
namespace CLUViz.NET
{
    public partial class Engine
    {
        private string m_sLastError;

        bool m_bEngineOK;
        private string m_sScriptPath;

        public Engine()
        {
            m_bEngineOK = false;
        }
        #region Interface-Functions

        //! Returns if a CLUViz engine is running (i.e. if a CLUViz process was found).
        public bool IsRunning
        {
            get
            {
                return CVN_IsCluVizRunning(1);
            }
        }

        public string LastError
        {
            get
            {
                return m_sLastError;
            }
            set
            {
                m_sLastError = value;
            }
        }

        public bool Start()
        {
            return Start("", "");
        }
        public bool End()
        {
            // Returning true when nothing is active makes repeated End calls harmless.
            if (m_bEngineOK == false)
            {
                return true;
            }
            CVN_CleanupParent();
            m_bEngineOK = false;
            return true;
        }
        public bool DestroyAllViews()
        {
            if (m_bEngineOK == false)
            {
                return false;
            }
            return CVN_DestroyAllViews();
        }
        public string ScriptPath
        {
            get
            {
                return m_sScriptPath;
            }
        }
        #endregion
    }
}
