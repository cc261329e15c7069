using System;
using System.Runtime.InteropServices;
using System.Text;

namespace ImageOverlayUtility.src.LicensingSystem
{
	/// <summary>
	/// The drive Windows runs from; a licence is tied to its volume serial number.
	/// </summary>
	public class HardDrive
	{
		public string rootPath { get; private set; }

		/// <summary>
		/// Null when the volume cannot be read.
		/// </summary>
		public uint? SerialNumber
		{
			get
			{
				uint serialNumber, maximumComponentLength, fileSystemFlags;
				if (GetVolumeInformation(rootPath, null, 0, out serialNumber, out maximumComponentLength, out fileSystemFlags, null, 0))
					return serialNumber;
				return null;
			}
		}

		public static HardDrive GetBootDrive()
		{
			return new HardDrive { rootPath = Environment.GetFolderPath(Environment.SpecialFolder.System).Substring(0, 3) };
		}

		[DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
		private static extern bool GetVolumeInformation(string rootPathName, StringBuilder volumeNameBuffer, int volumeNameSize, out uint volumeSerialNumber, out uint maximumComponentLength, out uint fileSystemFlags, StringBuilder fileSystemNameBuffer, int fileSystemNameSize);
	}
}
