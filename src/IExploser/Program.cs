using System;
using System.Windows.Forms;

namespace IExploser
{
    static class Program
    {
        /// <summary>
        /// Der Haupteinstiegspunkt für die Anwendung.
        /// </summary>
        [MTAThread]
        static void Main()
        {
            // Runs Form1 as the main window until it closes.
            Application.Run(new Form1());
        }
    }
}
