using System;
using System.Runtime.InteropServices;

namespace CLUViz.NET
{
    public partial class View
    {
        #region Interface-Functions

        //! Loads a script into this view, and creates the view window first if there is none.
        /*!
        \param sScriptFile the full filename of the script to load
        \param sPass the password of an encrypted script; empty if there is none
        \return true: operation successful; false: error, see LastError()
        */
        public bool LoadScript(String sScriptFile, String sPass)
        {
            // On timeout another thread still holds the view, so no native call is made.
            if (m_Lock.WaitOne(m_iAccessTimeout, false) == false)
            {
                LastError = "Timeout while waiting for the view";
                return false;
            }
            bool bLoaded = false;
            // The native view is created lazily on the first load, and a non-positive handle means
            // there is none.
            if (m_iHandle <= 0)
            {
                m_iHandle = CVN_Create();
            }
            if (m_iHandle <= 0)
            {
                // A negative result is stored as 0 so later checks see no view.
                m_iHandle = 0;
                LastError = "Could not create the view: the engine is not started";
            }
            else
            {
                bLoaded = CVN_LoadScript(m_iHandle, sScriptFile, sPass);
                if (bLoaded == false)
                {
                    LastError = "Could not load the script " + sScriptFile;
                }
            }
            // Every path that acquired the mutex releases it exactly once here.
            m_Lock.ReleaseMutex();
            return bLoaded;
        }
        #endregion

        #region Native Functions
        [DllImport("CLUViz")] static extern int CVN_Create();
        /// <summary>
        /// Default P/Invoke marshaling passes strings as ANSI and bool as a 4-byte BOOL, so the
        /// native signatures must match.
        /// </summary>
        [DllImport("CLUViz")] static extern bool CVN_LoadScript(int iHandle, string sScriptFile, string sPass);
        [DllImport("CLUViz")] static extern bool CVN_IsScriptLoaded(int iHandle);
        [DllImport("CLUViz")] static extern void CVN_Destroy(int iHandle);
        #endregion
    }
}
