/*
 * Starts the application, either opening the control box window directly or, when only one
 * instance is allowed, handing the command-line arguments to the instance already running through
 * a file and exiting.
 */
using System;
using System.IO;
using System.Windows;
using ImageOverlayUtility.Helpers;

namespace ImageOverlayUtility
{
    internal class EntryPoint
    {
        [STAThread]
        public static void Main(string[] args)
        {
            // With multiple instances allowed, no single-instance bookkeeping is done, so
            // SingleInstance.Stop is never reached on this path.
            if (!Properties.Settings.Default.allowOnlyOneInstance)
            {
                OpenControlBox();
                return;
            }

            // A false result means another instance is already running, so this process only
            // forwards its arguments and exits.
            if (!SingleInstance.Start())
            {
                if (Properties.Settings.Default.bringControlBoxToForegroundWhenLoadingSecondInstance)
                    SingleInstance.showFirstInstance();

                // Pass the arguments on to the instance that is already running.
                args = CommandLineArguments.getFullyQualified(args);
                string commandLineText = String.Join(" ", args);
                // Blank argument text writes no file at all.
                if (!String.IsNullOrWhiteSpace(commandLineText))
                    File.WriteAllText(CommandLineArguments.commandLineArgsFilePath, commandLineText);
                return;
            }

            try
            {
                OpenControlBox();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }

            // Reached after the control box closes or after an exception has been shown, so the
            // single-instance release follows either outcome.
            SingleInstance.Stop();
        }

        private static void OpenControlBox()
        {
            // OnMainWindowClose ends Run, and with it Main, once the ControlBox window closes,
            // even if other windows are still open.
            var application = new Application { ShutdownMode = ShutdownMode.OnMainWindowClose };
            application.Run(new ControlBox());
        }
    }
}
