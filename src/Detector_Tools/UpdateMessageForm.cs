namespace Detector_Tools
{
	/// <summary>
	/// Messages shown to the user about the device's database.
	/// </summary>
	internal class UpdateMessageForm
	{
		/// <summary>
		/// The sentence, following the database name, for a validation status.
		/// </summary>
		internal static string GetValidationMessage(string strValidationStatus, string strValidationDB, int nDaysLeft)
		{
			if (strValidationStatus == DeviceFunctions.STATUS_NOT_VALIDATED)
				return " database is not validated for this device. Validate it to receive updates.";
			if (strValidationStatus == DeviceFunctions.STATUS_VALIDATED)
				return " database is validated for " + nDaysLeft + " more days.";
			return "The validation status could not be checked.";
		}
	}
}
