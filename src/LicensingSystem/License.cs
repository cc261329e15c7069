/*
 * Represents a purchased license: the buyer's email and key, a status, an invalid reason and the
 * boot drive serial it is tied to. The object is serialized to JSON, encrypted with StringCipher
 * and stored as a file in the application directory; loading decrypts and deserializes it, then
 * saves it again. Server checks go through the Gumroad license verify call, whose reply is parsed
 * into LicenseDetails and drives tryInvalidateWithServer and the use-count queries. Invalidation
 * sets status and reason, rewrites the file and opens the registration dialog.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Net;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.IO;
using ImageOverlayUtility.Helpers;

namespace ImageOverlayUtility.src.LicensingSystem
{
	public class License
	{
		public string programVersion
		{
			get;
			private set;
		}

		public string email
		{
			get { return _email; }
			// Stored lower-cased so that email comparisons ignore case; the setter throws on null,
			// which is why the constructor skips blank input.
			private set { _email = value.ToLower();  }
		}
		private string _email;

		public string licenseKey
		{
			get { return _licenseKey; }
			// Stored upper-cased; the constructor leaves it null for blank input, and the server
			// call then sends an empty key.
			private set { _licenseKey = value.ToUpper(); }
		}
		private string _licenseKey;

		internal bool allowUseAfterRefund = false;
		internal bool allowOveruse = true;

		/// <summary>
		/// Serialized as enum names rather than numbers, so the file reads Valid or Invalid.
		/// </summary>
		[JsonConverter(typeof(StringEnumConverter))]
		public License.Status? status = null;

		[JsonConverter(typeof(StringEnumConverter))]
		public License.InvalidReason? invalidReason = null;

		/// <summary>
		/// Null until tieToMachine runs; compared with the current boot drive serial when the
		/// license is checked.
		/// </summary>
		public uint? hardDriveSerialNumber = null;

		/// <summary>
		/// Filled from the server by downloadDetails; null until a download succeeds.
		/// </summary>
		internal LicenseDetails licenseDetails;

		public enum Status
		{
			Invalid,
			Valid
		}

		public enum InvalidReason
		{
			ChargedBack,
			Expired,
			Refunded,
			Overused,
			BadOrigin,
			Blacklisted
		}

		internal static string licenseFilename = "license.dat";
		/// <summary>
		/// When true the license file holds Base64 ciphertext; when false, plain indented JSON.
		/// </summary>
		private static bool useEncryption = true;
		private static string encryptionPassword = "ENCRYPTION_PASSWORD_PLACEHOLDER";

		public License(string email, string licenseKey)
		{
			if (!string.IsNullOrWhiteSpace(email))
			{
				this.email = email.ToLower();
			}

			if (!string.IsNullOrWhiteSpace(licenseKey))
			{
				this.licenseKey = licenseKey.ToUpper();
			}
		}

		internal static License loadFromFileInApplicationDirectory()
		{
			return loadFromFile(HelperMethods.getApplicationDirectory() + "\\" + License.licenseFilename);
		}

		internal static License loadFromFile(string filename)
		{
			try
			{
				// A missing file falls through to return null without any message.
				if (File.Exists(filename))
				{
					string jsonText = null;

					if (useEncryption)
					{
						string encryptedJsonText = File.ReadAllText(filename);

						try
						{
							jsonText = StringCipher.Decrypt(encryptedJsonText, License.encryptionPassword);
						}
						catch
						{
							// After this message jsonText stays null, so the no-data message below
							// is shown as well and null is returned.
							MessageBox.Show("There was an error decrypting the license file.", "Licensing Error", MessageBoxButton.OK, MessageBoxImage.Error);
						}
					}
					else
					{
						jsonText = File.ReadAllText(filename);
					}

					License license = null;

					if (jsonText != null)
					{
						license = JsonConvert.DeserializeObject<License>(jsonText);
					}
					else
					{
						MessageBox.Show("No license data was found. You may need to re-register " + HelperMethods.getApplicationName() + ".", "Licensing Error", MessageBoxButton.OK, MessageBoxImage.Error);
					}

					if (license != null)
					{
						// Re-saving stamps the current program version into the file.
						license.saveToFileInApplicationDirectory();
					}

					return license;
				}
			}
			catch (JsonSerializationException)
			{
				// Only JSON mapping errors are handled here; other exceptions from reading the
				// file reach the caller.
				MessageBoxResult result = MessageBox.Show("There was an error retrieving some data from the license file. Please re-register " + HelperMethods.getApplicationName() + ".", "Licensing Error", MessageBoxButton.OKCancel, MessageBoxImage.Error);

				if (result == MessageBoxResult.OK)
				{
					ImageOverlayUtility.Forms.Dialogs.RegistrationDialog.Open();
				}
			}

			return null;
		}

		internal void saveToFileInApplicationDirectory()
		{
			saveToFile(HelperMethods.getApplicationDirectory() + "\\" + License.licenseFilename);
		}

		internal Result saveToFile(string filename)
		{
			this.programVersion = HelperMethods.getApplicationVersion().ToString();

			string licenseData = JsonConvert.SerializeObject(this, Formatting.Indented);
			string dataToSave;
			if (useEncryption)
				dataToSave = StringCipher.Encrypt(licenseData, License.encryptionPassword);
			else
				dataToSave = licenseData;

			try
			{
				// Write failures are shown to the user and returned as a failure carrying the
				// exception message instead of being thrown.
				File.WriteAllText(filename, dataToSave);

				return Result.Success;
			}
			catch (Exception e)
			{
				MessageBox.Show("There was an error saving the license file. Error details: " + e.Message, "Error saving license file", MessageBoxButton.OK, MessageBoxImage.Error);

				return Result.FailureWithReason(e.Message);
			}
		}

		internal void tieToMachine()
		{
			// Records the current boot drive serial; this must run before saving for the origin
			// check to pass on this machine.
			this.hardDriveSerialNumber = HardDrive.GetBootDrive().SerialNumber;
		}

		private bool isValidMachineOrigin()
		{
			bool valid = true;

			string bootDriveLetter = Environment.GetFolderPath(Environment.SpecialFolder.System).Substring(0, 1);
			// A stored serial of null differs from any non-null drive serial, so such a license
			// fails this check.
			if (this.hardDriveSerialNumber != HardDrive.GetBootDrive().SerialNumber)
			{
				valid = false;
			}

			return valid;
		}

		internal bool isValid()
		{
			// Only an explicit Valid status counts; null or Invalid returns false.
			if ((this.status != null) && (this.status == Status.Valid))
			{
				return true;
			}

			return false;
		}

		internal Result downloadDetails()
		{
			// Queries without incrementing the use count; on a network or parse failure the
			// previous licenseDetails is kept and Failure returned.
			LicenseDetails licenseDetails = License.getLicenseDetailsFromServer(this.licenseKey, false);
			if (licenseDetails != null)
			{
				this.licenseDetails = licenseDetails;

				return Result.Success;
			}

			return Result.Failure;
		}

		/// <summary>
		/// Checks run in this order: email match, blacklist, machine origin, then chargeback and
		/// refund. An email mismatch does not return, so the later checks still run. A blacklist
		/// hit returns at once. A bad origin skips the chargeback and refund checks because they
		/// sit in the else branch.
		/// </summary>
		internal void tryInvalidateWithServer()
		{
			// A failed download leaves licenseDetails as it was; when it is null the email,
			// chargeback and refund checks are skipped.
			this.downloadDetails();

			if ((this.licenseDetails != null) && (this.email.ToLower() != this.licenseDetails.purchase.email.ToLower()))
			{
				this.status = License.Status.Invalid;

				this.saveToFileInApplicationDirectory();

				MessageBox.Show("The email address in your license file does not seem to match the email address associated with the license key.", "License Error", MessageBoxButton.OK, MessageBoxImage.Error);
				ImageOverlayUtility.Forms.Dialogs.RegistrationDialog.Open();
			}

			bool? blacklisted = Blacklist.isBlacklisted(licenseKey);
			if ((blacklisted != null) && ((bool)blacklisted))
			{
				this.status = Status.Invalid;
				this.invalidReason = InvalidReason.Blacklisted;
				this.saveToFileInApplicationDirectory();

				MessageBox.Show("Your license has been revoked and blacklisted. Reason given: " + Blacklist.getReasonBlacklisted(licenseKey), "License Revoked", MessageBoxButton.OK, MessageBoxImage.Error);

				ImageOverlayUtility.Forms.Dialogs.RegistrationDialog.Open();

				return;
			}

			if (!this.isValidMachineOrigin())
			{
				this.status = Status.Invalid;
				this.invalidReason = License.InvalidReason.BadOrigin;
				this.saveToFileInApplicationDirectory();

				// The message differs for a license saved before a serial was recorded; in both
				// cases Cancel skips the dialog and the method simply ends.
				if (this.hardDriveSerialNumber == null)
				{
					MessageBoxResult result = MessageBox.Show("This license does not contain identifying hardware information. This could have been because it was created with a different version of " + HelperMethods.getApplicationName() + " which did not include it. You will have to re-register " + HelperMethods.getApplicationName() + ".", "Licensing Error", MessageBoxButton.OKCancel, MessageBoxImage.Error);

					if (result == MessageBoxResult.OK)
					{
						ImageOverlayUtility.Forms.Dialogs.RegistrationDialog.Open();

						return;
					}
				}
				else
				{
					MessageBoxResult result = MessageBox.Show("This license appears to have originated from a different computer. Please re-register " + HelperMethods.getApplicationName() + " on this computer.", "Licensing Error", MessageBoxButton.OKCancel, MessageBoxImage.Error);

					if (result == MessageBoxResult.OK)
					{
						ImageOverlayUtility.Forms.Dialogs.RegistrationDialog.Open();

						return;
					}
				}
			}
			else if (this.licenseDetails != null)
			{
				if (licenseDetails.purchase.chargebacked)
				{
					this.status = License.Status.Invalid;
					this.invalidReason = License.InvalidReason.ChargedBack;
					this.saveToFileInApplicationDirectory();

					MessageBox.Show("Your license was invalidated due to a chargeback.", "License Revoked", MessageBoxButton.OK, MessageBoxImage.Error);

					ImageOverlayUtility.Forms.Dialogs.RegistrationDialog.Open();
				}

				if (this.licenseDetails.purchase.refunded)
				{
					// With the default allowUseAfterRefund of false, any refund invalidates the
					// license.
					if (!this.allowUseAfterRefund)
					{
						this.status = License.Status.Invalid;
						this.invalidReason = License.InvalidReason.Refunded;
						this.saveToFileInApplicationDirectory();

						MessageBox.Show("Your license was invalidated due to a refund.", "License Revoked", MessageBoxButton.OK, MessageBoxImage.Error);

						ImageOverlayUtility.Forms.Dialogs.RegistrationDialog.Open();
					}
				}
			}
		}

		internal static string getHashedKey(string licenseKey)
		{
			return Hashing.GetHashString(licenseKey);
		}

		internal int getMaximumNumberOfUses()
		{
			// Downloads fresh details on each call, so callers that combine these queries make
			// several server requests.
			this.downloadDetails();

			int maximumNumberOfUses = 3;
			if ((this.licenseDetails != null) && (this.licenseDetails.success))
			{
				string variantText = this.licenseDetails.purchase.variants;

				// Every count from 1 to 1000 is tried and the last match wins, so variants
				// containing Up to 5 activations yields 5. With no match or no server data, the
				// default of 3 stays.
				for (int i = 1; i <= 1000; i++)
				{
					if (variantText.Contains("Up to " + i + " activations"))
					{
						maximumNumberOfUses = i;
					}
				}
			}

			return maximumNumberOfUses;
		}

		internal int? getUses()
		{
			this.downloadDetails();

			if ((this.licenseDetails != null) && (this.licenseDetails.success))
			{
				// Null signals that the server could not be reached or gave no successful reply.
				return (int)this.licenseDetails.uses;
			}

			return null;
		}

		internal int? getRemainingUses()
		{
			this.downloadDetails();

			if ((this.licenseDetails != null) && (this.licenseDetails.success))
			{
				// Clamped at zero: a maximum of 3 with 5 uses gives 0, not -2.
				return (int)Math.Max(this.getMaximumNumberOfUses() - this.licenseDetails.uses, 0);
			}

			return null;
		}

		internal bool isOverused()
		{
			int licenseMaxActivations = this.getMaximumNumberOfUses();
			int? licenseUses = this.getUses();
			// Example: a maximum of 3 and 4 uses gives -1, so the license is overused; unknown
			// uses keep this null and the method returns false.
			int? licenseRemainingUses = licenseUses == null ? null : licenseMaxActivations - licenseUses;

			if ((licenseRemainingUses < 0) && (licenseRemainingUses != null))
			{
				return true;
			}

			return false;
		}

		internal void incrementUseCountOnServer()
		{
			License.getLicenseDetailsFromServer(this.licenseKey, true);
		}

		#region ServerCommunication

		private static LicenseDetails getLicenseDetailsFromServer(string licenseKey, bool incrementUseCount)
		{
			// The increment flag is sent as lower-case true or false, and the key is escaped, with
			// null sent as an empty value.
			string Url = "https://api.gumroad.com/v2/licenses/verify?product_permalink=imageoverlayutility&increment_uses_count=" + incrementUseCount.ToString().ToLower() + "&license_key=" + Uri.EscapeDataString(licenseKey ?? string.Empty);

#pragma warning disable CS8600 // Assigning a possibly null value to a non-nullable type.
			try
			{
				HttpWebRequest httpRequest = (HttpWebRequest)WebRequest.Create(Url);
				httpRequest.ContentType = "application/json; charset=utf-8";
				httpRequest.Method = "POST";

				// Error replies from the server come back as responses rather than exceptions, so
				// a rejected key still yields parsed details with success false.
				HttpWebResponse httpWebResponse = GetHttpResponse(httpRequest);

				string responseJson = new System.IO.StreamReader(httpWebResponse.GetResponseStream()).ReadToEnd();
				httpWebResponse.Close();

				LicenseDetails licenseDetails = JsonConvert.DeserializeObject<LicenseDetails>(responseJson);

				return licenseDetails;
			}
			catch (WebException)
			{
				//OK
			}
			catch (JsonSerializationException)
			{
				//OK
			}

			// Network failures and unreadable replies both end here and yield null, which callers
			// treat as no contact with the server.
			return null;

#pragma warning restore CS8600 // Assigning a possibly null value to a non-nullable type.
		}

		static HttpWebResponse GetHttpResponse (HttpWebRequest request)
		{
			try
			{
				return (HttpWebResponse)(request.GetResponse());
			}

			catch (WebException ex)
			{
				// A protocol error carrying a response, such as an HTTP error status, is handed
				// back so its body can be read; other failures are rethrown.
				if (ex.Response != null && ex.Status == WebExceptionStatus.ProtocolError)
				{
					return (HttpWebResponse)(ex.Response);
				}

				throw;
			}
		}

		/// <summary>
		/// Mirrors the JSON reply of the verify call; the property names match its fields, so
		/// renaming them breaks deserialization.
		/// </summary>
		internal class LicenseDetails
		{
			public bool success { get; set; }

			public int uses
			{
				get;
				set;
			}

			public Purchase purchase
			{
				get;
				set;
			}

			public class Purchase
			{
				public string id
				{
					get;
					set;
				}

				public string created_at
				{
					get;
					set;
				}

				public string email
				{
					get;
					set;
				}

				public string full_name
				{
					get;
					set;
				}

				public string variants
				{
					get;
					set;
				}

				public List<object> custom_fields
				{
					get;
					set;
				}

				public string product_name
				{
					get;
					set;
				}

				public bool chargebacked
				{
					get;
					set;
				}

				public bool refunded
				{
					get;
					set;
				}
			}
		}

		#endregion //ServerCommunication
	}
}
