using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Win32;
using ImageOverlayUtility.src.AppLogic;
using ImageOverlayUtility.src.Filters;
using ImageOverlayUtility.src.LicensingSystem;

namespace ImageOverlayUtility
{
	/// <summary>
	/// Interaction logic for Preferences.xaml
	/// </summary>
	public partial class Preferences: System.Windows.Window
	{
		/// <summary>
		/// This gives access to the overlay window for filter refreshes and is used to call
		/// populateOpacityChain on save.
		/// </summary>
		private ControlBox controlBox;

		/// <summary>
		/// The selection handlers set these to true when the algorithm changes after load. Nothing
		/// in this class resets them.
		/// </summary>
		internal bool edgeDetectionAlgorithmChanged, grayscaleConversionAlgorithmChanged;

		#region Constructors

		/******************************************************************
		 * Description: Preferences constructor
		 * Arguments: ControlBox controlBox - the ControlBox object to act as the owner
		 * Return: N/a (constructor)
		 ******************************************************************/
		public Preferences(ControlBox controlBox)
		{
			InitializeComponent();
			// The owner lets WindowStartupLocation="CenterOwner" centre the dialog on the control
			// box and keeps the dialog above it.
			this.Owner = controlBox;
			this.controlBox = controlBox;
			// The settings are shown before the window loads, so the handlers that skip changes
			// made before IsLoaded neither mark the algorithms as changed nor refresh the overlay's
			// filters.
			loadSettings();
		}

		/******************************************************************
		 * Description: Window_Loaded event method- disables the preset controls that the licence does not allow
		 * Arguments: object sender - the sending object
		 *		      RoutedEventArgs e - the event arguments
		 * Return: N/a (event)
		 ******************************************************************/
		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			// loadSettings has run in the constructor, before the licence checks below. For values
			// 1 and 2 it sets the tray check box IsEnabled to true, and the saving check has to
			// override that. The controls are only disabled, so they still show the stored values.
			if (!LicensingSystem.isPresetLoadingEnabled())
			{
				radioButtonMinimizeControlBoxOnPresetLoadAlways.IsEnabled = false;
				radioButtonMinimizeControlBoxOnPresetLoadByPreset.IsEnabled = false;
				radioButtonMinimizeControlBoxOnPresetLoadNever.IsEnabled = false;
			}
			if (!LicensingSystem.isPresetSavingEnabled())
			{
				checkBoxSaveImageFilenameInPresets.IsEnabled = false;
				checkBoxSaveMinimizeControlBoxFlagInPresets.IsEnabled = false;
				checkBoxSaveMinimizeControlBoxToTrayFlagInPresets.IsEnabled = false;
				radioButtonPresetFileExtensionIOU.IsEnabled = false;
				radioButtonPresetFileExtensionJSON.IsEnabled = false;
			}
		}

		/******************************************************************
		 * Description: loadSettings function- loads the settings displayed in the window
		 * Arguments: N/a (function)
		 * Return: N/a (function)
		 *		   Properties.Settings.Default.edgeDetectionAlgorithm - contains the default algorithm the image overlays should use
		 *		   Properties.Settings.Default.grayscaleConversionAlgorithm - contains the default algorithm the image overlays should use
		 ******************************************************************/
		private void loadSettings()
		{
			// The setting holds the x:Name of one ComboBoxItem in the XAML, such as "sobel3x3",
			// and FindName resolves it in the window's name scope. A name with no matching item
			// gives null and leaves the box with no selection.
			comboBoxEdgeDetectionAlgorithm.SelectedItem = comboBoxEdgeDetectionAlgorithm.FindName(Properties.Settings.Default.edgeDetectionAlgorithm);
			comboBoxGrayscaleConversionAlgorithm.SelectedItem = comboBoxGrayscaleConversionAlgorithm.FindName(Properties.Settings.Default.grayscaleConversionAlgorithm);

			// 0 means Never, 1 means Always and 2 means as set in the preset. Any other value
			// leaves all three buttons unchecked.
			switch(Properties.Settings.Default.minimizeControlBoxOnPresetLoad)
			{
				case 0:
					this.radioButtonMinimizeControlBoxOnPresetLoadNever.IsChecked = true;
					break;
				case 1:
					this.radioButtonMinimizeControlBoxOnPresetLoadAlways.IsChecked = true;
					break;
				case 2:
					this.radioButtonMinimizeControlBoxOnPresetLoadByPreset.IsChecked = true;
					break;
			}
			// This uses the same 0/1/2 encoding that
			// checkBoxSaveMinimizeControlBoxFlagInPresets_Toggle writes. For 0 the tray box is
			// cleared and disabled, so it cannot be on while the flag is off.
			switch(Properties.Settings.Default.saveMinimizeControlBoxFlagInPreset)
			{
				case 0:
					this.checkBoxSaveMinimizeControlBoxFlagInPresets.IsChecked = false;
					this.checkBoxSaveMinimizeControlBoxToTrayFlagInPresets.IsEnabled = false;
					this.checkBoxSaveMinimizeControlBoxToTrayFlagInPresets.IsChecked = false;
					break;
				case 1:
					this.checkBoxSaveMinimizeControlBoxFlagInPresets.IsChecked = true;
					this.checkBoxSaveMinimizeControlBoxToTrayFlagInPresets.IsEnabled = true;
					this.checkBoxSaveMinimizeControlBoxToTrayFlagInPresets.IsChecked = false;
					break;
				case 2:
					this.checkBoxSaveMinimizeControlBoxFlagInPresets.IsChecked = true;
					this.checkBoxSaveMinimizeControlBoxToTrayFlagInPresets.IsEnabled = true;
					this.checkBoxSaveMinimizeControlBoxToTrayFlagInPresets.IsChecked = true;
					break;
			}
			switch(Properties.Settings.Default.presetFileExtension)
			{
				case ".iou":
					this.radioButtonPresetFileExtensionIOU.IsChecked = true;
					break;
				case ".json":
					this.radioButtonPresetFileExtensionJSON.IsChecked = true;
					break;
				// Checking the IOU button raises its Checked handler, which has no IsLoaded check,
				// so this fallback also writes ".iou" back into the setting.
				default:
					Debug.Assert(false);
					this.radioButtonPresetFileExtensionIOU.IsChecked = true;
					break;
			}
		}

		/******************************************************************
		 * Description: buttonSave_Click event method- saves settings to the program's settings Properties and dismisses the Preferences window
		 * Arguments: object sender - the sending object
		 *		      RoutedEventArgs e - the event arguments
		 * Return: N/a (event)
		 *		   Properties.Settings.Default.edgeDetectionAlgorithm - contains the default algorithm the image overlays should use
		 *		   Properties.Settings.Default.grayscaleConversionAlgorithm - contains the default algorithm the image overlays should use
		 ******************************************************************/
		// Save settings
		private void buttonSave_Click(object sender, RoutedEventArgs e)
		{
			// Update setting in memory
			// A box left with no selection (a stored name that matches no item) keeps the stored name.
			Properties.Settings.Default.edgeDetectionAlgorithm = (this.comboBoxEdgeDetectionAlgorithm.SelectedItem as ComboBoxItem)?.Name ?? Properties.Settings.Default.edgeDetectionAlgorithm;
			Properties.Settings.Default.grayscaleConversionAlgorithm = (this.comboBoxGrayscaleConversionAlgorithm.SelectedItem as ComboBoxItem)?.Name ?? Properties.Settings.Default.grayscaleConversionAlgorithm;

			this.controlBox.populateOpacityChain();

			// Setting DialogResult closes the window and makes ShowDialog return true. It throws
			// InvalidOperationException if the window was opened with Show. Nothing here writes to
			// disk: the bound controls and the handlers have already changed Settings.Default in
			// memory.
			this.DialogResult = true;
		}

		/******************************************************************
		 * Description: loadDefaultsForCurrentTab_Click event method- called when the Load Defaults For Current Tab menu item is clicked, and loads defaults for the currently displayed tab
		 * Arguments: object sender - the sending object
		 *		      RoutedEventArgs e - the event arguments
		 * Return: N/a (event)
		 ******************************************************************/
		private void loadDefaultsForCurrentTab_Click(object sender, RoutedEventArgs e)
		{
			// The as-cast gives null when no tab is selected. Null matches no branch in
			// loadDefaultsForTab, so nothing changes.
			this.loadDefaultsForTab(tabControl.SelectedItem as TabItem);
			// The menu items sit inside the drop-down's content, so the drop-down is closed here
			// explicitly.
			dropDownButtonLoadDefaults.IsOpen = false;
		}

		/******************************************************************
		 * Description: loadAllDefaults_Click event method- called when the Load All Defaults menu item is clicked, and loads defaults for all tabs
		 * Arguments: object sender - the sending object
		 *		      RoutedEventArgs e - the event arguments
		 * Return: N/a (event)
		 ******************************************************************/
		private void loadAllDefaults_Click(object sender, RoutedEventArgs e)
		{
			// Every item in tabControl is a TabItem in the XAML; any other item would make this
			// cast throw. Each tab's defaults are independent, so the order does not matter.
			foreach(TabItem tab in tabControl.Items)
			{
				this.loadDefaultsForTab(tab);
			}
			dropDownButtonLoadDefaults.IsOpen = false;
		}

		/******************************************************************
		 * Description: loadDefaultsForTab function- called to load defaults for a given tab
		 * Arguments: TabItem tab - the tab to load defaults for
		 * Return: N/a (function)
		 ******************************************************************/
		private void loadDefaultsForTab(TabItem tab)
		{
			if(tab == tabItemGeneral)
			{
				// Setting IsChecked is enough on this tab, because the two-way bindings in the
				// XAML copy the value into Settings.Default.
				this.checkBoxBringControlBoxToForegroundWhenLoadingSecondInstance.IsChecked = Helpers.SettingsHelper.getDefaultSettingBool<bool>(() => Properties.Settings.Default.bringControlBoxToForegroundWhenLoadingSecondInstance);
				this.checkBoxAllowOnlyOneInstance.IsChecked = Helpers.SettingsHelper.getDefaultSettingBool<bool>(() => Properties.Settings.Default.allowOnlyOneInstance);
				this.checkBoxAutomaticallyCheckForUpdates.IsChecked = Helpers.SettingsHelper.getDefaultSettingBool<bool>(() => Properties.Settings.Default.automaticallyCheckForUpdates);
				this.checkBoxMinimizeToTray.IsChecked = Helpers.SettingsHelper.getDefaultSettingBool<bool>(() => Properties.Settings.Default.minimizeToTray);
				this.checkBoxKeepControlBoxAlwaysOnTop.IsChecked = Helpers.SettingsHelper.getDefaultSettingBool<bool>(() => Properties.Settings.Default.keepControlBoxAlwaysOnTop);
				this.checkBoxRememberImageSizeAndLocation.IsChecked = Helpers.SettingsHelper.getDefaultSettingBool<bool>(() => Properties.Settings.Default.rememberImageSizeAndLocation);
				this.checkBoxRememberControlBoxParameters.IsChecked = Helpers.SettingsHelper.getDefaultSettingBool<bool>(() => Properties.Settings.Default.rememberControlBoxParameters);
			}
			else if(tab == tabItemDisplay)
			{
				// The colour buttons have no binding, so the setting is written explicitly. The
				// assignment yields the new brush, which is converted back to store the same
				// colour. These two defaults are fixed here, not read from the setting defaults.
				Properties.Settings.Default.handlesColor1 = Helpers.HelperMethods.DrawingColorFromMediaBrush(this.dropDownButtonHandlesColor1.Background = Helpers.HelperMethods.SolidColorBrushFromMediaColor(SystemColors.HighlightColor));
				Properties.Settings.Default.handlesColor2 = Helpers.HelperMethods.DrawingColorFromMediaBrush(this.dropDownButtonHandlesColor2.Background = Helpers.HelperMethods.SolidColorBrushFromMediaColor(Colors.White));
				// The chained assignment writes the setting and the control together.
				this.numericUpDownHandlesOpacity.Value = Properties.Settings.Default.handlesOpacity = Helpers.SettingsHelper.getDefaultSettingDouble<double>(() => Properties.Settings.Default.handlesOpacity);
				this.numericUpDownHandlesSize.Value = Properties.Settings.Default.handlesSize = Helpers.SettingsHelper.getDefaultSettingInt<int>(() => Properties.Settings.Default.handlesSize);
				this.numericUpDownHandlesOutlineSize.Value = Properties.Settings.Default.handlesOutlineSize = Helpers.SettingsHelper.getDefaultSettingInt<int>(() => Properties.Settings.Default.handlesOutlineSize);
				this.numericUpDownDropShadowOpacity.Value = Properties.Settings.Default.dropShadowOpacity = Helpers.SettingsHelper.getDefaultSettingDouble<double>(() => Properties.Settings.Default.dropShadowOpacity);
				this.numericUpDownDropShadowBlurRadius.Value = Properties.Settings.Default.dropShadowBlurRadius = Helpers.SettingsHelper.getDefaultSettingInt<int>(() => Properties.Settings.Default.dropShadowBlurRadius);
			}
			else if(tab == tabItemFilters)
			{
				// The setting is written before FindName. If the selection then changes,
				// SelectionChanged writes the same name again, sets the changed flag and may
				// refresh the overlay's filters.
				var defaultEdgeDetectionAlgorithm = Helpers.SettingsHelper.getDefaultSettingString<string>(() => Properties.Settings.Default.edgeDetectionAlgorithm);
				this.comboBoxEdgeDetectionAlgorithm.SelectedItem = comboBoxEdgeDetectionAlgorithm.FindName(Properties.Settings.Default.edgeDetectionAlgorithm = defaultEdgeDetectionAlgorithm);
				var defaultGrayscaleConversionAlgorithm = Helpers.SettingsHelper.getDefaultSettingString<string>(() => Properties.Settings.Default.grayscaleConversionAlgorithm);
				this.comboBoxGrayscaleConversionAlgorithm.SelectedItem = comboBoxGrayscaleConversionAlgorithm.FindName(Properties.Settings.Default.grayscaleConversionAlgorithm = defaultGrayscaleConversionAlgorithm);
			}
			else if(tab == tabItemKeys)
			{
				// These are int settings shown in DoubleUpDown controls. The int converts
				// implicitly to double?, and FormatString F0 shows it without a fraction.
				this.numericUpDownOpacityChainLength.Value = Properties.Settings.Default.opacityChainLength = Helpers.SettingsHelper.getDefaultSettingInt<int>(() => Properties.Settings.Default.opacityChainLength);
				this.numericUpDownOpacityKeyChangeAmount.Value = Properties.Settings.Default.opacityKeyChangeAmount = Helpers.SettingsHelper.getDefaultSettingDouble<double>(() => Properties.Settings.Default.opacityKeyChangeAmount);
				this.numericUpDownArrowKeyMoveAmount.Value = Properties.Settings.Default.arrowKeyMoveAmount = Helpers.SettingsHelper.getDefaultSettingInt<int>(() => Properties.Settings.Default.arrowKeyMoveAmount);
				this.numericUpDownArrowKeyMoveAmountCtrl.Value = Properties.Settings.Default.arrowKeyMoveAmountCtrl = Helpers.SettingsHelper.getDefaultSettingInt<int>(() => Properties.Settings.Default.arrowKeyMoveAmountCtrl);
				this.numericUpDownArrowKeyMoveAmountShift.Value = Properties.Settings.Default.arrowKeyMoveAmountShift = Helpers.SettingsHelper.getDefaultSettingInt<int>(() => Properties.Settings.Default.arrowKeyMoveAmountShift);
			}
			else if(tab == tabItemPresets)
			{
				// This uses the same 0/1/2 encoding as loadSettings. The window has loaded by now,
				// so the radio Checked handlers also write the setting.
				switch(Helpers.SettingsHelper.getDefaultSettingInt<int>(() => Properties.Settings.Default.minimizeControlBoxOnPresetLoad))
				{
					case 0:
						this.radioButtonMinimizeControlBoxOnPresetLoadNever.IsChecked = true;
						break;
					case 1:
						this.radioButtonMinimizeControlBoxOnPresetLoadAlways.IsChecked = true;
						break;
					case 2:
						this.radioButtonMinimizeControlBoxOnPresetLoadByPreset.IsChecked = true;
						break;
				}
				this.checkBoxSaveImageFilenameInPresets.IsChecked = Helpers.SettingsHelper.getDefaultSettingBool<bool>(() => Properties.Settings.Default.saveImageFilenameInPreset);
				// Changing these check boxes raises the toggle handler, which rebuilds and writes
				// saveMinimizeControlBoxFlagInPreset.
				switch(Helpers.SettingsHelper.getDefaultSettingInt<int>(() => Properties.Settings.Default.saveMinimizeControlBoxFlagInPreset))
				{
					case 0:
						this.checkBoxSaveMinimizeControlBoxFlagInPresets.IsChecked = false;
						this.checkBoxSaveMinimizeControlBoxToTrayFlagInPresets.IsEnabled = false;
						this.checkBoxSaveMinimizeControlBoxToTrayFlagInPresets.IsChecked = false;
						break;
					case 1:
						this.checkBoxSaveMinimizeControlBoxFlagInPresets.IsChecked = true;
						this.checkBoxSaveMinimizeControlBoxToTrayFlagInPresets.IsEnabled = true;
						this.checkBoxSaveMinimizeControlBoxToTrayFlagInPresets.IsChecked = false;
						break;
					case 2:
						this.checkBoxSaveMinimizeControlBoxFlagInPresets.IsChecked = true;
						this.checkBoxSaveMinimizeControlBoxToTrayFlagInPresets.IsEnabled = true;
						this.checkBoxSaveMinimizeControlBoxToTrayFlagInPresets.IsChecked = true;
						break;
				}
				switch(Helpers.SettingsHelper.getDefaultSettingString<string>(() => Properties.Settings.Default.presetFileExtension))
				{
					case ".iou":
						this.radioButtonPresetFileExtensionIOU.IsChecked = true;
						break;
					case ".json":
						this.radioButtonPresetFileExtensionJSON.IsChecked = true;
						break;
					default:
						Debug.Assert(false);
						this.radioButtonPresetFileExtensionIOU.IsChecked = true;
						break;
				}
			}
		}

		/******************************************************************
		 * Description: dropDownButtonHandlesColor1_Opened event method- sets the current color canvas color every time the drop down button opens
		 * Arguments: object sender - the sending object
		 *		      RoutedEventArgs e - the event arguments
		 * Return: N/a (event)
		 ******************************************************************/
		private void dropDownButtonHandlesColor1_Opened(object sender, RoutedEventArgs e)
		{
			// The canvas is reloaded from the setting each time the button opens, because loading
			// defaults can change the setting while the canvas keeps its old colour. A changed
			// colour raises SelectedColorChanged, which writes the same colour back.
			this.handlesColor1.SelectedColor = Helpers.HelperMethods.MediaColorFromDrawingColor(Properties.Settings.Default.handlesColor1);
		}

		/******************************************************************
		 * Description: dropDownButtonHandlesColor2_Opened event method- sets the current color canvas color every time the drop down button opens
		 * Arguments: object sender - the sending object
		 *		      RoutedEventArgs e - the event arguments
		 * Return: N/a (event)
		 ******************************************************************/
		private void dropDownButtonHandlesColor2_Opened(object sender, RoutedEventArgs e)
		{
			this.handlesColor2.SelectedColor = Helpers.HelperMethods.MediaColorFromDrawingColor(Properties.Settings.Default.handlesColor2);
		}

		/******************************************************************
		 * Description: handlesColor1_SelectedColorChanged event method- changes the color of the drop down button based on the selected color and updates current settings in Properties
		 * Arguments: object sender - the sending object
		 *		      RoutedPropertyChangedEventArgs<System.Windows.Media.Color> e - the event arguments
		 * Return: N/a (event)
		 ******************************************************************/
		private void handlesColor1_SelectedColorChanged(object sender, RoutedPropertyChangedEventArgs<System.Windows.Media.Color> e)
		{
			// The setting holds a System.Drawing colour, so the WPF colour is converted here and
			// converted back in the Opened handler.
			Properties.Settings.Default.handlesColor1 = Helpers.HelperMethods.DrawingColorFromMediaColor(this.handlesColor1.SelectedColor);
			this.dropDownButtonHandlesColor1.Background = Helpers.HelperMethods.SolidColorBrushFromMediaColor(this.handlesColor1.SelectedColor);
		}

		/******************************************************************
		 * Description: handlesColor2_SelectedColorChanged event method- changes the color of the drop down button based on the selected color and updates current settings in Properties
		 * Arguments: object sender - the sending object
		 *		      RoutedPropertyChangedEventArgs<System.Windows.Media.Color> e - the event arguments
		 * Return: N/a (event)
		 ******************************************************************/
		private void handlesColor2_SelectedColorChanged(object sender, RoutedPropertyChangedEventArgs<System.Windows.Media.Color> e)
		{
			Properties.Settings.Default.handlesColor2 = Helpers.HelperMethods.DrawingColorFromMediaColor(this.handlesColor2.SelectedColor);
			this.dropDownButtonHandlesColor2.Background = Helpers.HelperMethods.SolidColorBrushFromMediaColor(this.handlesColor2.SelectedColor);
		}

		private void comboBoxEdgeDetectionAlgorithm_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// Selection changes raised before the window has loaded are skipped, so they neither
			// mark the algorithm as changed nor write the setting.
			if(this.IsLoaded == true)
			{
				this.edgeDetectionAlgorithmChanged = true;
				Properties.Settings.Default.edgeDetectionAlgorithm = ((ComboBoxItem)this.comboBoxEdgeDetectionAlgorithm.SelectedItem).Name;
				// Filters are re-run only when an overlay window exists and edge detection is on
				// for it. Otherwise only the setting and the flag change.
				if(controlBox.imageOverlay.window != null)
				{
					if(controlBox.imageOverlay.parameters.edgeDetection == true)
					{
						controlBox.imageOverlay.window.updateFilters();
					}
				}
			}
		}

		private void comboBoxGrayscaleConversionAlgorithm_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if(this.IsLoaded == true)
			{
				this.grayscaleConversionAlgorithmChanged = true;
				Properties.Settings.Default.grayscaleConversionAlgorithm = ((ComboBoxItem)this.comboBoxGrayscaleConversionAlgorithm.SelectedItem).Name;
				if(controlBox.imageOverlay.window != null)
				{
					if(controlBox.imageOverlay.parameters.grayscale == true)
					{
						controlBox.imageOverlay.window.updateFilters();
					}
				}
			}
		}

		private void radioButtonMinimizeControlBoxOnPresetLoadAlways_Checked(object sender, RoutedEventArgs e)
		{
			// The same load guard applies here. The numbers match those read in loadSettings.
			if(this.IsLoaded == true)
			{
				Properties.Settings.Default.minimizeControlBoxOnPresetLoad = 1;
			}
		}

		private void radioButtonMinimizeControlBoxOnPresetLoadNever_Checked(object sender, RoutedEventArgs e)
		{
			if(this.IsLoaded == true)
			{
				Properties.Settings.Default.minimizeControlBoxOnPresetLoad = 0;
			}
		}

		private void radioButtonMinimizeControlBoxOnPresetLoadByPreset_Checked(object sender, RoutedEventArgs e)
		{
			if(this.IsLoaded == true)
			{
				Properties.Settings.Default.minimizeControlBoxOnPresetLoad = 2;
			}
		}

		/// <summary>
		/// Both the flag box and the tray box wire their Checked and Unchecked events here, so the
		/// stored value is rebuilt from both boxes. 0 means the flag is not saved, 1 means it is
		/// saved without tray, and 2 means it is saved with tray. For example, flag on and tray off
		/// gives 1.
		/// </summary>
		private void checkBoxSaveMinimizeControlBoxFlagInPresets_Toggle(object sender, RoutedEventArgs e)
		{
			if(this.IsLoaded == true)
			{
				// IsChecked is bool?. A null value matches neither branch and leaves the stored
				// value unchanged.
				if(this.checkBoxSaveMinimizeControlBoxFlagInPresets.IsChecked == false)
				{
					// If the tray box was checked, clearing it raises its Unchecked event and
					// re-enters this handler. The flag box is still unchecked, so the nested call
					// takes this branch again and writes 0.
					this.checkBoxSaveMinimizeControlBoxToTrayFlagInPresets.IsEnabled = false;
					this.checkBoxSaveMinimizeControlBoxToTrayFlagInPresets.IsChecked = false;
					Properties.Settings.Default.saveMinimizeControlBoxFlagInPreset = 0;
				}
				else if(this.checkBoxSaveMinimizeControlBoxFlagInPresets.IsChecked == true)
				{
					this.checkBoxSaveMinimizeControlBoxToTrayFlagInPresets.IsEnabled = true;
					if(this.checkBoxSaveMinimizeControlBoxToTrayFlagInPresets.IsChecked == false)
					{
						Properties.Settings.Default.saveMinimizeControlBoxFlagInPreset = 1;
					}
					else
					{
						Properties.Settings.Default.saveMinimizeControlBoxFlagInPreset = 2;
					}
				}
			}
		}

		/// <summary>
		/// These handlers are wired to Checked and have no IsLoaded check. Any programmatic check,
		/// including those in loadSettings and loadDefaultsForTab, writes the extension as well.
		/// </summary>
		private void radioButtonPresetFileExtensionIOU_Clicked(object sender, RoutedEventArgs e)
		{
			Properties.Settings.Default.presetFileExtension = ".iou";
		}

		private void radioButtonPresetFileExtensionJSON_Clicked(object sender, RoutedEventArgs e)
		{
			Properties.Settings.Default.presetFileExtension = ".json";
		}

		#endregion
	}
}
