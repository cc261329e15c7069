/*
 * Shows and edits the program's registration. The email and license key fields are filled from
 * LicensingSystem.license, and details such as purchaser, purchase date and use counts are
 * downloaded when they are missing. Buttons register, import a license file or export the current
 * valid license. Open keeps one shared instance in a static field, shows it modally and clears the
 * field once it closes, so each later Open builds a fresh window.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Microsoft.Win32;
using ImageOverlayUtility.Helpers;
using ImageOverlayUtility.src.LicensingSystem;

using WinForms = System.Windows.Forms;

namespace ImageOverlayUtility.Forms.Dialogs
{
    public partial class RegistrationDialog : Window
    {
        /// <summary>
        /// Holds the dialog only while it is open through Open, and is reset to null once
        /// ShowDialog returns.
        /// </summary>
        public static RegistrationDialog registrationDialog;

        public RegistrationDialog()
        {
            InitializeComponent();
        }

        #region Open

        public static void Open()
        {
            if (registrationDialog == null)
            {
                registrationDialog = new RegistrationDialog();
                // WPF refuses an Owner that has never been shown, hence the IsLoaded check before
                // attaching the control box.
                if (ControlBox.controlBox != null && ControlBox.controlBox.IsLoaded)
                    registrationDialog.Owner = ControlBox.controlBox;
            }

            // The check runs before updateDisplay copies any stored email into the box.
            if (String.IsNullOrWhiteSpace(registrationDialog.textBoxEmail.Text))
                registrationDialog.textBoxEmail.Focus();

            registrationDialog.updateDisplay();

            // ShowDialog blocks until the window closes; clearing the field afterwards makes the
            // next Open create a new window, since a closed WPF window cannot be shown again.
            if (registrationDialog != null && !registrationDialog.IsVisible)
            {
                registrationDialog.ShowDialog();
                registrationDialog = null;
            }
        }
        #endregion

        #region Update Display

        /// <summary>
        /// Export is enabled whenever any license object exists; the export handler itself still
        /// rejects invalid ones.
        /// </summary>
        private void updateDisplay()
        {
            License license = LicensingSystem.license;
            if (license != null)
            {
                this.textBoxEmail.Text = license.email;
                this.textBoxLicenseKey.Text = license.licenseKey;

                updateLicenseDetailsDisplay();

                buttonExport.IsEnabled = true;
            }
            else
                buttonExport.IsEnabled = false;
        }

        private void updateLicenseDetailsDisplay()
        {
            License license = LicensingSystem.license;
            if (license != null)
            {
                if (license.status != null)
                    this.textBoxStatus.Text = license.status.ToString();

                // For example, an Invalid status with reason R is shown as "Invalid (R)".
                if (license.status == License.Status.Invalid && license.invalidReason != null)
                    this.textBoxStatus.Text += " (" + license.invalidReason + ")";

                // Details are fetched again whenever they are missing or the last attempt failed,
                // so each refresh retries downloadDetails until it reports success.
                if (license.licenseDetails == null || !license.licenseDetails.success) license.downloadDetails();
                if (license.licenseDetails != null && license.licenseDetails.success)
                {
                    this.textBoxName.Text = license.licenseDetails.purchase.full_name;
                    this.textBoxPurchaseDate.Text = license.licenseDetails.purchase.created_at;

                    int maximumUses = license.getMaximumNumberOfUses();
                    int uses        = license.licenseDetails.uses;
                    // Clamped at zero: with 3 maximum uses and 5 recorded, the remaining count
                    // shows 0 rather than -2.
                    int remainingUses = Math.Max(maximumUses - uses, 0);

                    this.textBoxMaxUses.Text = maximumUses.ToString();
                    this.textBoxUses.Text = uses.ToString();
                    this.textBoxRemainingUses.Text = remainingUses.ToString();
                }
            }
        }
        #endregion

        #region Button Event Handlers

        private void buttonRegister_Click(object sender, RoutedEventArgs e)
        {
            if (String.IsNullOrWhiteSpace(textBoxEmail.Text) || String.IsNullOrWhiteSpace(textBoxLicenseKey.Text))
            {
                MessageBox.Show("Please enter your email address and license key.", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            // The email is compared in lower case and the key in upper case, so input that matches
            // the stored license in a different case still counts as a re-registration.
            string email      = textBoxEmail.Text.ToLower();
            string licenseKey = textBoxLicenseKey.Text.ToUpper();

            bool isReregistered = (LicensingSystem.license != null && email == LicensingSystem.license.email.ToLower() && licenseKey == LicensingSystem.license.licenseKey.ToUpper());
            // Only an exact repeat of the stored pair asks for confirmation, and any answer but
            // Yes leaves the license untouched.
            if (isReregistered && MessageBox.Show("Are you sure you want to try to re-register " + HelperMethods.getApplicationName() + "? This will use up an activation!", "Warning", MessageBoxButton.YesNo, MessageBoxImage.Warning) != MessageBoxResult.Yes)
                return;

            Result result = LicensingSystem.register(email, licenseKey);

            // Details are refreshed whatever the result, so a failed attempt still shows the
            // current status; the window closes only on Success.
            updateLicenseDetailsDisplay();

            if (result == Result.Success) this.Close();
        }

        private void textBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter goes through the same validation and confirmation as the Register button.
            if (e.Key == Key.Enter)
                this.buttonRegister_Click(sender, e);
            if (e.Key == Key.Escape)
                this.Close();
        }

        private void buttonImport_Click(object sender, RoutedEventArgs e)
        {
            var dialog = new OpenFileDialog();
            dialog.Filter = "All Files|*.*|License File|*.dat";
            dialog.FilterIndex = 2;
            if (dialog.ShowDialog() == true)
            {
                string filePath = dialog.FileName;

                // The loaded license replaces the current one before validation; a null load
                // leaves no license at all, and updateDisplay then disables Export.
                LicensingSystem.license = License.loadFromFile(filePath);
                if (LicensingSystem.license != null)
                {
                    LicensingSystem.validateLicense();
                    // Only a valid import closes the dialog; otherwise the fields refresh to show
                    // the imported license's status.
                    if (LicensingSystem.license.isValid())
                    {
                        MessageBox.Show("Your license has been imported from " + filePath + ".", "License Imported");
                        this.Close();
                    }
                }

                updateDisplay();
            }
        }

        private void buttonExport_Click(object sender, RoutedEventArgs e)
        {
            if (LicensingSystem.license == null)
            {
                MessageBox.Show("There is no license to export.", "License Export Failed");
                return;
            }
            if (!LicensingSystem.license.isValid())
            {
                MessageBox.Show("Only valid licenses can be exported.", "License Export Failed");
                return;
            }

            var dialog = new WinForms.FolderBrowserDialog();
            if (dialog.ShowDialog() == WinForms.DialogResult.OK)
            {
                string directory = dialog.SelectedPath;
                // The folder browser yields only a directory, so the fixed License.licenseFilename
                // is appended to it.
                string filePath  = directory + "\\" + License.licenseFilename;

                Result saveResult = LicensingSystem.license.saveToFile(filePath);
                // A failed save shows no message here.
                if (saveResult == Result.Success)
                    MessageBox.Show("Your license has been exported to " + filePath + ".", "License Exported");
            }
        }
        #endregion
    }
}
