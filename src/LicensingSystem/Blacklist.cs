using System.Collections.Generic;
using System.Net;
using Newtonsoft.Json;

namespace ImageOverlayUtility.src.LicensingSystem
{
	/// <summary>
	/// Revoked licence keys, published as a JSON object that maps each key's hash
	/// (License.getHashedKey) to the reason it was revoked.
	/// </summary>
	public static class Blacklist
	{
		/// <summary>
		/// Null when the list cannot be had.
		/// </summary>
		public static bool? isBlacklisted(string licenseKey)
		{
			Dictionary<string, string> blacklist = download();
			if (blacklist == null)
				return null;
			return blacklist.ContainsKey(License.getHashedKey(licenseKey));
		}

		public static string getReasonBlacklisted(string licenseKey)
		{
			Dictionary<string, string> blacklist = download();
			string reason = null;
			if (blacklist != null)
				blacklist.TryGetValue(License.getHashedKey(licenseKey), out reason);
			return reason;
		}

		private static Dictionary<string, string> download()
		{
			using (WebClient client = new WebClient())
			{
				try
				{
					return JsonConvert.DeserializeObject<Dictionary<string, string>>(client.DownloadString(Properties.Resources.blacklistURL));
				}
				catch (WebException)
				{
					return null;
				}
				catch (JsonException)
				{
					return null;
				}
			}
		}
	}
}
