using System;
using System.Windows.Input;

namespace ImageOverlayUtility.Commands
{
    /// <summary>
    /// This command quits the system tray application. Used for our binding in ControlBox's NotifyIcon.
    /// </summary>
    public class QuitCommand : ICommand
    {
        private ControlBox controlBox;

        public event EventHandler CanExecuteChanged;

        public QuitCommand()
        {
            // Captured once at construction, so ControlBox.controlBox must be set first; later
            // reassignments of it are not seen here.
            controlBox = ControlBox.controlBox;
        }

        public void Execute(object parameter)
        {
            controlBox.Close();
        }

        public bool CanExecute(object parameter)
        {
            // Always enabled.
            return true;
        }
    }
}
