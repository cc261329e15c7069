/*
 * Pairs an overlay window with its parameter set and flips the three image filters. Each toggle
 * updates the parameter first. Then, if a window exists, it mirrors the new value onto the
 * matching context menu check mark and asks the window to reapply its filters.
 */
namespace ImageOverlayUtility.src
{
	class ImageOverlay
	{
		internal ImageOverlayWindow window;
		internal ImageOverlayParameters parameters = new ImageOverlayParameters();
		
		internal bool containsPicture()
		{
			return (this.window != null && this.window.pictureBox.Source != null);
		}
		
		internal void toggleEdgeDetection()
		{
			// A null setting counts as off, so the first toggle of an unset filter turns it on.
			if (this.parameters.edgeDetection == null || (bool)this.parameters.edgeDetection == false)
				this.parameters.edgeDetection = true;
			else
				this.parameters.edgeDetection = false;

			if (this.window != null)
			{
				this.window.contextMenuItemEdgeDetection.IsChecked = (bool)this.parameters.edgeDetection;

				this.window.updateFilters();
			}
		}

		internal void toggleGrayscale()
		{
			if (this.parameters.grayscale == null || (bool)this.parameters.grayscale == false)
				this.parameters.grayscale = true;
			else
				this.parameters.grayscale = false;

			if (this.window != null)
			{
				this.window.contextMenuItemGrayscale.IsChecked = (bool)this.parameters.grayscale;

				this.window.updateFilters();
			}
		}

		internal void toggleInverted()
		{
			if (this.parameters.invert == null || (bool)this.parameters.invert == false)
				this.parameters.invert = true;
			else
				this.parameters.invert = false;

			if (this.window != null)
			{
				this.window.contextMenuItemInvert.IsChecked = (bool)this.parameters.invert;

				this.window.updateFilters();
			}
		}
	}
}
