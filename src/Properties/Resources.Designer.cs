namespace ImageOverlayUtility.Properties
{
	/// <summary>
	/// The strings of Resources.resx. The addresses are placeholders until the real ones are known.
	/// </summary>
	internal class Resources
	{
		private static global::System.Resources.ResourceManager resourceMan;

		internal static global::System.Resources.ResourceManager ResourceManager
		{
			get
			{
				if (resourceMan == null)
					resourceMan = new global::System.Resources.ResourceManager("ImageOverlayUtility.Properties.Resources", typeof(Resources).Assembly);
				return resourceMan;
			}
		}

		internal static string latestVersionURL
		{
			get { return ResourceManager.GetString("latestVersionURL"); }
		}

		internal static string changelogItemsURL
		{
			get { return ResourceManager.GetString("changelogItemsURL"); }
		}

		internal static string blacklistURL
		{
			get { return ResourceManager.GetString("blacklistURL"); }
		}

		internal static string contactEmail
		{
			get { return ResourceManager.GetString("contactEmail"); }
		}

		internal static string upgradeURL
		{
			get { return ResourceManager.GetString("upgradeURL"); }
		}

		internal static string downloadURL
		{
			get { return ResourceManager.GetString("downloadURL"); }
		}

		internal static string contactURL
		{
			get { return ResourceManager.GetString("contactURL"); }
		}

		internal static string donationsURL
		{
			get { return ResourceManager.GetString("donationsURL"); }
		}

		internal static string websiteURL
		{
			get { return ResourceManager.GetString("websiteURL"); }
		}
	}
}
