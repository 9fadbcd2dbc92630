/*
 * Keeps a view handle behind a mutex that each accessor takes with a wait of at most AccessTimeout
 * milliseconds. When the wait expires, the accessor returns false, so a false from IsValid or
 * Destroy can mean the lock was busy rather than that the view is invalid. A handle of zero or
 * less means no view. Each return path after a successful wait releases the mutex.
 */
using System;
using System.Threading;

namespace CLUViz.NET
{
    public partial class View
    {
        #region Private Members
        string m_sLastError;

        protected int m_iHandle;

        int m_iAccessTimeout;
        protected Mutex m_Lock;
        #endregion

        #region Interface-Functions

        /// <summary>
        /// The mutex is created owned by the constructing thread and released at once, so other
        /// threads can acquire it.
        /// </summary>
        public View() { m_Lock = new Mutex(true); m_iAccessTimeout = 1000; m_sLastError = ""; m_iHandle = 0; m_Lock.ReleaseMutex(); }

        public bool IsValid
        {
            get
            {
                int iHandle;
                if (m_Lock.WaitOne(m_iAccessTimeout, false) == false) return false;
                iHandle = m_iHandle;
                if (iHandle <= 0)
                {
                    m_Lock.ReleaseMutex();
                    return false;
                }
                bool bScriptLoaded = CVN_IsScriptLoaded(iHandle);
                m_Lock.ReleaseMutex();
                return bScriptLoaded;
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

        //! Access timeout in [ms] for querying the state of the CLUViz on a thread that is not the GUI thread.
        /*! Default is 1000 [ms]. */
        public int AccessTimeout
        {
            get { return m_iAccessTimeout; }
            set { m_iAccessTimeout = value; }
        }

        public bool Destroy()
        {
            int iHandle;
            if (m_Lock.WaitOne(m_iAccessTimeout, false) == false) return false;
            iHandle = m_iHandle;
            if (iHandle > 0)
            {
                CVN_Destroy(iHandle);
            }
            // The handle is zeroed even when it was already zero, so a later IsValid returns
            // false.
            m_iHandle = 0;
            m_Lock.ReleaseMutex();
            return true;
        }

        public bool LoadScript(String sScriptFile)
        {
            return LoadScript(sScriptFile, "");
        }

        #endregion
    }
}
