using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Windows.Forms;
using Detector_Tools.Properties;

namespace Detector_Tools
{
	/// <summary>
	/// Functions shared by the forms that work with the device.
	/// </summary>
	internal class DeviceFunctions
	{
		private const string ModuleName = "DeviceFunctions";

		/// <summary>
		/// Validation statuses the validation service answers with.
		/// </summary>
		internal const string STATUS_NOT_VALIDATED = "Not Validated";
		internal const string STATUS_VALIDATED = "Validated";

		/// <summary>
		/// The program's own data folder, ending in a separator.
		/// </summary>
		internal static string DevicePath()
		{
			return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Detector_Tools") + Path.DirectorySeparatorChar;
		}

		/// <summary>
		/// Writes the value under the key, in the application's section, into the named settings file.
		/// </summary>
		internal static void SaveSetting(string AppName, string Section, string Key, string Setting, string FileName)
		{
			string strSection = "[" + AppName + "\\" + Section + "]";
			Directory.CreateDirectory(Path.GetDirectoryName(FileName));
			List<string> lines = new List<string>(File.Exists(FileName) ? File.ReadAllLines(FileName) : new string[0]);

			int nSection = lines.IndexOf(strSection);
			if (nSection < 0)
			{
				lines.Add(strSection);
				nSection = lines.Count - 1;
			}
			int nLine = nSection + 1;
			while (nLine < lines.Count && !lines[nLine].StartsWith("[") && !lines[nLine].StartsWith(Key + "="))
				nLine++;

			string strLine = Key + "=" + Setting.Replace("\r", "").Replace("\n", " ");
			if (nLine < lines.Count && lines[nLine].StartsWith(Key + "="))
				lines[nLine] = strLine;
			else
				lines.Insert(nLine, strLine);
			File.WriteAllLines(FileName, lines.ToArray());
		}

		/// <summary>
		/// Asks the validation service for the status of the device's database.
		/// The answer is "status,days left,database". When the service cannot be reached the
		/// user may try again (OK) or give up (Cancel), and that choice is returned.
		/// </summary>
		internal static DialogResult ValidateDevice(string strSerialNum, int nDBType, out int nDaysLeft, out string strValidationStatus, out string strValidationDB)
		{
			nDaysLeft = 0;
			strValidationStatus = "";
			strValidationDB = "";

			while (true)
			{
				try
				{
					DT_WS.DTInterim ws = new DT_WS.DTInterim();
					ws.Credentials = new NetworkCredential(Settings.Default.WSCredsUser, Settings.Default.WSCredsPword);
					string strEncSerialNum = new FileEncryption().Encrypt(strSerialNum, Settings.Default.WSCredsPword);

					string[] answer = ws.ValidateSerialNumber(strEncSerialNum, ref nDBType).Split(',');
					strValidationStatus = answer[0];
					nDaysLeft = int.Parse(answer[1]);
					strValidationDB = answer[2];
					return DialogResult.OK;
				}
				catch (Exception e)
				{
					ErrorLogger.LogEx(e, ModuleName);
					using (ErrorForm errorForm = new ErrorForm())
					{
						errorForm.deviceInfoLabel.Text = "The validation status could not be checked: " + e.Message;
						if (errorForm.ShowDialog() != DialogResult.OK)
							return DialogResult.Cancel;
					}
				}
			}
		}
	}
}
