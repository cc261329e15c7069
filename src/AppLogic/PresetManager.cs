using System.IO;
using Newtonsoft.Json;
using ImageOverlayUtility.Helpers;

namespace ImageOverlayUtility.src.AppLogic
{
	/// <summary>
	/// Writes and reads preset files (.iou or .json, both JSON) and decides what a loaded preset asks
	/// of the control box. The control box shows the dialogs and applies the result.
	/// </summary>
	public static class PresetManager
	{
		/// <summary>
		/// saveMinimizeFlag is the saveMinimizeControlBoxFlagInPreset setting: 0 saves no flag,
		/// 1 saves Yes and 2 saves ToTray.
		/// </summary>
		public static Preset create(ImageOverlayParameters parameters, bool saveImageFilename, int saveMinimizeFlag)
		{
			Preset preset = new Preset();
			preset.programVersion = HelperMethods.getApplicationVersion().ToString();

			// A copy, so the open overlay keeps its image name.
			ImageOverlayParameters saved = JsonConvert.DeserializeObject<ImageOverlayParameters>(JsonConvert.SerializeObject(parameters));
			if (!saveImageFilename)
				saved.imageFilename = null;
			preset.imageOverlays.Add(saved);

			switch (saveMinimizeFlag)
			{
				case 1:
					preset.minimizeControlBoxOnLoad = Preset.MinimizeControlBoxOnLoad.Yes;
					break;
				case 2:
					preset.minimizeControlBoxOnLoad = Preset.MinimizeControlBoxOnLoad.ToTray;
					break;
			}
			return preset;
		}

		public static void save(Preset preset, string filename)
		{
			File.WriteAllText(filename, JsonConvert.SerializeObject(preset, Formatting.Indented));
		}

		public static Preset load(string filename)
		{
			return JsonConvert.DeserializeObject<Preset>(File.ReadAllText(filename));
		}

		public static bool isPresetFile(string filename)
		{
			string extension = Path.GetExtension(filename).ToLowerInvariant();
			return extension == ".iou" || extension == ".json";
		}

		/// <summary>
		/// True when the preset names an image that is not on disk.
		/// </summary>
		public static bool isImageMissing(ImageOverlayParameters parameters)
		{
			return !string.IsNullOrEmpty(parameters.imageFilename) && !File.Exists(parameters.imageFilename);
		}

		/// <summary>
		/// preference is the minimizeControlBoxOnPresetLoad setting (0 Never, 1 Always, 2 as the preset
		/// says); a preset that says nothing leaves the control box as it is.
		/// </summary>
		public static Preset.MinimizeControlBoxOnLoad minimizeOnLoad(int preference, Preset preset)
		{
			switch ((Preset.MinimizeControlBoxOnLoadPreference)preference)
			{
				case Preset.MinimizeControlBoxOnLoadPreference.Never:
					return Preset.MinimizeControlBoxOnLoad.No;
				case Preset.MinimizeControlBoxOnLoadPreference.Always:
					return Preset.MinimizeControlBoxOnLoad.Yes;
				default:
					return preset.minimizeControlBoxOnLoad ?? Preset.MinimizeControlBoxOnLoad.No;
			}
		}
	}
}
