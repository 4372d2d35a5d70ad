using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Microsoft.Win32;
namespace LorroNix
{
	/// <summary>
	/// Every member is static, so callers use the class name rather than an instance.
	/// </summary>
	internal class DeviceManagement
	{
		#region "Constants"

		private const string ClassName = "DeviceManagement";
		
		#endregion 

		#region "Public Methods"

		//*********************************************************************
		// Registers the receipt of Windows Mobile device-related notification events.
		//*********************************************************************
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool RegisterForDeviceNotifications (IntPtr hWnd, Guid classGuid, ref IntPtr deviceNotificationHandle)
		{
			// The handle comes back by ref so the caller can keep it and later pass it to
			// UnregisterForDeviceNotifications.
			return (false);
		}

		//*********************************************************************
		// Cancels the receipt of Windows Mobile device-related notification events.
		//*********************************************************************
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool UnregisterForDeviceNotifications (IntPtr deviceNotificationHandle)
		{
			return (false);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void HandleException(string ModuleName)
		{
		}
        #endregion
	}
}
