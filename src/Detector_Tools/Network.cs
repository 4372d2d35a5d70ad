using System.Diagnostics;

namespace Detector_Tools
{
	/// <summary>
	/// Network helpers.
	/// </summary>
	internal class Network
	{
		/// <summary>
		/// Opens the address in the default browser.
		/// </summary>
		internal static void ShowURL(string strURL)
		{
			try
			{
				Process.Start(strURL);
			}
			catch (System.Exception e)
			{
				ErrorLogger.LogEx(e, "Network");
			}
		}
	}
}
