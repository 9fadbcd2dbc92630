/*
 * Drives ViewCtrl inside a real Form and reads the engine's reactions back as script variables.
 * xUnit builds a new instance per test, so each test gets its own EngineCtrl and Form, and Dispose
 * tears them down afterwards. Show starts the engine, adds an InputCtrl and pumps messages so the
 * view exists. InputCtrl fires mouse and keyboard handlers directly. The X11 helpers press real
 * keys so that Control.ModifierKeys reflects them.
 */
using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace CLUViz.NET.Tests
{
    public class ViewCtrlTests : IDisposable
    {
        //! Raises the protected input handlers of ViewCtrl, as the window system does.
        class InputCtrl : ViewCtrl
        {
            /// <summary>
            /// The base constructor places the control into the given container.
            /// </summary>
            public InputCtrl(Control xContainer) : base(xContainer) { }
            public void Mouse(MouseButtons eButton, bool bDown, int iX, int iY)
            {
                // One click and a zero wheel delta; only the button and position vary.
                MouseEventArgs xArgs = new MouseEventArgs(eButton, 1, iX, iY, 0);
                if (bDown) OnMouseDown(xArgs); else OnMouseUp(xArgs);
            }
            public void MoveTo(int iX, int iY) { OnMouseMove(new MouseEventArgs(MouseButtons.None, 0, iX, iY, 0)); }
            public void Key(Keys eKey, bool bDown) { if (bDown) OnKeyDown(new KeyEventArgs(eKey)); else OnKeyUp(new KeyEventArgs(eKey)); }
            public void Press(char cKey) { OnKeyPress(new KeyPressEventArgs(cKey)); }
        }

        //! Presses a key on the X display, as the user does, so that Control.ModifierKeys sees it.
        [DllImport("libX11.so.6")] static extern IntPtr XOpenDisplay(IntPtr pName);
        [DllImport("libX11.so.6")] static extern byte XKeysymToKeycode(IntPtr pDisplay, IntPtr iKeysym);
        [DllImport("libX11.so.6")] static extern int XSetInputFocus(IntPtr pDisplay, IntPtr hWnd, int iRevertTo, IntPtr iTime);
        [DllImport("libX11.so.6")] static extern int XFlush(IntPtr pDisplay);
        [DllImport("libXtst.so.6")] static extern int XTestFakeKeyEvent(IntPtr pDisplay, uint iKeycode, bool bPress, IntPtr iDelay);

        /// <summary>
        /// Maps the keysym to the display's keycode, fakes the key, flushes it, then pumps messages
        /// ten times with 20 ms pauses (about 200 ms) so the form receives the event.
        /// </summary>
        static void XKey(IntPtr pDisplay, int iKeysym, bool bPress)
        {
            XTestFakeKeyEvent(pDisplay, XKeysymToKeycode(pDisplay, (IntPtr)iKeysym), bPress, IntPtr.Zero);
            XFlush(pDisplay);
            for (int i = 0; i < 10; i++) { Thread.Sleep(20); Application.DoEvents(); }
        }

        EngineCtrl m_xEngine = new EngineCtrl();
        Form m_xForm = new Form();

        /// <summary>
        /// The form, with its controls, is disposed before the engine is ended.
        /// </summary>
        public void Dispose()
        {
            m_xForm.Dispose();
            m_xEngine.End();
        }

        InputCtrl Show()
        {
            Assert.True(m_xEngine.Start());
            InputCtrl xCtrl = new InputCtrl(m_xForm);
            m_xForm.Show();
            Application.DoEvents();
            return xCtrl;
        }

        /// <summary>
        /// Returns null when the variable cannot be read, because a failing GetVarString leaves
        /// sValue untouched.
        /// </summary>
        static string Var(ViewCtrl xCtrl, string sName)
        {
            string sValue = null;
            xCtrl.GetVarString(sName, ref sValue);
            return sValue;
        }

        [Fact]
        public void ConstructorsPutTheControlIntoItsContainerAndCreateTheView()
        {
            Assert.True(m_xEngine.Start());
            Panel xPanel = new Panel();
            m_xForm.Controls.Add(xPanel);
            ViewCtrl xFirst = new ViewCtrl(m_xForm);
            ViewCtrl xSecond = new ViewCtrl(xPanel, false, 0);
            Assert.Same(m_xForm, xFirst.Parent);
            Assert.Same(xPanel, xSecond.Parent);
            m_xForm.Show();
            Assert.True(xFirst.CtrlOK);
            Assert.True(xSecond.CtrlOK);
        }

        /// <summary>
        /// Without EngineCtrl.Start the engine hands back no valid view when the handle is created,
        /// so CtrlOK stays false.
        /// </summary>
        [Fact]
        public void CtrlIsNotOKWithoutEngineCtrl()
        {
            ViewCtrl xCtrl = new ViewCtrl(m_xForm);
            m_xForm.Show();
            Assert.False(xCtrl.CtrlOK);
            Assert.Contains("EngineCtrl", xCtrl.LastError);
        }

        /// <summary>
        /// Update fails while no script is set. Variable names are case-insensitive ("B" reads b).
        /// SetScript with true drops a, and LoadScript replaces the script from a file.
        /// </summary>
        [Fact]
        public void ScriptsSetVariablesThatAreReadBack()
        {
            InputCtrl xCtrl = Show();
            string sScriptFile = System.IO.Path.GetTempFileName();
            File.WriteAllText(sScriptFile, "d = four;");
            Assert.False(xCtrl.Update());
            Assert.True(xCtrl.SetScript("a = 1; b = two;"));
            Assert.True(xCtrl.Update());
            Assert.Equal("two", Var(xCtrl, "B"));
            Assert.True(xCtrl.SetScript("c = 3;", true));
            Assert.Null(Var(xCtrl, "a"));
            Assert.Equal("3", Var(xCtrl, "c"));
            Assert.True(xCtrl.LoadScript(sScriptFile));
            Assert.Equal("four", Var(xCtrl, "d"));
            File.Delete(sScriptFile);
        }

        /// <summary>
        /// A failed read keeps the caller's value ("kept"), and both errors name the variable or
        /// file.
        /// </summary>
        [Fact]
        public void UnknownVariableAndMissingFileFail()
        {
            InputCtrl xCtrl = Show();
            string sValue = "kept";
            Assert.False(xCtrl.GetVarString("nothing", ref sValue));
            Assert.Equal("kept", sValue);
            Assert.Contains("nothing", xCtrl.LastError);
            Assert.False(xCtrl.LoadScript("missing.clu"));
            Assert.Contains("missing.clu", xCtrl.LastError);
        }

        /// <summary>
        /// MOUSE reads "button state x y", where left, middle and right are 0, 1, 2 and state 1
        /// means down. A move with the button held sets DRAG, and a move after release sets HOVER,
        /// so DRAG stays "3 4".
        /// </summary>
        [Fact]
        public void MouseButtonsAndMovesReachTheEngine()
        {
            InputCtrl xCtrl = Show();
            xCtrl.Mouse(MouseButtons.Left, true, 1, 2);
            Assert.Equal("0 1 1 2", Var(xCtrl, "MOUSE"));
            xCtrl.MoveTo(3, 4);
            Assert.Equal("3 4", Var(xCtrl, "DRAG"));
            xCtrl.Mouse(MouseButtons.Left, false, 3, 4);
            Assert.Equal("0 0 3 4", Var(xCtrl, "MOUSE"));
            xCtrl.MoveTo(5, 6);
            Assert.Equal("5 6", Var(xCtrl, "HOVER"));
            Assert.Equal("3 4", Var(xCtrl, "DRAG"));
            xCtrl.Mouse(MouseButtons.Middle, true, 5, 6);
            Assert.Equal("1 1 5 6", Var(xCtrl, "MOUSE"));
            xCtrl.Mouse(MouseButtons.Right, false, 5, 6);
            Assert.Equal("2 0 5 6", Var(xCtrl, "MOUSE"));
        }

        /// <summary>
        /// KEY reads "code state". Up is 65362, and both the pressed 'x' and the released Keys.X
        /// report 120. MODIFIERS begins with the shift, control and alt flags.
        /// </summary>
        [Fact]
        public void KeysAndModifiersReachTheEngine()
        {
            InputCtrl xCtrl = Show();
            xCtrl.Key(Keys.Up, true);
            Assert.Equal("65362 1", Var(xCtrl, "KEY"));
            xCtrl.Key(Keys.Up, false);
            Assert.Equal("65362 0", Var(xCtrl, "KEY"));
            xCtrl.Press('x');
            Assert.Equal("120 1", Var(xCtrl, "KEY"));
            xCtrl.Key(Keys.X, false);
            Assert.Equal("120 0", Var(xCtrl, "KEY"));
            xCtrl.Key(Keys.A | Keys.Shift | Keys.Control | Keys.Alt, true);
            Assert.StartsWith("1 1 1 ", Var(xCtrl, "MODIFIERS"));
        }

        /// <summary>
        /// Control is pressed while the text box has focus, so the control only learns of it on the
        /// click. It is released before asserting so a failure leaves no key held, and "0 1 0"
        /// means control alone.
        /// </summary>
        [Fact]
        public void ModifierHeldBeforeTheControlGetsFocusReachesTheEngineOnClick()
        {
            InputCtrl xCtrl = Show();
            TextBox xText = new TextBox();
            m_xForm.Controls.Add(xText);
            xText.Focus();
            IntPtr pDisplay = XOpenDisplay(IntPtr.Zero);
            XSetInputFocus(pDisplay, m_xForm.Handle, 1, IntPtr.Zero);
            XKey(pDisplay, 0xffe3, true);    //! Control_L, pressed in the text box
            xCtrl.Mouse(MouseButtons.Left, true, 1, 2);
            string sModifiers = Var(xCtrl, "MODIFIERS");
            XKey(pDisplay, 0xffe3, false);
            Assert.StartsWith("0 1 0 ", sModifiers);
        }

        /// <summary>
        /// Disabling the control sets ENABLED to "0". After the resize is pumped, the control
        /// matches the form and the engine reports the same 400 by 300 size.
        /// </summary>
        [Fact]
        public void EnabledAndSizeReachTheEngine()
        {
            InputCtrl xCtrl = Show();
            xCtrl.Enabled = false;
            Assert.Equal("0", Var(xCtrl, "ENABLED"));
            m_xForm.Size = new Size(400, 300);
            Application.DoEvents();
            Assert.Equal(m_xForm.Size, xCtrl.Size);
            Assert.Equal("400 300", Var(xCtrl, "SIZE"));
        }
    }
}
