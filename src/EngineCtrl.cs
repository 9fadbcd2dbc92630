/*
 * Mirrors Engine with its own m_bEngineOK flag and the CVN_Ctrl-prefixed calls. End clears the
 * flag only after CVN_CtrlCleanupParent, and DestroyAllViews fails with false while no session is
 * active.
 */
namespace CLUViz.NET
{
    public partial class EngineCtrl
    {
        private string m_sLastError;

        bool m_bEngineOK;
        private string m_sScriptPath;

        public EngineCtrl() { m_bEngineOK = false; }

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
            // An inactive instance reports success, so End can be called more than once.
            if (m_bEngineOK == false)
            {
                return true;
            }
            CVN_CtrlCleanupParent();
            m_bEngineOK = false;
            return true;
        }

        public string ScriptPath
        {
            get
            {
                return m_sScriptPath;
            }
        }

        public bool DestroyAllViews()
        {
            if (m_bEngineOK == false)
            {
                return false;
            }
            return CVN_CtrlDestroyAllViews();
        }
    }
}
