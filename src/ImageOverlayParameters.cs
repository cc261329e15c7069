/*
 * Holds one overlay's placement, size, filters, opacity, rotation, scale, sizing mode and image
 * file. Every nullable field starts null, meaning not set, and LoadFromSettings fills them from
 * the saved application settings.
 */
namespace ImageOverlayUtility.src
{
	public class ImageOverlayParameters
	{
		public double? locationX = null;
		public double? locationY = null;
		public double? height = null;
		public double? width = null;
		public bool? clickThru = null;
		public bool? flipX = null;
		public bool? flipY = null;
		public bool? edgeDetection = null;
		public bool? grayscale = null;
		public bool? invert = null;

		public double? opacity = null;
		public double? rotation = null;
		public double? scale = null;

		public enum SizingType
		{
			ActualSize,
			AspectFill,
			StretchFill,
			Fullscreen
		}
		public SizingType? sizingType = null;

		/// <summary>
		/// Unlike the other fields, the image file name is not filled by LoadFromSettings.
		/// </summary>
		public string imageFilename;

		public void LoadFromSettings()
		{
			this.locationX = Properties.Settings.Default.imageOverlayLocationX;
			this.locationY = Properties.Settings.Default.imageOverlayLocationY;
			this.width = Properties.Settings.Default.imageOverlayWidth;
			this.height = Properties.Settings.Default.imageOverlayHeight;
			this.clickThru = Properties.Settings.Default.clickThru;
			this.flipX = Properties.Settings.Default.flipX;
			this.flipY = Properties.Settings.Default.flipY;
			this.edgeDetection = Properties.Settings.Default.edgeDetection;
			this.grayscale = Properties.Settings.Default.grayscale;
			this.invert = Properties.Settings.Default.inverted;
			this.opacity = Properties.Settings.Default.opacity;
			this.rotation = Properties.Settings.Default.rotation;
			this.scale = Properties.Settings.Default.scale;

			// Stored sizing codes 0, 1 and 2 map to ActualSize, AspectFill and StretchFill. Any
			// other code leaves sizingType as it was, so Fullscreen is never restored from
			// settings.
			switch (Properties.Settings.Default.sizingType)
			{
				case 0:
					this.sizingType = ImageOverlayParameters.SizingType.ActualSize;
					break;

				case 1:
					this.sizingType = ImageOverlayParameters.SizingType.AspectFill;
					break;

				case 2:
					this.sizingType = ImageOverlayParameters.SizingType.StretchFill;
					break;
			}
		}
	}
}
