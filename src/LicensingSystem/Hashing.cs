using System.Security.Cryptography;
using System.Text;

namespace ImageOverlayUtility.src.LicensingSystem
{
	public static class Hashing
	{
		/// <summary>
		/// The SHA-256 hash of the text's UTF-8 bytes, as upper-case hexadecimal.
		/// </summary>
		public static string GetHashString(string text)
		{
			using (SHA256 sha256 = SHA256.Create())
			{
				StringBuilder hash = new StringBuilder();
				foreach (byte b in sha256.ComputeHash(Encoding.UTF8.GetBytes(text)))
					hash.Append(b.ToString("X2"));
				return hash.ToString();
			}
		}
	}
}
