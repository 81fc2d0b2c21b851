using Microsoft.Win32;
using System;
using System.Windows.Forms;

namespace CME_Part_5_Menu
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Visual styles must be enabled before any form is created, so this stays ahead of
            // Application.Run.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Reads arguments
            string[] args = Environment.GetCommandLineArgs();
            // GetCommandLineArgs puts the executable path at index 0, so the caller must pass at
            // least three arguments; fewer throws IndexOutOfRangeException before any dialog
            // opens.
            if (args[2] == "file")
            {
                // Only "0" passes Add, which the dialog takes as My Computer; any other value
                // passes Delete, which it takes as Control Panel. The dialog has no delete mode.
                if (args[3] == "0")
                    Application.Run(new FileDialog((int)FileFolderCommandEnum.Add));
                else
                    Application.Run(new FileDialog((int)FileFolderCommandEnum.Delete));
            }
            else
            {
                if (args[3] == "0")
                    Application.Run(new FolderDialog((int)FileFolderCommandEnum.Add));
                else
                    Application.Run(new FolderDialog((int)FileFolderCommandEnum.Delete));
            }
        }
    }
}
