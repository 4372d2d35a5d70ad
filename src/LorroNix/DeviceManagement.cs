/*
 * Registers a window to receive notifications when devices of one interface class GUID arrive or
 * leave, and cancels that registration again, through user32. RegisterForDeviceNotifications
 * builds a filter structure, copies it into unmanaged memory for the call, and returns the
 * resulting handle through its ref parameter. The caller keeps that handle and later passes it to
 * UnregisterForDeviceNotifications. On failure, both methods log the last Win32 error through
 * HandleException and return false instead of throwing.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Microsoft.Win32;
namespace LorroNix
{
	internal class DeviceManagement
	{
		#region "Constants"

		private const string ClassName = "DeviceManagement";
		private const int DBT_DEVTYP_DEVICEINTERFACE = 5;
		private const int DEVICE_NOTIFY_WINDOW_HANDLE = 0;
		
		#endregion 

		#region "user32"

		[StructLayout(LayoutKind.Sequential)]
		private struct DEV_BROADCAST_DEVICEINTERFACE
		{
			public int dbcc_size;
			public int dbcc_devicetype;
			public int dbcc_reserved;
			public Guid dbcc_classguid;
			public short dbcc_name;
		}

		[DllImport("user32.dll", SetLastError = true)]
		private static extern IntPtr RegisterDeviceNotification(IntPtr hRecipient, IntPtr NotificationFilter, int Flags);

		[DllImport("user32.dll", SetLastError = true)]
		private static extern bool UnregisterDeviceNotification(IntPtr Handle);

		#endregion

		#region "Public Methods"

		//*********************************************************************
		// Registers the receipt of Windows Mobile device-related notification events.
		//*********************************************************************
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool RegisterForDeviceNotifications (IntPtr hWnd, Guid classGuid, ref IntPtr deviceNotificationHandle)
		{
			DEV_BROADCAST_DEVICEINTERFACE filter = new DEV_BROADCAST_DEVICEINTERFACE();
			// dbcc_size is the marshaled size of the structure, so the OS can tell which layout
			// the pointer refers to.
			filter.dbcc_size = Marshal.SizeOf(filter);
			filter.dbcc_devicetype = DBT_DEVTYP_DEVICEINTERFACE;
			filter.dbcc_classguid = classGuid;
			// The unmanaged buffer is sized from dbcc_size, so it holds exactly one marshaled
			// filter.
			IntPtr pFilter = Marshal.AllocHGlobal(filter.dbcc_size);
			try
			{
				// fDeleteOld is false because the buffer was just allocated and holds no earlier
				// structure to release.
				Marshal.StructureToPtr(filter, pFilter, false);
				deviceNotificationHandle = RegisterDeviceNotification(hWnd, pFilter, DEVICE_NOTIFY_WINDOW_HANDLE);
			}
			finally
			{
				// The filter is only needed during the registration call; freeing it in finally
				// means an exception from marshaling cannot leak the buffer.
				Marshal.FreeHGlobal(pFilter);
			}
			if (deviceNotificationHandle == IntPtr.Zero)
			{
				HandleException(ClassName);
				return (false);
			}
			return (true);
		}

		//*********************************************************************
		// Cancels the receipt of Windows Mobile device-related notification events.
		//*********************************************************************
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool UnregisterForDeviceNotifications (IntPtr deviceNotificationHandle)
		{
			if (UnregisterDeviceNotification(deviceNotificationHandle))
				return (true);
			HandleException(ClassName);
			return (false);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void HandleException(string ModuleName)
		{
			// GetLastWin32Error returns the code saved by the most recent SetLastError=true call,
			// so this must run before any other such call. Win32Exception turns that code into the
			// system message text, which is traced under the "Error" category.
			System.Diagnostics.Trace.WriteLine(ModuleName + ": " + new System.ComponentModel.Win32Exception(Marshal.GetLastWin32Error()).Message, "Error");
		}
        #endregion
	}
}
