using System;
using System.Text;
using System.Runtime.InteropServices;

namespace CLUViz.NET
{
    public partial class ViewCtrl
    {
        #region Interface-Functions

        //! Sets the (3D) script shown by this ViewCtrl.
        /*!
        \param sScript string containing all the script instructions
        \param bResetEnv true: drops the variables of the script before
        \param bResetIntern true: resets the engine's internal state of the view
        \return true: operation successful; false: error, see LastError()
        */
        public bool SetScript(string sScript, bool bResetEnv, bool bResetIntern)
        {
            // m_iHandle is 0 until the window handle exists, and it is passed on unchanged.
            if (CVN_CtrlSetScript(m_iHandle, sScript, bResetEnv, bResetIntern) == false)
            {
                LastError = "Could not set the script";
                return false;
            }
            return true;
        }

        //! Loads a 3D script file and displays it.
        /*!
        \param sFilename the full filename of the 3D script to load
        \param sPass the password of an encrypted script; empty if there is none
        \return true: operation successful; false: error, see LastError()
        */
        public bool LoadScript(String sFilename, String sPass)
        {
            if (CVN_CtrlLoadScript(m_iHandle, sFilename, sPass) == false)
            {
                LastError = "Could not load the script " + sFilename;
                return false;
            }
            return true;
        }

        //! Gets a variable as a string. sValue is set only on success.
        /*!
        \param sVarName the name of the variable, case-insensitive
        \param sValue receives the value
        \param iMaxLength the most characters read, the terminating zero included
        \return true: operation successful; false: error, see LastError()
        */
        public bool GetVarString(string sVarName, ref string sValue, int iMaxLength)
        {
            // The capacity matches iMaxLength, terminating zero included, so 1024 leaves at most
            // 1023 characters for the value.
            StringBuilder sBuffer = new StringBuilder(iMaxLength);
            if (CVN_CtrlGetVarString(m_iHandle, sVarName, sBuffer, iMaxLength) == false)
            {
                LastError = "Could not get the variable " + sVarName;
                return false;
            }
            // On failure sValue is left untouched, so the caller's previous value remains.
            sValue = sBuffer.ToString();
            return true;
        }
        #endregion

        #region Event Handler
        //! Creates the engine's view for the window of this control.
        protected override void OnHandleCreated(EventArgs e)
        {
            // The base runs first so that Handle is valid and HandleCreated subscribers have run.
            base.OnHandleCreated(e);
            // This runs on every creation of the window handle, and the shared-context settings
            // are read only here.
            m_iHandle = CVN_CtrlCreate(Handle, m_bCreateSharedRC, m_hSharedGLRC);
            // CtrlOK reflects the latest creation only, where a positive handle means success.
            CtrlOK = (m_iHandle > 0);
            if (CtrlOK == false)
            {
                LastError = "Could not create the view: EngineCtrl is not started";
            }
        }
        #endregion

        #region Native Functions
        [DllImport("CLUViz")] static extern int CVN_CtrlCreate(IntPtr hWnd, bool bCreateSharedRC, long hSharedGLRC);
        /// <summary>
        /// Default P/Invoke marshaling passes strings as ANSI and bool as a 4-byte BOOL, and
        /// hSharedGLRC as a 64-bit value.
        /// </summary>
        [DllImport("CLUViz")] static extern bool CVN_CtrlSetScript(int iHandle, string sScript, bool bResetEnv, bool bResetIntern);
        [DllImport("CLUViz")] static extern bool CVN_CtrlLoadScript(int iHandle, string sFilename, string sPass);
        [DllImport("CLUViz")] static extern bool CVN_CtrlGetVarString(int iHandle, string sVarName, StringBuilder sValue, int iMaxLength);
        [DllImport("CLUViz")] static extern bool CVN_CtrlUpdate(int iHandle, bool bWait);
        [DllImport("CLUViz")] static extern void CVN_CtrlDestroy(int iHandle);
        [DllImport("CLUViz")] static extern void CVN_CtrlMouseEvent(int iHandle, int iButton, int iState, int iX, int iY);
        [DllImport("CLUViz")] static extern void CVN_CtrlMouseMoved(int iHandle, int iX, int iY);
        [DllImport("CLUViz")] static extern void CVN_CtrlMousePassive(int iHandle, int iX, int iY);
        [DllImport("CLUViz")] static extern void CVN_CtrlModifierKeys(int iHandle, bool bShift, bool bCtrl, bool bAlt, bool bNumLock, bool bCapsLock, bool bScrollLock);
        [DllImport("CLUViz")] static extern bool CVN_CtrlKeyboardEvent(int iHandle, int iKey, bool bKeyDown);
        [DllImport("CLUViz")] static extern void CVN_CtrlEnable(int iHandle, bool bEnable);
        [DllImport("CLUViz")] static extern void CVN_CtrlSize(int iHandle, int iWidth, int iHeight);
        #endregion
    }
}
