/*
 * Parses the command line and stops before any window opens if the first argument names a missing
 * file. It then prepares translation, user data and options, and runs the main form. The splash
 * screen and the first-run update question are skipped when a parent file is passed or the run
 * type is 1.
 */
using System;
using System.IO;
using System.Windows.Forms;

using QuareRen.Properties;
using QuareRen.Utils;

namespace QuareRen
{
    static class Program
    {
        /// <summary>
        /// Hlavní vstupní bod aplikace.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            FileInfo fileToOpen = null;
            FileInfo parentFile = null;

            int typeOfRun = 0;

            if (args.Length > 0)
            {
                fileToOpen = new FileInfo(args[0]);

                if (!fileToOpen.Exists)
                {
                    Application.Exit();
                    return;
                }
            }
            if (args.Length == 2)
            {
                // A failed parse leaves typeOfRun at 0; with three arguments it also stays 0,
                // since only the two-argument form is parsed.
                int.TryParse(args[1], out typeOfRun);
            }
            if (args.Length == 3)
            {
                parentFile = new FileInfo(args[2]);
            }
            // SplashForm
            if (parentFile == null && typeOfRun != 1)
            {
                MainController.showSplashScreen(args);
            }

            //OPTIONS initializering
            MainController.PreAppDomainInitializer();
            MainController.LoadOptions();

            // Options must already be loaded here, because LoadOptions replaces the options object
            // that the answer is written to.
            if (parentFile == null && typeOfRun != 1)
            {
                MainController.AskAutoUpdatesCheck();
            }

            Application.Run(new MainForm(fileToOpen, parentFile, typeOfRun));
        }
    }
}
