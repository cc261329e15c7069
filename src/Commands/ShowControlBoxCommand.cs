using System;
using System.Windows;
using System.Windows.Input;


namespace ImageOverlayUtility.Commands
{
    /// <summary>
    /// This command shows the control box. Used for our binding in ControlBox's NotifyIcon.
    /// </summary>
    public class ShowControlBoxCommand : ICommand
    {
        private ControlBox controlBox;

        public event EventHandler CanExecuteChanged;

        public ShowControlBoxCommand()
        {
            controlBox = ControlBox.controlBox;
        }

        public void Execute(object parameter)
        {
            // The tray icon is hidden while the window is visible.
            controlBox.systemTrayIcon.Visibility = Visibility.Hidden;
            controlBox.Show();

            // Show immediately and in the foreground.
            if (controlBox.WindowState == WindowState.Minimized)
            {
                // Show alone does not restore a minimized window, so it is reset before Activate
                // brings it forward.
                controlBox.WindowState = WindowState.Normal;
            }
            controlBox.Activate();
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }
    }
}
