/*
 * Writes every trace line to the file given to the base TextWriterTraceListener, and a line whose
 * category is exactly "Error" (case-sensitive) is also stored through DeviceFunctions.SaveSetting
 * under a value named from today's month, day and year.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;
using Infragistics.Win.FormattedLinkLabel;

namespace Detector_Tools
{
	/// <summary>
	/// Summary description for CustomTraceListener.
	/// </summary>
	internal class CustomTraceListener : TextWriterTraceListener
	{
		public CustomTraceListener(string File) : base(File){}

		public CustomTraceListener(string File, string Name) : base(File, Name){}

		public override void WriteLine(object obj, string category)
		{
			// The object is turned into its string here, so a null obj throws before anything is
			// written.
			WriteLine(obj.ToString(),category);
		}

		public override void WriteLine(string message, string category)
		{
			this.WriteLine(message);
			
			if (category == "Error")
			{
				DeviceFunctions.SaveSetting("Apps", "Logging", "Log" + DateTime.Today.Month.ToString() + "-" + DateTime.Today.Day.ToString() + "-" + DateTime.Today.Year.ToString(), 
					message, DeviceFunctions.DevicePath() + "Log\\dtaccess.dll");
			}		
		}
	}
}
