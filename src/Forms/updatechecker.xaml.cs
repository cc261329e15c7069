/*
 * Compares a version string downloaded from a fixed address with the running version and shows the
 * outcome in a dialog with a changelog page. isUpdateAvailable must run before OpenDialog, because
 * it stores the downloaded version in the shared static latestVersion that OpenDialog and the skip
 * button read. The skip and next-time buttons record the choice in the settings and save it at
 * once. The download button sends trial users to the upgrade page instead of the download page.
 */
using System;
using System.Net;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Media;
using ImageOverlayUtility.Helpers;
using ImageOverlayUtility.src.LicensingSystem;

namespace ImageOverlayUtility.Forms
{
    public partial class UpdateChecker : Window
    {
        /// <summary>
        /// Read once, when the class is first used, and shared by every instance.
        /// </summary>
        private static Version version = HelperMethods.getApplicationVersion();
        /// <summary>
        /// Written by isUpdateAvailable after a successful download and parse.
        /// </summary>
        internal static Version latestVersion;

        #region Constructor

        public UpdateChecker()
        {
            InitializeComponent();
            this.versionLabel.Content = version.ToString();
        }

        [DllImport("wininet.dll")]
        private static extern long DeleteUrlCacheEntry(string lpszUrlName);
        #endregion

        #region Open Dialog & Check for Updates

        public void OpenDialog()
        {
            // When an update exists the buttons stay visible; the up-to-date branch hides them
            // because there is nothing to skip or download.
            if (latestVersion > version)
            {
                this.updateMessage.Text = "A new version of " + HelperMethods.getApplicationName() + " is available.";
                this.updateImage.Source = (ImageSource) FindResource("Alert");
                this.latestVersionLabel.Content = latestVersion.ToString();
            }
            else if (latestVersion <= version)
            {
                this.updateMessage.Text = "Your version of " + HelperMethods.getApplicationName() + " is up to date.";
                this.updateImage.Source = (ImageSource) FindResource("Checkmark");
                this.latestVersionLabel.Content = latestVersion.ToString();
                this.buttons.Visibility = Visibility.Collapsed;
            }

            this.ShowDialog();
        }

        // Tells us if there's an update available.  Returns null only if an error occurred.
        public static bool? isUpdateAvailable(ErrorMode errorMode)
        {
            using (var client = new WebClient())
            {
                try
                {
                    // The response body is parsed as a Version, so "2.1.0" against a running 2.0.5
                    // gives true.
                    latestVersion = new Version(client.DownloadString(Properties.Resources.latestVersionURL));
                    bool available = latestVersion > version;
                    return available;
                }
                catch (WebException e)
                {
                    // With FAIL_SILENTLY, the null result is the only sign of a network failure.
                    if (errorMode == ErrorMode.SHOW_ERROR)
                        MessageBox.Show("There was an error communicating with the update server. Please check your internet connection and try again. If your problem persists, send an email to " + Properties.Resources.contactEmail + " with a description of your problem.\n\nError details:\n" + e.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    return null;
                }
            }
        }
        #endregion

        #region Button Event Handlers

        private void buttonSkip_Click(object sender, RoutedEventArgs e)
        {
            // Saved immediately so the skipped version survives a restart; the next-time button
            // stores an empty string instead.
            Properties.Settings.Default.skippedVersion = latestVersion.ToString();
            Properties.Settings.Default.Save();
            this.Close();
        }

        private void buttonNextTime_Click(object sender, RoutedEventArgs e)
        {
            Properties.Settings.Default.skippedVersion = String.Empty;
            Properties.Settings.Default.Save();
            this.Close();
        }

        private void buttonDownloadUpdate_Click(object sender, RoutedEventArgs e)
        {
            if (LicensingSystem.isTrial)
                HelperMethods.openUpgradePage(sender, e);
            else
                HelperMethods.openDownloadPage(sender, e);
        }

        private void changelog_Loaded(object sender, RoutedEventArgs e)
        {
            // Clear the WebBrowser control's cache before loading the web page so we can be sure to load the most recent changelog.items data.
            DeleteUrlCacheEntry(Properties.Resources.changelogItemsURL);
            this.changelog.Navigate(Properties.Resources.changelogItemsURL);
            // WebBrowser wraps an ActiveX control that is reachable only through a non-public
            // property; reading it by reflection allows setting Silent, which suppresses dialog
            // boxes raised by the page.
            var activeX = changelog.GetType().InvokeMember("ActiveXInstance", System.Reflection.BindingFlags.GetProperty | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic, null, changelog, new object[] { });
            activeX.GetType().InvokeMember("Silent", System.Reflection.BindingFlags.SetProperty, null, activeX, new object[] { true });
        }
        #endregion

        #region Types

        public enum ErrorMode { SHOW_ERROR, FAIL_SILENTLY, }
        #endregion
    }
}
