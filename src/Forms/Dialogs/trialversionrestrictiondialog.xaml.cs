/*
 * Tells the user that the named feature is blocked in the trial and offers to register or to buy;
 * registering closes this window only when a valid license results.
 */
using System.Windows;
using ImageOverlayUtility.Helpers;
using ImageOverlayUtility.src.LicensingSystem;

namespace ImageOverlayUtility.Forms.Dialogs
{
    public partial class TrialVersionRestrictionDialog : Window
    {
        public TrialVersionRestrictionDialog(Window owner, string feature)
        {
            InitializeComponent();

            this.Owner = owner;

            this.textBlockMessage.Text = feature + " is not available in the trial version. Please purchase the full version of " + HelperMethods.getApplicationName() + " or, if you've already purchased, enter your license key.";
        }

        private void buttonRegister_Click(object sender, RoutedEventArgs e)
        {
            // Open blocks until the registration dialog closes, so the license check below sees
            // its outcome.
            RegistrationDialog.Open();
            if (LicensingSystem.license != null && LicensingSystem.license.isValid())
                Close();
        }

        private void buttonPurchaseOnline_Click(object sender, RoutedEventArgs e)
        {
            HelperMethods.openUpgradePage(sender, e);
            Close();
        }
    }
}
