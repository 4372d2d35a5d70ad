/*
 * Starts the program. It opens a trace log in the device folder and shows a splash screen while it
 * connects to a detector under one of the allowed names and reads its serial number. If either
 * step fails, it keeps offering a retry dialog until both succeed or the user gives up. Once they
 * succeed, it opens the validation form for the found device.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using LorroNix;

namespace Detector_Tools
{
	internal static class Program
	{
		/// <summary>
		/// The names under which a GarmeVik detector may be connected.
		/// </summary>
		internal static readonly string[] AllowableDeviceNames = { "GarmeVik", "GarmeVikPro" };

		[STAThread]
		private static void Main()
		{
			Application.EnableVisualStyles();
			Directory.CreateDirectory(DeviceFunctions.DevicePath());
			Trace.AutoFlush = true;
			Trace.Listeners.Add(new CustomTraceListener(DeviceFunctions.DevicePath() + "Detector_Tools.log"));

			SplashForm.ShowSplashScreen();
			// Polls every 50 ms until the splash form exists and has been created, so the status
			// updates below never reach a null form.
			while (SplashForm.Splashy == null || !SplashForm.Splashy.Created)
				Thread.Sleep(50);
			SplashForm.Splashy.UpdateStatus("Looking for device...");

			DeviceIO device = new DeviceIO();
			byte[] serialNumber = new byte[DeviceIO.SERIAL_NUM_LENGTH];
			byte[] serialNumberDate = new byte[DeviceIO.SERIAL_NUM_DATE_LENGTH];
			bool blFound = device.InitializeConnection(AllowableDeviceNames);
			if (blFound)
			{
				SplashForm.Splashy.UpdateStatus("Reading serial number...");
				blFound = device.Device_GetSerialNumber(ref serialNumber, ref serialNumberDate);
			}
			SplashForm.CloseForm();

			// This loop runs only if the first connect or serial read failed. Any dialog result
			// other than OK, such as Cancel or closing the box, returns from Main without showing
			// the validation form. The && on retry skips the serial read when no device answers.
			while (!blFound)
			{
				using (ErrorForm errorForm = new ErrorForm())
				{
					errorForm.deviceInfoLabel.Text = "No GarmeVik device answered. Connect the device and press OK to look for it again, or Cancel to quit.";
					if (errorForm.ShowDialog() != DialogResult.OK)
						return;
				}
				blFound = device.InitializeConnection(AllowableDeviceNames) && device.Device_GetSerialNumber(ref serialNumber, ref serialNumberDate);
			}

			// The serial buffer has a fixed length, so trailing zero bytes are trimmed before the
			// text reaches the form.
			string strSerialNum = Encoding.ASCII.GetString(serialNumber).TrimEnd('\0');
			new ValidationForm(device.FindDeviceName(AllowableDeviceNames), strSerialNum, Properties.Settings.Default.LastDeviceType).ShowDialog();
		}
	}
}
