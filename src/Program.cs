using System;
using System.Windows.Forms;

namespace ts_sectioner
{
    static class Program
    {
        /// <summary>
        /// Windows Forms and its common dialogs need a single-threaded apartment.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // the CustomSection must be in ts_sectioner.exe.config before anything reads it
            ConfigurationClass.CreateConfigurationFile();
            Application.EnableVisualStyles();
            Application.Run(new MainForm());
        }
    }
}
