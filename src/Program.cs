/*
 * Runs a SlowGdiForm as the main window of an STA message loop.
 */
using System;
using System.Windows.Forms;

namespace SlowGdi {
    static class Program {
        [STAThread]
        static void Main () {
            Application.Run(new SlowGdiForm());
        }
    }
}
