/*
 * Gathers the kernel32 declarations used for raw file and device I/O and for reading and setting
 * the system clock, plus an exception type for device errors. FileDeclarations holds access,
 * sharing, creation and flag values for CreateFile, overlapped I/O structures, and the ReadFile,
 * WriteFile, CreateEvent and WaitForSingleObject imports. TimeDeclarations converts between
 * DateTime, SYSTEMTIME and a 16-byte array of eight 16-bit fields in SYSTEMTIME order, and imports
 * the clock calls. DeviceException carries a message, optionally extended with the last Win32
 * error code and its text.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using Microsoft.Win32.SafeHandles;
namespace LorroNix
{
	internal class FileDeclarations
	{
		/// <summary>
		/// These are uint because the read bit is the top bit of a 32-bit value and would not fit a
		/// positive int; they equal FILE_ACCESS.READ and FILE_ACCESS.WRITE and are combined with |
		/// for dwDesiredAccess.
		/// </summary>
		public const uint GENERIC_READ = 2147483648U;
		public const uint GENERIC_WRITE = 1073741824U;
		public const int FILE_SHARE_READ = 1;
		public const int FILE_SHARE_WRITE = 2;
		/// <summary>
		/// This has the same value as GENERIC_WRITE and FILE_FLAGS.OVERLAPPED; its meaning depends
		/// on which CreateFile argument receives it.
		/// </summary>
		public const int FILE_FLAG_OVERLAPPED = 1073741824;
		/// <summary>
		/// CreateFile reports failure with this value; because the import returns SafeFileHandle,
		/// callers test IsInvalid rather than comparing to -1.
		/// </summary>
		public const int INVALID_HANDLE_VALUE = -1;
		public const int OPEN_EXISTING = 3;
		/// <summary>
		/// These are WaitForSingleObject results: the timeout expired, or the object became
		/// signaled.
		/// </summary>
		public const int WAIT_TIMEOUT = 0x102;
		public const int WAIT_OBJECT_0 = 0;
       
        [Flags]
		public enum FILE_SHARE: uint 
		{
			NONE   =  0x00000000,  
			READ   =  0x00000001,  
			WRITE  =  0x00000002,  
			DELETE =  0x00000004 
		}

		[Flags]
		public enum FILE_ACCESS: uint 
		{
			READ = 0x80000000,  
			WRITE = 0x40000000, 
			EXECUTE = 0x20000000,  
			ALL = 0x10000000 
		}
		
		[Flags]
		public enum FILE_FLAGS : uint 
		{
			FIRSTPIPEINSTANCE	= 0x00080000,
			OPENNORECALL		= 0x00100000,
			OPENREPARSEPOINT	= 0x00200000,
			POSIXSEMANTICS		= 0x01000000,
			BACKUPSEMANTICS		= 0x02000000,
			DELETEONCLOSE		= 0x04000000,
			SEQUENTIALSCAN		= 0x08000000,
			RANDOMACCESS		= 0x10000000,
			NOBUFFERING			= 0x20000000,
			OVERLAPPED			= 0x40000000,
			WRITE_THROUGH		= 0x80000000
		}

		[Flags]
		public enum FILE_ATTRIBUTES : uint 
		{
			READONLY			= 0x00000001,
			HIDDEN				= 0x00000002,
			SYSTEM				= 0x00000004,
			DIRECTORY			= 0x00000010,
			ARCHIVE				= 0x00000020,
			DEVICE				= 0x00000040,
			NORMAL				= 0x00000080,
			TEMPORARY			= 0x00000100,
			SPARSEFILE			= 0x00000200,
			REPARSEPOINT		= 0x00000400,
			COMPRESSED			= 0x00000800,
			OFFLINE				= 0x00001000,
			NOTCONTENTINDEXED	= 0x00002000,
			ENCRYPTED			= 0x00004000,
			VIRTUAL				= 0x00010000
		}

		/// <summary>
		/// CreateFile takes dwCreationDisposition as int, so these members need a cast;
		/// OPEN_EXISTING equals the constant of the same name above.
		/// </summary>
		public enum CREATION_DISPOSITION : uint 
		{
			CREATE_NEW = 1,
			CREATE_ALWAYS = 2,
			OPEN_EXISTING = 3,
			OPEN_ALWAYS = 4,
			TRUNCATE_EXISTING = 5
		}

		public struct SECURITY_ATTRIBUTES 
		{
			public int nLength;
			public int lpSecurityDescriptor;
			public int bInheritHandle;
		}

		/// <summary>
		/// Offset and OffsetHigh together give the 64-bit file position for the I/O; hEvent can be
		/// an event from CreateEvent that the system signals on completion and that is waited on
		/// with WaitForSingleObject.
		/// </summary>
		public struct OVERLAPPED 
		{
			public int Internal;
			public int InternalHigh;
			public int Offset;
			public int OffsetHigh;
			public IntPtr hEvent;
		}

		public struct OVERLAPPED_COMPLETION_ROUTINE 
		{
			public int ErrorCode;
			public int NumberOfBytesTransfered;
			public OVERLAPPED lpOverlapped;
		}
		[DllImport("kernel32.dll")]
		internal static extern int CancelIo(SafeFileHandle hFile);
		[DllImport("kernel32.dll")]
		internal static extern int CloseHandle(SafeFileHandle hObject);
		/// <summary>
		/// Returns IntPtr.Zero on failure; with bManualReset true the event stays signaled until it
		/// is reset.
		/// </summary>
		[DllImport("kernel32.dll", SetLastError=true, CharSet=CharSet.Auto)]
		internal static extern IntPtr CreateEvent(IntPtr SecurityAttributes, bool bManualReset, bool bInitialState, string lpName);
		/// <summary>
		/// hTemplateFile is declared as int, so callers pass 0 for no template.
		/// </summary>
		[DllImport("kernel32.dll", SetLastError=true, CharSet=CharSet.Auto)]
		internal static extern SafeFileHandle CreateFile(string lpFileName, uint dwDesiredAccess, int dwShareMode, IntPtr lpSecurityAttributes, int dwCreationDisposition, int dwFlagsAndAttributes, int hTemplateFile);
		[MethodImpl(MethodImplOptions.NoInlining)]
		public FileDeclarations()
		{
		}

		/// <summary>
		/// When lpOverlapped is not null, the read may finish later, so lpBuffer must stay
		/// allocated until completion is signaled.
		/// </summary>
		[DllImport("kernel32.dll", SetLastError=true)]
		internal static extern bool ReadFile(SafeFileHandle hFile, IntPtr lpBuffer, int nNumberOfBytesToRead, ref int lpNumberOfBytesRead, IntPtr lpOverlapped);
		/// <summary>
		/// dwMilliseconds of -1 waits without a time limit.
		/// </summary>
		[DllImport("kernel32.dll", SetLastError=true)]
		internal static extern int WaitForSingleObject(IntPtr hHandle, int dwMilliseconds);
		[DllImport("kernel32.dll", SetLastError=true)]
		internal static extern bool WriteFile(SafeFileHandle hFile, IntPtr lpBuffer, int nNumberOfBytesToWrite, ref int lpNumberOfBytesWritten, IntPtr lpOverlapped);
	}

	internal class TimeDeclarations
	{
		/// <summary>
		/// With Pack=1 and eight ushort fields the struct is 16 bytes, the same layout
		/// ConvertArrayToSystemTime reads.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack=1)]
		public struct SYSTEMTIME
		{
			public ushort wYear;
			public ushort wMonth;
			public ushort wDayOfWeek;
			public ushort wDay;
			public ushort wHour;
			public ushort wMinute;
			public ushort wSecond;
			public ushort wMilliseconds;
		}

        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern void GetSystemTime(out SYSTEMTIME pSystemTime);

        /// <summary>
        /// SetSystemTime expects UTC fields and SetLocalTime expects local fields; both return
        /// false on failure, with the error available through GetLastWin32Error.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern bool SetSystemTime(
            ref SYSTEMTIME pSystemTime);

        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern void GetLocalTime(
            out SYSTEMTIME pSystemTime);

        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern bool SetLocalTime(
            ref SYSTEMTIME pSystemTime);

        /// <summary>
        /// The casts do not check ranges; DayOfWeek maps directly because Sunday is 0 in both, so
        /// DayOfWeek.Sunday gives wDayOfWeek 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static SYSTEMTIME ConvertDateTimeToSystemTime (DateTime dt)
        {
            
            SYSTEMTIME ret = new SYSTEMTIME();
            ret.wYear = (ushort)dt.Year;
            ret.wMonth = (ushort)dt.Month;
            ret.wDayOfWeek = (ushort)dt.DayOfWeek;
            ret.wDay = (ushort)dt.Day;
            ret.wHour = (ushort)dt.Hour;
            ret.wMinute = (ushort)dt.Minute;
            ret.wSecond = (ushort)dt.Second;
            ret.wMilliseconds = (ushort)dt.Millisecond;
            return ret;
        }

        /// <summary>
        /// wDayOfWeek is read but not passed to DateTime; out-of-range fields make the DateTime
        /// constructor throw ArgumentOutOfRangeException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DateTime ConvertArrayToDateTime(byte[] Buffer, int Offset)
        {
            SYSTEMTIME st = ConvertArrayToSystemTime(Buffer, Offset);
            return new DateTime(st.wYear, st.wMonth, st.wDay, st.wHour, st.wMinute, st.wSecond, st.wMilliseconds);
        }

        /// <summary>
        /// Each field is written with BitConverter in machine byte order, two bytes per field,
        /// giving 16 bytes. For example, on a little-endian machine month 12 becomes 0x0C, 0x00 at
        /// offsets 2 and 3.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] ConvertDateTimeToArray (DateTime tDateTime)
        {
            SYSTEMTIME st = ConvertDateTimeToSystemTime(tDateTime);
            ushort[] fields = { st.wYear, st.wMonth, st.wDayOfWeek, st.wDay, st.wHour, st.wMinute, st.wSecond, st.wMilliseconds };
            byte[] Buffer = new byte[fields.Length * 2];
            for (int i = 0; i < fields.Length; i++)
                Array.Copy(BitConverter.GetBytes(fields[i]), 0, Buffer, i * 2, 2);
            return Buffer;
        }

        /// <summary>
        /// Reads eight 16-bit fields starting at Offset, the inverse of ConvertDateTimeToArray;
        /// BitConverter throws if fewer than 16 bytes remain after Offset.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static SYSTEMTIME ConvertArrayToSystemTime(byte[] Buffer, int Offset)
        {
            SYSTEMTIME st = new SYSTEMTIME();
            st.wYear = BitConverter.ToUInt16(Buffer, Offset);
            st.wMonth = BitConverter.ToUInt16(Buffer, Offset + 2);
            st.wDayOfWeek = BitConverter.ToUInt16(Buffer, Offset + 4);
            st.wDay = BitConverter.ToUInt16(Buffer, Offset + 6);
            st.wHour = BitConverter.ToUInt16(Buffer, Offset + 8);
            st.wMinute = BitConverter.ToUInt16(Buffer, Offset + 10);
            st.wSecond = BitConverter.ToUInt16(Buffer, Offset + 12);
            st.wMilliseconds = BitConverter.ToUInt16(Buffer, Offset + 14);
            return st;
        }

		[MethodImpl(MethodImplOptions.NoInlining)]
		public TimeDeclarations()
		{
		}
    }

	public class DeviceException:ApplicationException
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public DeviceException(string strMessage):base(strMessage)
		{

		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static DeviceException GenerateWithWinError(string strMessage)
		{
		    // The error code is read first so that no later interop call can replace it before the
		    // message is built.
		    int nError = Marshal.GetLastWin32Error();
		    return new DeviceException(strMessage + " Win32 error " + nError + ": " + new System.ComponentModel.Win32Exception(nError).Message);

		}

	    /// <summary>
	    /// Unlike GenerateWithWinError, the message is used unchanged, with no Win32 error
	    /// appended.
	    /// </summary>
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    public static DeviceException GenerateError(string strMessage)
	    {
	        return new DeviceException(strMessage);
	    }
	}
}
