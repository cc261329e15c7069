/*
 * Asks what to do about an image that cannot be found and returns the choice through the static
 * Show, which blocks on ShowDialog and then reads Result.
 */
using System.Windows;

namespace ImageOverlayUtility.Forms
{
    public partial class MissingImageDialog : Window
    {
        public enum MissingImageDialogResult
        {
            FindImage,
            LoadWithout,
            Abort,
        }

        /// <summary>
        /// Stays at the enum default, FindImage, if the window is closed without pressing a button,
        /// for example from the title bar.
        /// </summary>
        public MissingImageDialogResult Result { get; set; }

        public MissingImageDialog(Window owner)
        {
            InitializeComponent();

            this.Owner = owner;
        }

        public static MissingImageDialogResult Show(string message, string caption, Window owner)
        {
            var dialog = new MissingImageDialog(owner);
            dialog.Title = caption;
            dialog.textBlockMessage.Text = message;
            // Returns only after a button or the window's own close ends the dialog.
            dialog.ShowDialog();
            return dialog.Result;
        }

        private void buttonAbort_Click(object sender, RoutedEventArgs e)
        {
            Result = MissingImageDialogResult.Abort;
            this.Close();
        }

        private void buttonLoadWithout_Click(object sender, RoutedEventArgs e)
        {
            Result = MissingImageDialogResult.LoadWithout;
            this.Close();
        }

        private void buttonFindImage_Click(object sender, RoutedEventArgs e)
        {
            Result = MissingImageDialogResult.FindImage;
            this.Close();
        }
    }
}
