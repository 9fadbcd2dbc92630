/*
 * Hosts a view in a WinForms user control and forwards its input, painting, sizing and enabled
 * state to CVN_Ctrl calls keyed by m_iHandle. Every constructor runs Init to reset state, and the
 * container variants also take the container's size and add the control to it. Mouse buttons
 * become numbered events, and moves are sent as drags or passive moves depending on m_bMouseDown.
 * Special keys are translated to numeric codes in OnKeyDown and OnKeyUp, while character keys
 * travel through OnKeyPress as character codes and are released in OnKeyUp. Modifier and lock
 * states are cached and sent only when they change.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.ExceptionServices;

namespace CLUViz.NET
{
    /// <summary> 
    /// Summary description for ViewCtrl.
    /// </summary>
    public partial class ViewCtrl : System.Windows.Forms.UserControl
    {
        #region Private Members
        bool m_bCtrlOK;

        private string m_sLastError;
        bool m_bFocusOnMouseOver;

        /// <summary>
        /// Identifies the view for every CVN_Ctrl call; it keeps its default 0 through Init and is
        /// reset to 0 by ReleaseResources.
        /// </summary>
        int m_iHandle;

        /// <summary>
        /// A single flag for all three mapped buttons; it picks drag versus passive moves in
        /// OnMouseMove.
        /// </summary>
        bool m_bMouseDown;
        bool m_bKeyDown;
        /// <summary>
        /// Set when the last OnKeyPress was accepted, so OnKeyUp knows to send the release of
        /// m_iLastKeyPress.
        /// </summary>
        bool m_bKeyPress;
        /// <summary>
        /// These six hold the modifier and lock states last sent through CVN_CtrlModifierKeys and
        /// are compared against to send only changes.
        /// </summary>
        bool m_bCtrlDown;
        bool m_bShiftDown;
        bool m_bAltDown;
        bool m_bNumLock;
        bool m_bCapsLock;
        bool m_bScrollLock;
        /// <summary>
        /// Both are set only by the three-argument constructor after Init and otherwise stay false
        /// and 0.
        /// </summary>
        bool m_bCreateSharedRC;
        int m_iLastKeyPress;

        long m_hSharedGLRC;
        #endregion

        //! Required designer variable.
        private System.ComponentModel.Container components;
        #region Interface-Functions
        public bool CtrlOK
        {
            set { m_bCtrlOK = value;}
            get { return m_bCtrlOK;}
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
        /// <summary>
        /// The shared-context arguments are stored after Init because Init resets both fields to
        /// false and 0.
        /// </summary>
        public ViewCtrl(System.Windows.Forms.Control Container, bool bCreateSharedRC, long hGLRC)
        {
            bool bConstructed = false;
            try
            {
                Init();
                m_bCreateSharedRC = bCreateSharedRC;
                m_hSharedGLRC = hGLRC;
                // Size is copied from the container before the control joins its Controls
                // collection; Init has already set Dock to Fill.
                Size = Container.Size;
                Container.Controls.Add(this);
                bConstructed = true;
            }
            finally
            {
                // Reached only when a step above threw. base.Dispose(true) runs the UserControl
                // disposal, not this class's override, so ReleaseResources is skipped, and the
                // exception keeps propagating.
                if (bConstructed == false)
                {
                    base.Dispose(true);
                }
            }
        }
        /// <summary>
        /// Same as the three-argument constructor without storing shared-context settings, which
        /// therefore keep Init's false and 0.
        /// </summary>
        public ViewCtrl(System.Windows.Forms.Control Container)
        {
            bool bConstructed = false;
            try
            {
                Init();
                Size = Container.Size;
                Container.Controls.Add(this);
                bConstructed = true;
            }
            finally
            {
                if (bConstructed == false)
                {
                    base.Dispose(true);
                }
            }
        }
        //! Base constructor. Don't forget to delete a member of this class and call SetPosSize() when adding a UI Element to the window holding this control.
        /*!
        Initializes all the internal members.
        */
        public ViewCtrl()
        {
            bool bConstructed = false;
            try
            {
                // Unlike the other constructors, this one adds the control to no container, so the
                // caller must add it.
                Init();
                bConstructed = true;
            }
            finally
            {
                if (bConstructed == false)
                {
                    base.Dispose(true);
                }
            }
        }

        /// <summary>
        /// Returns the value given to the three-argument constructor, or 0 as set by Init.
        /// </summary>
        public long SharedGLRC
        {
            get { return m_hSharedGLRC; }
        }
        //! Gets or sets if the control should focus when the mouse is over it. true by default.
        public bool FocusOnMouseOver
        {
            get
            {
                return m_bFocusOnMouseOver;
            }
            set
            {
                m_bFocusOnMouseOver = value;
            }
        }

        //! Sets the (3D) script shown by this ViewCtrl. \param sScript is a string containing all the script instructions
        /*!
        This function sets the (3D)script shown by this ViewCtrl.
  
        \param sScript string containing all the script instructions
        \return true: operation successful; false: error, see LastError()
        \date 2013-03-19
        */
        public bool SetScript(String sScript, bool bResetEnv)
        {
            // Both SetScript overloads pass false as the third argument, and the single-argument
            // form also passes false for bResetEnv.
            return SetScript(sScript, bResetEnv, false);
        }
        //! Sets the (3D) script shown by this ViewCtrl. \param sScript is a string containing all the script instructions
        /*!
        This function sets the (3D)script shown by this ViewCtrl.
  
        \param sScript string containing all the script instructions
        \return true: operation successful; false: error, see LastError()
        \date 2013-03-19
        */
        public bool SetScript(string sScript)
        {
            return SetScript(sScript, false, false);
        }

        //! Sets the (3D) script shown by this ViewCtrl. \param sFilename is a string containing the full filename of the 3D script to load.
        /*!
        This function loads a new 3D script and displays it.
  
        \param sFilename the full filename of the 3D script to load.
        \return true: operation successful; false: error, see LastError()
        \date 2013-04-10
        */
        public bool LoadScript(String sFilename)
        {
            return LoadScript(sFilename, "");
        }

        /// <summary>
        /// Control.Update first repaints any invalidated region, which may run OnPaint with its
        /// non-waiting update, before the explicit CVN_CtrlUpdate with the caller's bWait.
        /// </summary>
        public bool Update(bool bWait)
        {
            base.Update();
            return CVN_CtrlUpdate(m_iHandle, bWait);
        }
        /// <summary>
        /// Declared with new, so it runs only through a ViewCtrl reference; a call through a
        /// Control reference reaches Control.Update and skips CVN_CtrlUpdate. This form waits.
        /// </summary>
        public new bool Update()
        {
            return Update(true);
        }

        //! Gets a variable as a string.
        /*!
        Stores the content of a c-variable within CLUViz as a string.

        Typical usage:
        string sOriginalResult;
        GetVarString("DELTATIME", ref sOriginalResult);
        \param sVarName Contains the name of the variable. The name is case-insensitive.
        \return true: operation successful; false: error, see LastError()
        \date 2013-09-30
        */
        public bool GetVarString(string sVarName, ref string sValue)
        {
            // Passes 1024 as the third argument; sValue is by reference so the called overload can
            // replace the caller's string.
            return GetVarString(sVarName, ref sValue, 1024);
        }

        /// <summary>
        /// Shared by all constructors. InitializeComponent runs first and sets the 93 by 93 size,
        /// cursor and back color; the state resets follow. Dock Fill with GrowAndShrink then lets
        /// the parent's layout size the control. m_iHandle and m_iLastKeyPress are not touched and
        /// keep their defaults.
        /// </summary>
        protected void Init()
        {
            InitializeComponent();
            LastError = "";
            CtrlOK = false;
            FocusOnMouseOver = true;

            m_bMouseDown = false;
            m_bKeyDown = false;
            m_bKeyPress = false;

            m_bCtrlDown = false;
            m_bShiftDown = false;
            m_bAltDown = false;
            m_bNumLock = false;
            m_bScrollLock = false;
            m_bCapsLock = false;

            m_bCreateSharedRC = false;
            m_hSharedGLRC = 0;
            Dock = DockStyle.Fill;
            AutoSize = true; 
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
        }
        #endregion


        #region Windows Form Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ViewCtrl
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = System.Drawing.SystemColors.Highlight;
            this.Cursor = System.Windows.Forms.Cursors.Hand;
            this.Name = "ViewCtrl";
            this.Size = new System.Drawing.Size(93, 93);
            this.ResumeLayout(false);

        }
        #endregion

        #region Cleanup
        /// <summary>
        /// Disposes designer components when present, then destroys the view for m_iHandle and
        /// zeroes the handle so later CVN_Ctrl calls get 0. CVN_CtrlDestroy is called even if the
        /// handle is already 0.
        /// </summary>
        private void ReleaseResources()
        {
            if (components != null)
            {
                components.Dispose();
            }
            CVN_CtrlDestroy(m_iHandle);
            m_iHandle = 0;
        }

        /// <summary>
        /// ReleaseResources runs only on explicit disposal, and the finally makes base disposal run
        /// even when it throws. The attribute lets this method's handlers see corrupted-state
        /// exceptions. On the finalizer path only the base class is disposed and the view handle is
        /// left as is.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool bDisposing)
        {
            if (bDisposing)
            {
                try
                {
                    ReleaseResources();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }
        #endregion

        #region Event Handler
        //! Responds to a paint event. \param e the paint event arguments
        /*!
        This function just repeats the last frame. To be extended if necessary.

        \param e the paint event arguments.
        \date 2013-04-20
        */

        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
            // base.OnPaint raises the Paint event first; the view is then redrawn with bWait
            // false.
            base.OnPaint(e);
            CVN_CtrlUpdate(m_iHandle, false);
        }

        //! Responds to a paint background event. \param e the paint background event arguments
        /*!
        This function suppresses the background painting.

        \param e the paint background event arguments.
        \date 2013-04-20
        */

        protected override void OnPaintBackground(System.Windows.Forms.PaintEventArgs e)
        {
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            // With FocusOnMouseOver set, hovering alone gives the control keyboard focus, so key
            // events reach it without a click.
            if (m_bFocusOnMouseOver) this.Focus();
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
        }

        protected override void OnGotFocus(EventArgs e)
        {
            // Modifier or lock keys may have changed while focus was elsewhere, so the cached
            // state is resent if it differs.
            UpdateModifierKeys();
        }

        protected override void OnLostFocus(EventArgs e)
        {
            // The same check on losing focus sends the state current at that moment.
            UpdateModifierKeys();
        }
        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Focus is taken before the button check, so even an unmapped button such as an extra
            // mouse button focuses the control.
            this.Focus();
            int iButton;
            // Left maps to 0, middle to 1 and right to 2, and other buttons return without an
            // event. A right press at (10, 20) becomes CVN_CtrlMouseEvent(m_iHandle, 2, 1, 10,
            // 20).
            if (e.Button == MouseButtons.Left) iButton = 0;
            else if (e.Button == MouseButtons.Right) iButton = 2;
            else if (e.Button == MouseButtons.Middle) iButton = 1;
            else return;
            // Modifiers are synced before the press, so the click is seen with the current Ctrl,
            // Shift and Alt state.
            UpdateModifierKeys();
            m_bMouseDown = true;
            CVN_CtrlMouseEvent(m_iHandle, iButton, 1, e.X, e.Y);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            int iButton;
            if (e.Button == MouseButtons.Left) iButton = 0;
            else if (e.Button == MouseButtons.Right) iButton = 2;
            else if (e.Button == MouseButtons.Middle) iButton = 1;
            else return;
            // Same mapping with state 0 for release; the shared m_bMouseDown clears on the first
            // released button even if another is still held.
            UpdateModifierKeys();
            m_bMouseDown = false;
            CVN_CtrlMouseEvent(m_iHandle, iButton, 0, e.X, e.Y);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (m_bMouseDown) CVN_CtrlMouseMoved(m_iHandle, e.X, e.Y);
            else CVN_CtrlMousePassive(m_iHandle, e.X, e.Y);
        }

        protected override bool IsInputKey(Keys eKey)
        {
            // Treating every key as input keeps arrows, Tab and similar keys from being consumed
            // for dialog navigation, so they reach OnKeyDown.
            return true;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            int iCLUKey;
            base.OnKeyDown(e);
            // Lock states are read here because KeyEventArgs does not carry them.
            bool bNewNumLock = Control.IsKeyLocked(Keys.NumLock);
            bool bNewCapsLock = Control.IsKeyLocked(Keys.Capital);
            bool bNewScrollLock = Control.IsKeyLocked(Keys.Scroll);
            // Only newly pressed modifiers or a lock change trigger a send here; releases are
            // picked up in OnKeyUp. The full set is sent and cached, so pressing Shift while Ctrl
            // is held sends Shift and Ctrl both true.
            if ((m_bCtrlDown == false && e.Control)
              || (m_bShiftDown == false && e.Shift)
              || (m_bAltDown == false && e.Alt)
              || m_bNumLock != bNewNumLock
              || m_bCapsLock != bNewCapsLock
              || m_bScrollLock != bNewScrollLock)
            {
                CVN_CtrlModifierKeys(m_iHandle, e.Shift, e.Control, e.Alt, bNewNumLock, bNewCapsLock, bNewScrollLock);
                m_bCtrlDown = e.Control;
                m_bShiftDown = e.Shift;
                m_bAltDown = e.Alt;
                m_bNumLock = bNewNumLock;
                m_bCapsLock = bNewCapsLock;
                m_bScrollLock = bNewScrollLock;
            }
            // A translated key is sent as pressed and its KeyPress is suppressed, so Enter, for
            // example, goes out once as 65293 and not again as a character.
            if (TranslateControlKey(out iCLUKey, e.KeyCode))
            {
                CVN_CtrlKeyboardEvent(m_iHandle, iCLUKey, true);
                e.SuppressKeyPress = true;
            }
            m_bKeyDown = true;
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            int iCLUKey;
            base.OnKeyUp(e);
            bool bNewNumLock = Control.IsKeyLocked(Keys.NumLock);
            bool bNewCapsLock = Control.IsKeyLocked(Keys.Capital);
            bool bNewScrollLock = Control.IsKeyLocked(Keys.Scroll);
            // Mirror of OnKeyDown: only modifiers that were down and are now released, or a lock
            // change, trigger a send.
            if ((m_bCtrlDown && e.Control == false)
              || (m_bShiftDown && e.Shift == false)
              || (m_bAltDown && e.Alt == false)
              || m_bNumLock != bNewNumLock
              || m_bCapsLock != bNewCapsLock
              || m_bScrollLock != bNewScrollLock)
            {
                CVN_CtrlModifierKeys(m_iHandle, e.Shift, e.Control, e.Alt, bNewNumLock, bNewCapsLock, bNewScrollLock);
                m_bCtrlDown = e.Control;
                m_bShiftDown = e.Shift;
                m_bAltDown = e.Alt;
                m_bNumLock = bNewNumLock;
                m_bCapsLock = bNewCapsLock;
                m_bScrollLock = bNewScrollLock;
            }
            // A translated key sends its release; otherwise, if the last KeyPress was accepted,
            // the release is sent for that character code. Typing a sends 97 as pressed in
            // OnKeyPress and 97 as released here. Only the last character is tracked, so with two
            // overlapping character keys the second key's code is released on the first key-up and
            // nothing on the second.
            if (TranslateControlKey(out iCLUKey, e.KeyCode))
            {
                CVN_CtrlKeyboardEvent(m_iHandle, iCLUKey, false);
            }
            else if (m_bKeyPress)
            {
                m_bKeyPress = false;
                CVN_CtrlKeyboardEvent(m_iHandle, m_iLastKeyPress, false);
            }
            m_bKeyDown = false;
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            // The character code, not the key code, is sent, so Shift+A arrives as 65 and a as 97.
            int iCLUKey = e.KeyChar;
            // The press is recorded and marked handled only when CVN_CtrlKeyboardEvent returns
            // true; a refused character clears m_bKeyPress so OnKeyUp sends no release.
            if (CVN_CtrlKeyboardEvent(m_iHandle, iCLUKey, true))
            {
                m_bKeyPress = true;
                m_iLastKeyPress = iCLUKey;
                e.Handled = true;
            }
            else
            {
                m_bKeyPress = false;
            }
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            CVN_CtrlEnable(m_iHandle, Enabled);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // Every resize goes through SetPosSize, which may ignore it.
            SetPosSize();
        }
        #endregion

        #region Member functions

        //! helper function to adapt the control size to its parent
        /*!
        Can be used, if the ViewCtrl is created at a time, when the Form is not yet initialized.
        */

        private void SetPosSize()
        {
            // Nothing happens until the control is inside a form and has a parent, so earlier
            // resizes leave the view size unchanged.
            if (ParentForm != null)
            {
                if (Parent != null)
                {
                    // A disabled view is briefly enabled around the resize and returned to
                    // disabled afterwards, keeping it in line with Enabled.
                    if (Enabled == false)
                    {
                        CVN_CtrlEnable(m_iHandle, true);
                    }
                    // Uses the parent's outer Size, not its client size; a 400 by 300 parent
                    // yields CVN_CtrlSize(m_iHandle, 400, 300).
                    Size = Parent.Size;
                    CVN_CtrlSize(m_iHandle, Parent.Size.Width, Parent.Size.Height);
                    if (Enabled == false)
                    {
                        CVN_CtrlEnable(m_iHandle, false);
                    }
                }

            }
        }

        /// <summary>
        /// Reads modifiers from Control.ModifierKeys rather than from an event, so it serves focus
        /// changes and mouse presses. It sends all six states only when one differs from the cache.
        /// </summary>
        private void UpdateModifierKeys()
        {
            bool bCtrlDown;
            bool bShiftDown;
            bool bAltDown;
            bool bNumLock = Control.IsKeyLocked(Keys.NumLock);
            bool bCapsLock = Control.IsKeyLocked(Keys.Capital);
            bool bScrollLock = Control.IsKeyLocked(Keys.Scroll);
            bCtrlDown = ((Control.ModifierKeys & Keys.Control) == Keys.Control);
            bShiftDown = ((Control.ModifierKeys & Keys.Shift) == Keys.Shift);
            bAltDown = ((Control.ModifierKeys & Keys.Alt) == Keys.Alt);
            if (m_bCtrlDown != bCtrlDown
              || m_bShiftDown != bShiftDown
              || m_bAltDown != bAltDown
              || m_bNumLock != bNumLock
              || m_bCapsLock != bCapsLock
              || m_bScrollLock != bScrollLock)
            {
                // The call takes Shift before Ctrl, unlike the field order; keep this order when
                // changing either side.
                CVN_CtrlModifierKeys(m_iHandle, bShiftDown, bCtrlDown, bAltDown, bNumLock, bCapsLock, bScrollLock);
                m_bCtrlDown = bCtrlDown;
                m_bShiftDown = bShiftDown;
                m_bAltDown = bAltDown;
                m_bNumLock = bNumLock;
                m_bCapsLock = bCapsLock;
                m_bScrollLock = bScrollLock;
            }
        }

        /// <summary>
        /// Maps special keys to fixed numeric codes and returns true; any other key yields -1 and
        /// false, leaving character keys to OnKeyPress. NumPad0 to NumPad9 run from 65456 to 65465,
        /// so NumPad7 gives 65456 + 7 = 65463, and F1 to F12 run from 65470 to 65481. ShiftKey and
        /// LShiftKey share 65505, and ControlKey and LControlKey share 65507, while Menu and LMenu
        /// differ.
        /// </summary>
        private bool TranslateControlKey(out int iCLUKey, Keys eKey)
        {
            switch (eKey)
            {
                case Keys.Back:
                    iCLUKey = 65288;
                    break;
                case Keys.Tab:
                    iCLUKey = 65289;
                    break;
                case Keys.Return:
                    iCLUKey = 65293;
                    break;
                case Keys.ShiftKey:
                    iCLUKey = 65505;
                    break;
                case Keys.ControlKey:
                    iCLUKey = 65507;
                    break;
                case Keys.Menu:			//! ALT
                    iCLUKey = 65383;
                    break;
                case Keys.Pause:		//! PAUSE
                    iCLUKey = 65299;
                    break;
                case Keys.Capital:		//! CAPS LOCK
                    iCLUKey = 65509;
                    break;
                case Keys.Escape:		//! ESC 
                    iCLUKey = 65307;
                    break;
                case Keys.PageUp:		//! PAGE UP 
                    iCLUKey = 65365;
                    break;
                case Keys.PageDown:		//! PAGE DOWN 
                    iCLUKey = 65366;
                    break;
                case Keys.Home:			//! HOME 
                    iCLUKey = 65360;
                    break;
                case Keys.End:			//! END 
                    iCLUKey = 65367;
                    break;
                case Keys.Left:			//! LEFT ARROW 
                    iCLUKey = 65361;
                    break;
                case Keys.Up:			//! UP ARROW 
                    iCLUKey = 65362;
                    break;
                case Keys.Right:		//! RIGHT ARROW 
                    iCLUKey = 65363;
                    break;
                case Keys.Down:			//! DOWN ARROW 
                    iCLUKey = 65364;
                    break;
                case Keys.Print:		//! PRINT 
                    iCLUKey = 65377;
                    break;
                case Keys.Insert:		//! INS 
                    iCLUKey = 65379;
                    break;
                case Keys.Delete:		//! DEL 
                    iCLUKey = 65535;
                    break;
                case Keys.Help:			//! HELP 
                    iCLUKey = 65384;
                    break;
                case Keys.LWin:			//! Left Windows logo key 
                    iCLUKey = 65511;
                    break;
                case Keys.RWin:			//! Right Windows logo key 
                    iCLUKey = 65512;
                    break;
                case Keys.NumPad0:
                    iCLUKey = 65456;
                    break;
                case Keys.NumPad1:
                    iCLUKey = 65457;
                    break;
                case Keys.NumPad2:
                    iCLUKey = 65458;
                    break;
                case Keys.NumPad3:
                    iCLUKey = 65459;
                    break;
                case Keys.NumPad4:
                    iCLUKey = 65460;
                    break;
                case Keys.NumPad5:
                    iCLUKey = 65461;
                    break;
                case Keys.NumPad6:
                    iCLUKey = 65462;
                    break;
                case Keys.NumPad7:
                    iCLUKey = 65463;
                    break;
                case Keys.NumPad8:
                    iCLUKey = 65464;
                    break;
                case Keys.NumPad9:
                    iCLUKey = 65465;
                    break;
                case Keys.Multiply:
                    iCLUKey = 65450;
                    break;
                case Keys.Add:
                    iCLUKey = 65451;
                    break;
                case Keys.Subtract:
                    iCLUKey = 65453;
                    break;
                case Keys.Decimal:
                    iCLUKey = 65454;
                    break;
                case Keys.Divide:
                    iCLUKey = 65455;
                    break;
                case Keys.F1:
                    iCLUKey = 65470;
                    break;
                case Keys.F2:
                    iCLUKey = 65471;
                    break;
                case Keys.F3:
                    iCLUKey = 65472;
                    break;
                case Keys.F4:
                    iCLUKey = 65473;
                    break;
                case Keys.F5:
                    iCLUKey = 65474;
                    break;
                case Keys.F6:
                    iCLUKey = 65475;
                    break;
                case Keys.F7:
                    iCLUKey = 65476;
                    break;
                case Keys.F8:
                    iCLUKey = 65477;
                    break;
                case Keys.F9:
                    iCLUKey = 65478;
                    break;
                case Keys.F10:
                    iCLUKey = 65479;
                    break;
                case Keys.F11:
                    iCLUKey = 65480;
                    break;
                case Keys.F12:
                    iCLUKey = 65481;
                    break;
                case Keys.NumLock:		//! NUM LOCK 
                    iCLUKey = 65407;
                    break;
                case Keys.Scroll:		//! SCROLL LOCK 
                    iCLUKey = 65300;
                    break;
                case Keys.LShiftKey:
                    iCLUKey = 65505;
                    break;
                case Keys.RShiftKey:
                    iCLUKey = 65506;
                    break;
                case Keys.LControlKey:
                    iCLUKey = 65507;
                    break;
                case Keys.RControlKey:
                    iCLUKey = 65508;
                    break;
                case Keys.LMenu:		//! left ALT 
                    iCLUKey = 65513;
                    break;
                case Keys.RMenu:		//! right ALT 
                    iCLUKey = 65514;
                    break;

                default:
                    // -1 only fills the out parameter; callers test the returned false.
                    iCLUKey = -1;
                    return false;
            }
            return true;
        }
        #endregion
    }
}
