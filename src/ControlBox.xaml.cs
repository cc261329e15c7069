/*
 * Keeps one ImageOverlay whose parameters the window's controls show and edit: each control's
 * handler writes its parameter and, when the overlay window exists, applies it at once, so
 * setControls can load a whole parameter set just by setting the controls. Pictures and presets
 * arrive from the open dialogs, from this launch's own arguments and, every half second, from an
 * arguments file handed over by another launch. A preset file loads as a preset and any other file
 * opens as a picture. Keys toggle the filters and step or nudge the opacity, and the parameters go
 * back into the settings when the window closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Threading;
using Microsoft.Win32;
using ImageOverlayUtility.Forms;
using ImageOverlayUtility.Forms.Dialogs;
using ImageOverlayUtility.Helpers;
using ImageOverlayUtility.src;
using ImageOverlayUtility.src.AppLogic;
using ImageOverlayUtility.src.LicensingSystem;

namespace ImageOverlayUtility
{
    /// <summary>
    /// The main window: it opens the picture in the overlay and holds the overlay's parameters. Each
    /// control writes its own parameter and applies it to the overlay when one is open.
    /// </summary>
    public partial class ControlBox : Window
    {
        /// <summary>
        /// Set before InitializeComponent, because the commands that the XAML creates read it.
        /// </summary>
        public static ControlBox controlBox;

        /// <summary>
        /// Created with the window, but its window field stays null until a picture is opened, so
        /// every handler checks it before applying a change.
        /// </summary>
        internal ImageOverlay imageOverlay = new ImageOverlay();

        /// <summary>
        /// Built from the opacityChainLength setting by populateOpacityChain and read by the O key,
        /// so it has to exist before the first key press.
        /// </summary>
        private List<double> opacityChain;

        /// <summary>
        /// Picks up the arguments that a later launch writes to CommandLineArguments.commandLineArgsFilePath.
        /// </summary>
        private readonly DispatcherTimer commandLineFileTimer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(500) };

        public ControlBox()
        {
            controlBox = this;
            InitializeComponent();

            LicensingSystem.initialize();
            LicensingSystem.validateLicense();

            // Starts from the values stored when the window last closed; each remember setting
            // that is off replaces its group with defaults before the controls show them.
            ImageOverlayParameters parameters = imageOverlay.parameters;
            parameters.LoadFromSettings();
            if (!Properties.Settings.Default.rememberImageSizeAndLocation)
                parameters.locationX = parameters.locationY = parameters.width = parameters.height = null;
            if (!Properties.Settings.Default.rememberControlBoxParameters)
            {
                parameters.clickThru = parameters.flipX = parameters.flipY = parameters.edgeDetection = parameters.grayscale = parameters.invert = false;
                parameters.opacity = 100;
                parameters.rotation = 0;
                parameters.scale = 100;
                parameters.sizingType = ImageOverlayParameters.SizingType.AspectFill;
            }
            // Runs while imageOverlay.window is still null, so the control handlers only store the
            // values; nothing is applied until a picture opens.
            setControls(parameters);

            this.Topmost = Properties.Settings.Default.keepControlBoxAlwaysOnTop;
            populateOpacityChain();
            // Subscribed here but started only in Window_Loaded, after this launch's own arguments
            // have loaded.
            commandLineFileTimer.Tick += commandLineFileTimer_Tick;
        }

        #region Start and Command Line

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Skip(1) drops the program path that GetCommandLineArgs puts first. This launch's
            // files load before the timer starts taking those of other launches.
            loadCommandLine(Environment.GetCommandLineArgs().Skip(1).ToArray());
            commandLineFileTimer.Start();

            if (Properties.Settings.Default.automaticallyCheckForUpdates)
            {
                // The check runs off the UI thread, and the continuation runs back on it through
                // the window's synchronization context, so it may create the dialog. A result of
                // true opens the dialog only when the latest version differs from the one the user
                // chose to skip.
                Task.Run(() => UpdateChecker.isUpdateAvailable(UpdateChecker.ErrorMode.FAIL_SILENTLY)).ContinueWith(check =>
                {
                    // A reply that is no version faults the task; like a network error, it shows nothing.
                    if (check.Status == TaskStatus.RanToCompletion && check.Result == true && UpdateChecker.latestVersion.ToString() != Properties.Settings.Default.skippedVersion)
                        new UpdateChecker { Owner = this }.OpenDialog();
                }, TaskScheduler.FromCurrentSynchronizationContext());
            }
        }

        private void Window_SourceInitialized(object sender, EventArgs e)
        {
            // The window handle exists from SourceInitialized on, so this is the earliest point
            // the hook can be attached.
            HwndSource.FromHwnd(new WindowInteropHelper(this).Handle).AddHook(WndProc);
        }

        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            // A second launch asks this copy to come to the front.
            if (msg == SingleInstance.WM_SHOWFIRSTINSTANCE)
            {
                ((ICommand)FindResource("ShowControlBoxCommand")).Execute(null);
                WinAPI.BringToFront(hwnd);
            }
            // Returning zero and leaving handled false lets WPF go on processing every message,
            // this one included.
            return IntPtr.Zero;
        }

        private void commandLineFileTimer_Tick(object sender, EventArgs e)
        {
            string path = CommandLineArguments.commandLineArgsFilePath;
            // On most ticks there is no file; it appears only after another launch has handed over
            // its arguments.
            if (!File.Exists(path))
                return;

            string commandLineText;
            try
            {
                commandLineText = File.ReadAllText(path);
                // Deleted straight after reading so the same arguments do not load again on the
                // next tick; if the delete fails, the text read is dropped and the file is read
                // again later.
                File.Delete(path);
            }
            catch (IOException)
            {
                // The other launch is still writing it; it is read on a later tick.
                return;
            }
            loadCommandLine(CommandLineArguments.parse(commandLineText));
        }

        /// <summary>
        /// A preset file (.iou or .json) loads as a preset; any other file opens in the overlay.
        /// </summary>
        private void loadCommandLine(string[] filenames)
        {
            // An empty list returns before the licence check, so a launch with no arguments never
            // shows the restricted-feature message.
            if (filenames.Length == 0)
                return;
            if (!LicensingSystem.isCommandLineSupportEnabled())
            {
                LicensingSystem.showRestrictedFeatureMessage(this, "Opening files from the command line");
                return;
            }

            // Files load in the given order, so an image listed after a preset opens with that
            // preset's parameters.
            foreach (string filename in filenames)
            {
                if (PresetManager.isPresetFile(filename))
                    loadPreset(filename);
                else
                    openImage(filename);
            }
        }
        #endregion

        #region Overlay

        private void loadImage_Click(object sender, RoutedEventArgs e)
        {
            string filename = askForImage();
            // Null means the dialog was cancelled.
            if (filename != null)
                openImage(filename);
        }

        private string askForImage()
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = "Images|*.png;*.jpg;*.jpeg;*.gif;*.bmp;*.tif;*.tiff|All Files|*.*";
            // ShowDialog returns a nullable bool and only true means a file was chosen, so
            // cancelling or closing the dialog both give the caller null.
            return dialog.ShowDialog(this) == true ? dialog.FileName : null;
        }

        /// <summary>
        /// Opens the overlay where it was last (closing it clears imageOverlay.window) and applies every
        /// parameter to the picture.
        /// </summary>
        internal void openImage(string filename)
        {
            ImageOverlayParameters parameters = imageOverlay.parameters;
            // A window is made only when none is open; a second picture reuses the open one.
            if (imageOverlay.window == null)
            {
                imageOverlay.window = new ImageOverlayWindow(this, imageOverlay);
                // Both coordinates must be stored before the saved position and size are applied
                // to the new window.
                if (parameters.locationX != null && parameters.locationY != null)
                    imageOverlay.window.updatePositionAndSize();
            }

            ImageOverlayWindow window = imageOverlay.window;
            // The picture is set first so that the filters, scale, rotation, opacity and sizing
            // below all act on the new picture.
            window.setImage(filename);
            window.applyFilters();
            window.updateScale();
            window.updateRotation();
            window.updateOpacity();
            window.updateSizingType();
            // Click-through is only switched on here; this and null are passed as the sender and
            // event arguments that the method otherwise gets from the check box.
            if (parameters.clickThru == true)
                window.enableClickThru(this, null);
        }

        /// <summary>
        /// Shows the parameters in the controls, whose handlers write each one back and apply it.
        /// </summary>
        private void setControls(ImageOverlayParameters parameters)
        {
            // Setting a control to the value it already has raises no change event, so only the
            // values that differ reach the handlers and, through them, imageOverlay.parameters.
            checkBoxClickThru.IsChecked = parameters.clickThru;
            checkBoxFlipX.IsChecked = parameters.flipX;
            checkBoxFlipY.IsChecked = parameters.flipY;
            checkBoxEdges.IsChecked = parameters.edgeDetection;
            checkBoxGrayscale.IsChecked = parameters.grayscale;
            checkBoxInvert.IsChecked = parameters.invert;
            // Any sizing type other than the two named ones shows as AspectFill, the same default
            // the constructor uses.
            switch (parameters.sizingType)
            {
                case ImageOverlayParameters.SizingType.ActualSize:
                    radioButtonActualSize.IsChecked = true;
                    break;
                case ImageOverlayParameters.SizingType.StretchFill:
                    radioButtonStretchFill.IsChecked = true;
                    break;
                default:
                    radioButtonAspectFill.IsChecked = true;
                    break;
            }
            // Opacity, rotation and scale must be set here, since .Value is read on each of them.
            setOpacity(parameters.opacity.Value);
            setRotation(parameters.rotation.Value);
            setScale(parameters.scale.Value);
        }

        internal void setOpacity(double percent)
        {
            // Goes through the slider so control and parameter stay in step: the slider's
            // ValueChanged handler stores and applies the value, and the slider keeps it within
            // its minimum and maximum. setRotation and setScale work the same way.
            sliderOpacity.Value = percent;
        }

        internal void setRotation(double degrees)
        {
            sliderRotation.Value = degrees;
        }

        internal void setScale(double percent)
        {
            sliderScale.Value = percent;
        }

        private void sliderOpacity_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // e.NewValue is the value after the slider has coerced it into its range, so the
            // parameter never leaves that range.
            imageOverlay.parameters.opacity = e.NewValue;
            if (imageOverlay.window != null)
                imageOverlay.window.updateOpacity();
        }

        private void sliderRotation_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            imageOverlay.parameters.rotation = e.NewValue;
            if (imageOverlay.window != null)
                imageOverlay.window.updateRotation();
        }

        private void sliderScale_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            imageOverlay.parameters.scale = e.NewValue;
            if (imageOverlay.window != null)
                imageOverlay.window.updateScale();
        }

        private void checkBoxClickThru_Changed(object sender, RoutedEventArgs e)
        {
            // The parameter is stored even with no overlay open, so openImage can switch
            // click-through on when a picture opens later.
            imageOverlay.parameters.clickThru = checkBoxClickThru.IsChecked == true;
            if (imageOverlay.window == null)
                return;
            if (checkBoxClickThru.IsChecked == true)
                imageOverlay.window.enableClickThru(sender, e);
            else
                imageOverlay.window.disableClickThru(sender, e);
        }

        private void checkBoxFlip_Changed(object sender, RoutedEventArgs e)
        {
            // One handler serves both flip boxes, and sender tells which parameter to write.
            if (sender == checkBoxFlipX)
                imageOverlay.parameters.flipX = checkBoxFlipX.IsChecked == true;
            else
                imageOverlay.parameters.flipY = checkBoxFlipY.IsChecked == true;
            // updateScale reads the flips from the boxes.
            if (imageOverlay.window != null)
                imageOverlay.window.updateScale();
        }

        private void checkBoxFilter_Changed(object sender, RoutedEventArgs e)
        {
            // A key toggles the parameter before its box follows; then there is nothing left to apply.
            ImageOverlayParameters parameters = imageOverlay.parameters;
            // When setControls loads a preset, the box and the current parameter differ, so the
            // toggle brings the parameter to the loaded value and applies it to the picture.
            bool isChecked = ((CheckBox)sender).IsChecked == true;
            if (sender == checkBoxEdges && (parameters.edgeDetection == true) != isChecked)
                imageOverlay.toggleEdgeDetection();
            else if (sender == checkBoxGrayscale && (parameters.grayscale == true) != isChecked)
                imageOverlay.toggleGrayscale();
            else if (sender == checkBoxInvert && (parameters.invert == true) != isChecked)
                imageOverlay.toggleInverted();
        }

        private void radioButtonSizing_Checked(object sender, RoutedEventArgs e)
        {
            // Only Checked is handled: the newly checked button sets the type, so the one being
            // unchecked needs nothing. Any sender other than the first two counts as AspectFill.
            if (sender == radioButtonActualSize)
                imageOverlay.parameters.sizingType = ImageOverlayParameters.SizingType.ActualSize;
            else if (sender == radioButtonStretchFill)
                imageOverlay.parameters.sizingType = ImageOverlayParameters.SizingType.StretchFill;
            else
                imageOverlay.parameters.sizingType = ImageOverlayParameters.SizingType.AspectFill;
            if (imageOverlay.window != null)
                imageOverlay.window.updateSizingType();
        }
        #endregion

        #region Keys

        internal void populateOpacityChain()
        {
            // A length of 5 gives the levels 100, 80, 60, 40 and 20.
            opacityChain = OpacityChain.build(Properties.Settings.Default.opacityChainLength);
        }

        /// <summary>
        /// Also receives the keys that the overlay does not use itself.
        /// </summary>
        internal void Window_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.E:
                    // The parameter is toggled first; setting the box afterwards raises its
                    // Changed handler, which finds the two equal and does nothing more.
                    imageOverlay.toggleEdgeDetection();
                    checkBoxEdges.IsChecked = imageOverlay.parameters.edgeDetection;
                    break;
                case Key.G:
                    imageOverlay.toggleGrayscale();
                    checkBoxGrayscale.IsChecked = imageOverlay.parameters.grayscale;
                    break;
                case Key.I:
                    imageOverlay.toggleInverted();
                    checkBoxInvert.IsChecked = imageOverlay.parameters.invert;
                    break;
                case Key.O:
                    // Steps to the first chain level below the slider value and wraps from the
                    // lowest back to the first: with 100, 75, 50, 25 and the slider at 60 the next
                    // is 50, and at 25 it is 100.
                    setOpacity(OpacityChain.next(opacityChain, sliderOpacity.Value));
                    break;
                case Key.Add:
                case Key.OemPlus:
                    // The setting is multiplied by 100 to give slider points, so 0.05 moves the
                    // opacity 5 points; the slider stops the value at its limits.
                    setOpacity(sliderOpacity.Value + Properties.Settings.Default.opacityKeyChangeAmount * 100);
                    break;
                case Key.Subtract:
                case Key.OemMinus:
                    setOpacity(sliderOpacity.Value - Properties.Settings.Default.opacityKeyChangeAmount * 100);
                    break;
            }
        }
        #endregion

        #region Presets

        internal void setPresetSavingControlsEnabled(bool enabled)
        {
            menuItemSavePreset.IsEnabled = enabled;
        }

        private void savePreset_Click(object sender, RoutedEventArgs e)
        {
            // The licence is checked before the dialog opens, so a restricted copy shows its
            // message instead of asking for a filename.
            if (!LicensingSystem.isPresetSavingEnabled())
            {
                LicensingSystem.showRestrictedFeatureMessage(this, "Saving presets");
                return;
            }

            string extension = Properties.Settings.Default.presetFileExtension;
            SaveFileDialog dialog = new SaveFileDialog();
            // DefaultExt is added when the typed name has no extension; for a setting of .iou the
            // filter reads Preset (*.iou)|*.iou.
            dialog.DefaultExt = extension;
            dialog.Filter = "Preset (*" + extension + ")|*" + extension;
            if (dialog.ShowDialog(this) == true)
            {
                // The two settings decide whether the image name and a minimize flag go into the
                // file.
                Preset preset = PresetManager.create(imageOverlay.parameters, Properties.Settings.Default.saveImageFilenameInPreset, Properties.Settings.Default.saveMinimizeControlBoxFlagInPreset);
                PresetManager.save(preset, dialog.FileName);
            }
        }

        private void loadPreset_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            // Both preset extensions are offered whatever presetFileExtension is set to, since
            // either one loads.
            dialog.Filter = "Presets|*.iou;*.json|All Files|*.*";
            if (dialog.ShowDialog(this) == true)
                loadPreset(dialog.FileName);
        }

        internal void loadPreset(string filename)
        {
            Preset preset = PresetManager.load(filename);
            // Only the first overlay of a preset is read.
            ImageOverlayParameters loaded = preset.imageOverlays[0];

            string image = loaded.imageFilename;
            // A preset saved without an image name does not count as missing its image; image
            // stays null and no picture opens.
            if (PresetManager.isImageMissing(loaded))
            {
                switch (MissingImageDialog.Show("The preset's image " + image + " could not be found.", "Missing Image", this))
                {
                    case MissingImageDialog.MissingImageDialogResult.FindImage:
                        image = askForImage();
                        // Cancelling the search abandons the whole load and leaves the current
                        // parameters untouched.
                        if (image == null)
                            return;
                        break;
                    case MissingImageDialog.MissingImageDialogResult.LoadWithout:
                        // The parameters still load, but no picture opens; an open overlay keeps
                        // its current picture.
                        image = null;
                        break;
                    default:
                        // Any other answer, such as closing the dialog, abandons the load before
                        // anything has changed.
                        return;
                }
            }

            ImageOverlayParameters parameters = imageOverlay.parameters;
            // Position and size are taken only when both coordinates are stored; otherwise the
            // overlay stays where it is. Width and height are copied along as they are, null
            // included.
            if (loaded.locationX != null && loaded.locationY != null)
            {
                parameters.locationX = loaded.locationX;
                parameters.locationY = loaded.locationY;
                parameters.width = loaded.width;
                parameters.height = loaded.height;
                // An open window moves at once; a new one picks the values up in openImage.
                if (imageOverlay.window != null)
                    imageOverlay.window.updatePositionAndSize();
            }
            // The remaining parameters enter imageOverlay.parameters through the controls'
            // handlers, which also apply them to an open window.
            setControls(loaded);
            // Opened after setControls, so the picture takes the loaded parameters.
            if (image != null)
                openImage(image);

            // Minimizing while the minimizeToTray setting is on also sends the window to the tray,
            // through Window_StateChanged.
            switch (PresetManager.minimizeOnLoad(Properties.Settings.Default.minimizeControlBoxOnPresetLoad, preset))
            {
                case Preset.MinimizeControlBoxOnLoad.Yes:
                    this.WindowState = WindowState.Minimized;
                    break;
                case Preset.MinimizeControlBoxOnLoad.ToTray:
                    hideToTray();
                    break;
            }
        }
        #endregion

        #region Dialogs

        private void preferences_Click(object sender, RoutedEventArgs e)
        {
            Preferences preferences = new Preferences(this);
            // Only an accepted dialog returns true; Save then keeps the changed settings, and
            // those that act on open windows are applied at once.
            if (preferences.ShowDialog() == true)
            {
                Properties.Settings.Default.Save();
                this.Topmost = Properties.Settings.Default.keepControlBoxAlwaysOnTop;
                if (imageOverlay.window != null)
                    imageOverlay.window.updateHandles();
            }
            else
            {
                // The dialog changes Settings.Default as it goes; Reload drops those changes, and the
                // picture goes back to the filter algorithms it had.
                Properties.Settings.Default.Reload();
                if ((preferences.edgeDetectionAlgorithmChanged || preferences.grayscaleConversionAlgorithmChanged) && imageOverlay.window != null)
                    imageOverlay.window.updateFilters();
            }
        }

        private void checkForUpdates_Click(object sender, RoutedEventArgs e)
        {
            // Runs on the UI thread and shows any error itself; null means the check failed, while
            // true and false both open the dialog.
            if (UpdateChecker.isUpdateAvailable(UpdateChecker.ErrorMode.SHOW_ERROR) != null)
                new UpdateChecker { Owner = this }.OpenDialog();
        }

        private void register_Click(object sender, RoutedEventArgs e)
        {
            RegistrationDialog.Open();
        }

        private void about_Click(object sender, RoutedEventArgs e)
        {
            new About(this).ShowDialog();
        }
        #endregion

        #region Tray and Closing

        private void hideToTray()
        {
            // The window is hidden and the tray icon is shown in its place.
            this.Hide();
            systemTrayIcon.Visibility = Visibility.Visible;
        }

        private void Window_StateChanged(object sender, EventArgs e)
        {
            // Only a minimize goes to the tray, and only while the minimizeToTray setting is on.
            if (this.WindowState == WindowState.Minimized && Properties.Settings.Default.minimizeToTray)
                hideToTray();
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            ImageOverlayParameters parameters = imageOverlay.parameters;
            Properties.Settings settings = Properties.Settings.Default;
            // Each parameter is stored for LoadFromSettings at the next start; a flag that is null
            // is saved as false.
            settings.clickThru = parameters.clickThru == true;
            settings.flipX = parameters.flipX == true;
            settings.flipY = parameters.flipY == true;
            settings.edgeDetection = parameters.edgeDetection == true;
            settings.grayscale = parameters.grayscale == true;
            settings.inverted = parameters.invert == true;
            settings.opacity = parameters.opacity.Value;
            settings.rotation = parameters.rotation.Value;
            settings.scale = parameters.scale.Value;
            // The same numbering that ImageOverlayParameters.LoadFromSettings reads.
            settings.sizingType = (int)parameters.sizingType.Value;
            settings.Save();
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // Stopping the timer keeps it from reading the arguments file after the window is
            // gone, and disposing the tray icon removes it from the tray.
            commandLineFileTimer.Stop();
            systemTrayIcon.Dispose();
        }
        #endregion
    }
}
