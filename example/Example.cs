/*
 * Runs a CLUViz script from the command line in one of two ways. By default it starts EngineCtrl
 * and embeds a ViewCtrl in a Form. It then loads the first argument as the script, prints each
 * further argument as a variable, and runs the form until it is closed. With --window it starts
 * Engine and opens a standalone View that stays until Enter is pressed. Either way the engine is
 * ended after the view. A failure prints LastError and returns 1, and wrong usage returns 2.
 */
using System;
using System.Windows.Forms;
using View = CLUViz.NET.View;

namespace CLUViz.NET.Example
{
    //! Shows a CLUViz script in a form (ViewCtrl) and prints its variables, or with --window in a standalone View.
    static class Program
    {
        [STAThread]
        static int Main(string[] pArgs)
        {
            // "--window" must be followed by exactly one script, so "--window a.clu b" (length 3)
            // and a bare "--window" (length 1) both print usage.
            if (pArgs.Length == 0 || (pArgs[0] == "--window" && pArgs.Length != 2))
            {
                Console.Error.WriteLine("usage: mono Example.exe SCRIPT [VARIABLE...] | mono Example.exe --window SCRIPT");
                return 2;
            }
            // Only the first argument is tested for "--window"; later arguments in form mode are
            // all read as variable names.
            return pArgs[0] == "--window" ? ShowWindow(pArgs[1]) : ShowInForm(pArgs);
        }

        static int Fail(string sLastError)
        {
            Console.Error.WriteLine(sLastError);
            return 1;
        }

        static int ShowInForm(string[] pArgs)
        {
            EngineCtrl xEngine = new EngineCtrl();
            if (xEngine.Start() == false) return Fail(xEngine.LastError);
            Form xForm = new Form();
            xForm.Text = pArgs[0];
            // CtrlOK is read only after xForm.Show(), once the control's window, and so the engine
            // view, exists.
            ViewCtrl xCtrl = new ViewCtrl(xForm);
            xForm.Show();
            if (xCtrl.CtrlOK == false || xCtrl.LoadScript(pArgs[0]) == false)
            {
                // The engine is ended before returning so a failed load does not leave it running.
                xEngine.End();
                return Fail(xCtrl.LastError);
            }
            for (int i = 1; i < pArgs.Length; i++)
            {
                // A ref argument needs an assigned variable; the empty string is what gets printed
                // if nothing replaces it.
                string sValue = "";
                Console.WriteLine(xCtrl.GetVarString(pArgs[i], ref sValue) ? pArgs[i] + " = " + sValue : xCtrl.LastError);
            }
            // Application.Run blocks until the form closes; the control is disposed before the
            // engine is ended.
            Application.Run(xForm);
            xCtrl.Dispose();
            xEngine.End();
            return 0;
        }

        static int ShowWindow(string sScript)
        {
            Engine xEngine = new Engine();
            if (xEngine.Start() == false) return Fail(xEngine.LastError);
            View xView = new View();
            if (xView.LoadScript(sScript) == false)
            {
                xEngine.End();
                return Fail(xView.LastError);
            }
            Console.WriteLine("IsValid: " + xView.IsValid);
            Console.WriteLine("Press Enter to close the view.");
            // Nothing pumps messages here, so reading a line just holds the view open until Enter.
            Console.ReadLine();
            xView.Destroy();
            xEngine.End();
            return 0;
        }
    }
}
