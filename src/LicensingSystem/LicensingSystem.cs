/*
 * Keeps the current license in a static field and turns trial mode on or off from it. initialize
 * loads the license file and must run before validateLicense, which checks the license against the
 * server and sets trial mode. register validates a new email and key online and, on success,
 * installs, ties and saves the license. Feature queries read isTrial, and switching trial mode
 * also updates the control box's preset-saving controls.
 */
using System;
using System.Windows;
using Newtonsoft.Json;
using System.Windows.Input;
using ImageOverlayUtility.Helpers;
using ImageOverlayUtility.Forms.Dialogs;

namespace ImageOverlayUtility.src.LicensingSystem
{
	public static class LicensingSystem
	{
		internal static License license;
		/// <summary>
		/// Starts false until validateLicense or register sets it, so features count as unlocked
		/// before validation runs.
		/// </summary>
		internal static bool isTrial { get; private set; }

		internal static void initialize()
		{
			license = License.loadFromFileInApplicationDirectory();
		}

		internal static void validateLicense()
		{
			if (license != null)
			{
				// May mark the license invalid and open the registration dialog before its status
				// is read below.
				license.tryInvalidateWithServer();

				if (license.isValid())
				{
					removeTrialRestrictions();
				}
				else
				{
					enableTrialRestrictions();
				}
			}
			else
			{
				enableTrialRestrictions();
			}
		}

		internal static Result register(string email, string licenseKey)
		{
			Mouse.SetCursor(Cursors.Wait);

			email = email.ToLower();
			licenseKey = licenseKey.ToUpper();

			License license = new License(email, licenseKey);
			// Null details mean the server could not be reached; a reply with success false means
			// the key is unknown.
			license.downloadDetails();

			if (license.licenseDetails != null)
			{
				if (!license.licenseDetails.success)
				{
					MessageBox.Show("The license key you provided does not exist.", "Licensing Error", MessageBoxButton.OK, MessageBoxImage.Error);
				}
				else if (email.ToLower() != license.licenseDetails.purchase.email.ToLower())
				{
					MessageBox.Show("Please enter the email address you used to purchase " + HelperMethods.getApplicationName() + ".", "Licensing Error", MessageBoxButton.OK, MessageBoxImage.Error);

					license.licenseDetails = null;
				}
				else
				{
					bool? blacklisted = Blacklist.isBlacklisted(license.licenseKey);
					if ((blacklisted != null) && ((bool)blacklisted))
					{
						// The rejection branches set the status only on this local object, which
						// is not stored or saved, so the existing license stays unchanged.
						license.status = License.Status.Invalid;
						license.invalidReason = License.InvalidReason.Blacklisted;

						MessageBox.Show("Sorry, this license has been revoked and blacklisted. Reason given: " + Blacklist.getReasonBlacklisted(licenseKey), "Licensing Error", MessageBoxButton.OK, MessageBoxImage.Error);
					}
					else if (license.licenseDetails.purchase.chargebacked)
					{
						license.status = License.Status.Invalid;
						license.invalidReason = License.InvalidReason.ChargedBack;

						MessageBox.Show("Uh oh! It appears payment for this license was charged back. This license is no longer valid.", "Licensing Error", MessageBoxButton.OK, MessageBoxImage.Error);
					}
					else if (license.licenseDetails.purchase.refunded && !license.allowUseAfterRefund)
					{
						license.status = License.Status.Invalid;
						license.invalidReason = License.InvalidReason.Refunded;

						MessageBox.Show("This license was refunded and can no longer be used.", "Licensing Error", MessageBoxButton.OK, MessageBoxImage.Error);
					}
					else
					{
						int? remainingUses = license.getRemainingUses();
						// Running out of uses blocks registration only when allowOveruse is false;
						// a null count never blocks.
						if ((remainingUses <= 0) && (remainingUses != null) && (!license.allowOveruse))
						{
							MessageBox.Show("Oops! This license has been used too many times, and can no longer be used for new registrations.", "Licensing Error", MessageBoxButton.OK, MessageBoxImage.Error);
						}
						else
						{
							license.status = License.Status.Valid;
							// The use count is incremented first and the details are downloaded
							// again, so the messages below show the new count.
							license.incrementUseCountOnServer();
							license.downloadDetails();

							LicensingSystem.license = license;

							// The serial is recorded before saving so that the saved file passes
							// the machine origin check on this computer.
							license.tieToMachine();

							license.saveToFileInApplicationDirectory();

							if (license.allowOveruse)
							{
								MessageBox.Show("Thank you for registering " + HelperMethods.getApplicationName() + ". This license has been used " + license.getUses() + " times.", "Registration successful");
							}
							else
							{
								MessageBox.Show("Thank you for registering " + HelperMethods.getApplicationName() + ". This license (good for " + license.getMaximumNumberOfUses() + " activations) has been used " + license.getUses() + " times and may be used " + license.getRemainingUses() + " more times.", "Registration successful");
							}

							removeTrialRestrictions();

							return Result.Success;
						}
					}
				}
			}
			else
			{
				MessageBox.Show("There was an error communicating with the Gumroad licensing server. Please check that you have access to the internet and that your firewall is not blocking access to Gumroad in particular. You might also try again later.", "Licensing Error", MessageBoxButton.OK, MessageBoxImage.Error);
			}

			// Every failure path reaches here to restore the arrow cursor before returning
			// Failure.
			Mouse.SetCursor(Cursors.Arrow);

			return Result.Failure;
		}

		#region Restrictions

		internal static bool isCommandLineSupportEnabled()
		{
			return !isTrial;
		}

		internal static bool isPresetLoadingEnabled()
		{
			// Preset loading stays available in trial mode.
			return true;
		}

		internal static bool isPresetSavingEnabled()
		{
			return !isTrial;
		}

		private static void enableTrialRestrictions()
		{
			LicensingSystem.isTrial = true;
			// Requires ControlBox.controlBox to exist when trial mode changes.
			ControlBox.controlBox.setPresetSavingControlsEnabled(LicensingSystem.isPresetSavingEnabled());
		}

		private static void removeTrialRestrictions()
		{
			LicensingSystem.isTrial = false;
			ControlBox.controlBox.setPresetSavingControlsEnabled(LicensingSystem.isPresetSavingEnabled());
		}

		internal static void showRestrictedFeatureMessage(Window owner, string feature)
		{
			TrialVersionRestrictionDialog dialog = new TrialVersionRestrictionDialog(owner, feature);
			dialog.ShowDialog();
		}

		#endregion //Restrictions
	}
}
