/*
 * Starts the application: creates the main window, insets it 100 pixels from each side of its
 * screen's working area, and runs the message loop on it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace EvtaRix
{
    static class Programm
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            Raam oRaam = new Raam();
            Rectangle oRekt = Screen.GetWorkingArea(oRaam);
            // Example: a 1920×1040 working area gives a 1720×840 window at (100,100).
            oRaam.SetBounds(100, 100, oRekt.Width - 200, oRekt.Height - 200);

            Application.Run(oRaam);
        }
    }
}
