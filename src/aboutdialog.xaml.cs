/*
 * Shows an owned, draggable about window filled from application metadata through HelperMethods,
 * with buttons that open the contact, donation and website pages.
 */
using System.Windows;
using System.Windows.Input;
using ImageOverlayUtility.Helpers;

namespace ImageOverlayUtility
{
    public partial class About : Window
    {
        public About(Window owner)
        {
            InitializeComponent();

            this.Owner = owner;

            this.Title = "About " + HelperMethods.getApplicationName();
            this.labelVersion.Content = "v" + HelperMethods.getApplicationVersion();
            this.labelCopyright.Content = HelperMethods.getCopyright();
            this.labelCompany.Content = HelperMethods.getCompany();
            this.textBlockDescription.Text = HelperMethods.getDescription();
        }

        /// <summary>
        /// DragMove lets a left press anywhere on the window's surface move it, and it must only be
        /// called while the left button is down, hence the button check.
        /// </summary>
        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
                this.DragMove();
        }

        private void buttonClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void buttonContact_Click(object sender, RoutedEventArgs e)
        {
            HelperMethods.openContactPage(sender, e);
        }

        private void buttonDonate_Click(object sender, RoutedEventArgs e)
        {
            HelperMethods.openDonationsPage(sender, e);
        }

        private void buttonWebsite_Click(object sender, RoutedEventArgs e)
        {
            HelperMethods.openWebsite(sender, e);
        }
    }
}
