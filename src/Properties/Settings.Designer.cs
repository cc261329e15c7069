namespace ImageOverlayUtility.Properties
{
	/// <summary>
	/// The user-scoped settings declared in Settings.settings; Save() keeps them for the next start.
	/// </summary>
	[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
	internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
	{
		private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

		public static Settings Default
		{
			get { return defaultInstance; }
		}

		[global::System.Configuration.UserScopedSettingAttribute()]
		[global::System.Configuration.DefaultSettingValueAttribute("True")]
		public bool allowOnlyOneInstance
		{
			get { return ((bool)(this["allowOnlyOneInstance"])); }
			set { this["allowOnlyOneInstance"] = value; }
		}

		[global::System.Configuration.UserScopedSettingAttribute()]
		[global::System.Configuration.DefaultSettingValueAttribute("True")]
		public bool bringControlBoxToForegroundWhenLoadingSecondInstance
		{
			get { return ((bool)(this["bringControlBoxToForegroundWhenLoadingSecondInstance"])); }
			set { this["bringControlBoxToForegroundWhenLoadingSecondInstance"] = value; }
		}

		[global::System.Configuration.UserScopedSettingAttribute()]
		[global::System.Configuration.DefaultSettingValueAttribute("True")]
		public bool automaticallyCheckForUpdates
		{
			get { return ((bool)(this["automaticallyCheckForUpdates"])); }
			set { this["automaticallyCheckForUpdates"] = value; }
		}

		[global::System.Configuration.UserScopedSettingAttribute()]
		[global::System.Configuration.DefaultSettingValueAttribute("False")]
		public bool keepControlBoxAlwaysOnTop
		{
			get { return ((bool)(this["keepControlBoxAlwaysOnTop"])); }
			set { this["keepControlBoxAlwaysOnTop"] = value; }
		}

		[global::System.Configuration.UserScopedSettingAttribute()]
		[global::System.Configuration.DefaultSettingValueAttribute("False")]
		public bool minimizeToTray
		{
			get { return ((bool)(this["minimizeToTray"])); }
			set { this["minimizeToTray"] = value; }
		}

		[global::System.Configuration.UserScopedSettingAttribute()]
		[global::System.Configuration.DefaultSettingValueAttribute("True")]
		public bool rememberImageSizeAndLocation
		{
			get { return ((bool)(this["rememberImageSizeAndLocation"])); }
			set { this["rememberImageSizeAndLocation"] = value; }
		}

		[global::System.Configuration.UserScopedSettingAttribute()]
		[global::System.Configuration.DefaultSettingValueAttribute("True")]
		public bool rememberControlBoxParameters
		{
			get { return ((bool)(this["rememberControlBoxParameters"])); }
			set { this["rememberControlBoxParameters"] = value; }
		}

		[global::System.Configuration.UserScopedSettingAttribute()]
		[global::System.Configuration.DefaultSettingValueAttribute("True")]
		public bool saveImageFilenameInPreset
		{
			get { return ((bool)(this["saveImageFilenameInPreset"])); }
			set { this["saveImageFilenameInPreset"] = value; }
		}

		[global::System.Configuration.UserScopedSettingAttribute()]
		[global::System.Configuration.DefaultSettingValueAttribute("False")]
		public bool clickThru
		{
			get { return ((bool)(this["clickThru"])); }
			set { this["clickThru"] = value; }
		}

		[global::System.Configuration.UserScopedSettingAttribute()]
		[global::System.Configuration.DefaultSettingValueAttribute("False")]
		public bool flipX
		{
			get { return ((bool)(this["flipX"])); }
			set { this["flipX"] = value; }
		}

		[global::System.Configuration.UserScopedSettingAttribute()]
		[global::System.Configuration.DefaultSettingValueAttribute("False")]
		public bool flipY
		{
			get { return ((bool)(this["flipY"])); }
			set { this["flipY"] = value; }
		}

		[global::System.Configuration.UserScopedSettingAttribute()]
		[global::System.Configuration.DefaultSettingValueAttribute("False")]
		public bool edgeDetection
		{
			get { return ((bool)(this["edgeDetection"])); }
			set { this["edgeDetection"] = value; }
		}

		[global::System.Configuration.UserScopedSettingAttribute()]
		[global::System.Configuration.DefaultSettingValueAttribute("False")]
		public bool grayscale
		{
			get { return ((bool)(this["grayscale"])); }
			set { this["grayscale"] = value; }
		}

		[global::System.Configuration.UserScopedSettingAttribute()]
		[global::System.Configuration.DefaultSettingValueAttribute("False")]
		public bool inverted
		{
			get { return ((bool)(this["inverted"])); }
			set { this["inverted"] = value; }
		}

		[global::System.Configuration.UserScopedSettingAttribute()]
		[global::System.Configuration.DefaultSettingValueAttribute("5")]
		public int handlesSize
		{
			get { return ((int)(this["handlesSize"])); }
			set { this["handlesSize"] = value; }
		}

		[global::System.Configuration.UserScopedSettingAttribute()]
		[global::System.Configuration.DefaultSettingValueAttribute("1")]
		public int handlesOutlineSize
		{
			get { return ((int)(this["handlesOutlineSize"])); }
			set { this["handlesOutlineSize"] = value; }
		}

		[global::System.Configuration.UserScopedSettingAttribute()]
		[global::System.Configuration.DefaultSettingValueAttribute("5")]
		public int dropShadowBlurRadius
		{
			get { return ((int)(this["dropShadowBlurRadius"])); }
			set { this["dropShadowBlurRadius"] = value; }
		}

		[global::System.Configuration.UserScopedSettingAttribute()]
		[global::System.Configuration.DefaultSettingValueAttribute("4")]
		public int opacityChainLength
		{
			get { return ((int)(this["opacityChainLength"])); }
			set { this["opacityChainLength"] = value; }
		}

		[global::System.Configuration.UserScopedSettingAttribute()]
		[global::System.Configuration.DefaultSettingValueAttribute("1")]
		public int arrowKeyMoveAmount
		{
			get { return ((int)(this["arrowKeyMoveAmount"])); }
			set { this["arrowKeyMoveAmount"] = value; }
		}

		[global::System.Configuration.UserScopedSettingAttribute()]
		[global::System.Configuration.DefaultSettingValueAttribute("10")]
		public int arrowKeyMoveAmountCtrl
		{
			get { return ((int)(this["arrowKeyMoveAmountCtrl"])); }
			set { this["arrowKeyMoveAmountCtrl"] = value; }
		}

		[global::System.Configuration.UserScopedSettingAttribute()]
		[global::System.Configuration.DefaultSettingValueAttribute("5")]
		public int arrowKeyMoveAmountShift
		{
			get { return ((int)(this["arrowKeyMoveAmountShift"])); }
			set { this["arrowKeyMoveAmountShift"] = value; }
		}

		[global::System.Configuration.UserScopedSettingAttribute()]
		[global::System.Configuration.DefaultSettingValueAttribute("2")]
		public int minimizeControlBoxOnPresetLoad
		{
			get { return ((int)(this["minimizeControlBoxOnPresetLoad"])); }
			set { this["minimizeControlBoxOnPresetLoad"] = value; }
		}

		[global::System.Configuration.UserScopedSettingAttribute()]
		[global::System.Configuration.DefaultSettingValueAttribute("0")]
		public int saveMinimizeControlBoxFlagInPreset
		{
			get { return ((int)(this["saveMinimizeControlBoxFlagInPreset"])); }
			set { this["saveMinimizeControlBoxFlagInPreset"] = value; }
		}

		[global::System.Configuration.UserScopedSettingAttribute()]
		[global::System.Configuration.DefaultSettingValueAttribute("1")]
		public int sizingType
		{
			get { return ((int)(this["sizingType"])); }
			set { this["sizingType"] = value; }
		}

		[global::System.Configuration.UserScopedSettingAttribute()]
		[global::System.Configuration.DefaultSettingValueAttribute("0.5")]
		public double handlesOpacity
		{
			get { return ((double)(this["handlesOpacity"])); }
			set { this["handlesOpacity"] = value; }
		}

		[global::System.Configuration.UserScopedSettingAttribute()]
		[global::System.Configuration.DefaultSettingValueAttribute("0.5")]
		public double dropShadowOpacity
		{
			get { return ((double)(this["dropShadowOpacity"])); }
			set { this["dropShadowOpacity"] = value; }
		}

		[global::System.Configuration.UserScopedSettingAttribute()]
		[global::System.Configuration.DefaultSettingValueAttribute("0.1")]
		public double opacityKeyChangeAmount
		{
			get { return ((double)(this["opacityKeyChangeAmount"])); }
			set { this["opacityKeyChangeAmount"] = value; }
		}

		[global::System.Configuration.UserScopedSettingAttribute()]
		[global::System.Configuration.DefaultSettingValueAttribute("100")]
		public double imageOverlayLocationX
		{
			get { return ((double)(this["imageOverlayLocationX"])); }
			set { this["imageOverlayLocationX"] = value; }
		}

		[global::System.Configuration.UserScopedSettingAttribute()]
		[global::System.Configuration.DefaultSettingValueAttribute("100")]
		public double imageOverlayLocationY
		{
			get { return ((double)(this["imageOverlayLocationY"])); }
			set { this["imageOverlayLocationY"] = value; }
		}

		[global::System.Configuration.UserScopedSettingAttribute()]
		[global::System.Configuration.DefaultSettingValueAttribute("0")]
		public double imageOverlayWidth
		{
			get { return ((double)(this["imageOverlayWidth"])); }
			set { this["imageOverlayWidth"] = value; }
		}

		[global::System.Configuration.UserScopedSettingAttribute()]
		[global::System.Configuration.DefaultSettingValueAttribute("0")]
		public double imageOverlayHeight
		{
			get { return ((double)(this["imageOverlayHeight"])); }
			set { this["imageOverlayHeight"] = value; }
		}

		[global::System.Configuration.UserScopedSettingAttribute()]
		[global::System.Configuration.DefaultSettingValueAttribute("100")]
		public double opacity
		{
			get { return ((double)(this["opacity"])); }
			set { this["opacity"] = value; }
		}

		[global::System.Configuration.UserScopedSettingAttribute()]
		[global::System.Configuration.DefaultSettingValueAttribute("0")]
		public double rotation
		{
			get { return ((double)(this["rotation"])); }
			set { this["rotation"] = value; }
		}

		[global::System.Configuration.UserScopedSettingAttribute()]
		[global::System.Configuration.DefaultSettingValueAttribute("100")]
		public double scale
		{
			get { return ((double)(this["scale"])); }
			set { this["scale"] = value; }
		}

		[global::System.Configuration.UserScopedSettingAttribute()]
		[global::System.Configuration.DefaultSettingValueAttribute("sobel3x3")]
		public string edgeDetectionAlgorithm
		{
			get { return ((string)(this["edgeDetectionAlgorithm"])); }
			set { this["edgeDetectionAlgorithm"] = value; }
		}

		[global::System.Configuration.UserScopedSettingAttribute()]
		[global::System.Configuration.DefaultSettingValueAttribute("luminosity")]
		public string grayscaleConversionAlgorithm
		{
			get { return ((string)(this["grayscaleConversionAlgorithm"])); }
			set { this["grayscaleConversionAlgorithm"] = value; }
		}

		[global::System.Configuration.UserScopedSettingAttribute()]
		[global::System.Configuration.DefaultSettingValueAttribute(".iou")]
		public string presetFileExtension
		{
			get { return ((string)(this["presetFileExtension"])); }
			set { this["presetFileExtension"] = value; }
		}

		[global::System.Configuration.UserScopedSettingAttribute()]
		[global::System.Configuration.DefaultSettingValueAttribute("")]
		public string skippedVersion
		{
			get { return ((string)(this["skippedVersion"])); }
			set { this["skippedVersion"] = value; }
		}

		[global::System.Configuration.UserScopedSettingAttribute()]
		[global::System.Configuration.DefaultSettingValueAttribute("Highlight")]
		public global::System.Drawing.Color handlesColor1
		{
			get { return ((global::System.Drawing.Color)(this["handlesColor1"])); }
			set { this["handlesColor1"] = value; }
		}

		[global::System.Configuration.UserScopedSettingAttribute()]
		[global::System.Configuration.DefaultSettingValueAttribute("White")]
		public global::System.Drawing.Color handlesColor2
		{
			get { return ((global::System.Drawing.Color)(this["handlesColor2"])); }
			set { this["handlesColor2"] = value; }
		}
	}
}
