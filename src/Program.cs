using System;
using System.Windows.Forms;
using DraraRex.Forms;
using DraraRex.Miscellaneous;

namespace DraraRex
{
    public class Program
    {
        /// <summary>
        /// Loads the settings once, then runs the main form until it closes.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Utility.Initialize();
            Application.Run(new MainForm());
        }
    }
}
