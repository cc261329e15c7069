/*
 * Bundles overlay parameter sets, the program version and an optional control-box minimize choice;
 * a null choice means the preset does not specify one.
 */
using System.Collections.Generic;
using ImageOverlayUtility.Helpers;

namespace ImageOverlayUtility.src
{
	public class Preset
	{
		public string programVersion;

		public List<ImageOverlayParameters> imageOverlays = new List<ImageOverlayParameters>();

		public enum MinimizeControlBoxOnLoad
		{
			No,
			Yes,
			ToTray
		}
		public MinimizeControlBoxOnLoad? minimizeControlBoxOnLoad = null;

		public enum MinimizeControlBoxOnLoadPreference
		{
			Never,
			Always,
			UsePresetSetting
		}
	}
}
