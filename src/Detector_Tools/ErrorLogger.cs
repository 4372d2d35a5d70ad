using System;
using System.Diagnostics;

namespace Detector_Tools
{
	/// <summary>
	/// Writes exceptions to the trace, where CustomTraceListener logs them.
	/// </summary>
	internal class ErrorLogger
	{
		internal static void LogEx(Exception e, string moduleName)
		{
			Trace.WriteLine(moduleName + ": " + e.GetType().Name + ": " + e.Message, "Error");
		}
	}
}
