/*
 * DeviceFixture builds a temporary root holding a GarmeVikPro state folder with a password and a
 * serial number. It points GARMEVIK_DEVICE_DIR at that root and connects, and it closes the
 * connection on Dispose. xUnit makes one fixture per test class and shares it among that class's
 * tests. The tests check device lookup, the serial number, the SDK version, unlock, connection
 * state, device notifications, exception messages and Adler-32.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Detector_Tools;
using LorroNix;
using Xunit;

namespace Tests
{
    /// <summary>A stand-in device named GarmeVikPro in a fresh state folder, connected.</summary>
    public class DeviceFixture : IDisposable
    {
        /// <summary>
        /// A fresh GUID per fixture gives each test class its own state, so one class's writes
        /// never reach another's device.
        /// </summary>
        public readonly string Root = Path.Combine(Path.GetTempPath(), "devices-" + Guid.NewGuid().ToString("N"));
        public readonly string State;
        internal readonly DeviceIO Device = new DeviceIO();
        public static readonly byte[] Password = Encoding.ASCII.GetBytes("open sesame 1234");

        public DeviceFixture()
        {
            State = Path.Combine(Root, "GarmeVikPro");
            Directory.CreateDirectory(State);
            File.WriteAllBytes(Path.Combine(State, "password.bin"), Password);
            File.WriteAllBytes(Path.Combine(State, "serial.bin"), Encoding.ASCII.GetBytes("GV000042"));
            // The variable is process-wide and must be set before InitializeConnection. The state
            // folder's name, GarmeVikPro, is one of the allowed names.
            Environment.SetEnvironmentVariable("GARMEVIK_DEVICE_DIR", Root);
            Device.InitializeConnection(Program.AllowableDeviceNames);
        }

        public void Dispose()
        {
            Device.CloseConnection();
        }
    }

    public class DeviceTests : IClassFixture<DeviceFixture>
    {
        private readonly DeviceIO device;
        private readonly DeviceFixture fixture;

        public DeviceTests(DeviceFixture fixture)
        {
            this.fixture = fixture;
            device = fixture.Device;
        }

        [Fact]
        public void TheStartFindsTheDeviceAndReadsItsSerialNumber()
        {
            Assert.Equal("GarmeVikPro", device.FindDeviceName(Program.AllowableDeviceNames));
            Assert.True(device.Connected);
            byte[] serial = null, date = null;
            Assert.True(device.Device_GetSerialNumber(ref serial, ref date));
            Assert.Equal("GV000042", Encoding.ASCII.GetString(serial));
            // A new DeviceIO asked for a name with no state folder finds nothing and returns null.
            Assert.Null(new DeviceIO().FindDeviceName(new[] { "Other" }));
        }

        [Fact]
        public void SdkVersionUnlockAndReboot()
        {
            byte major = 0;
            ushort minor = 0;
            Assert.True(device.Device_GetSDKVersion(ref major, ref minor));
            Assert.Equal(2, major);
            Assert.Equal(14, minor);

            Assert.True(device.Device_Unlock(DeviceFixture.Password));
            Assert.False(device.Device_Unlock(Encoding.ASCII.GetBytes("wrong password")));
            Assert.True(device.Device_Close());
            Assert.True(device.Device_Reboot());
        }

        [Fact]
        public void SerialNumberAndDateAreSetAndReadBack()
        {
            DateTime when = new DateTime(2026, 12, 15, 10, 30, 5, 250);
            byte[] serial = Encoding.ASCII.GetBytes("GV777777");
            // A password other than the one in password.bin is refused, and the serial stays
            // unchanged.
            Assert.False(device.Device_SetSerialNumber(serial, TimeDeclarations.ConvertDateTimeToArray(when), new byte[16]));
            Assert.True(device.Device_SetSerialNumber(serial, TimeDeclarations.ConvertDateTimeToArray(when), DeviceFixture.Password));

            byte[] readSerial = null, readDate = null;
            Assert.True(device.Device_GetSerialNumber(ref readSerial, ref readDate));
            Assert.Equal(serial, readSerial);
            // Date and time round-trip through the array form down to milliseconds. The day of
            // week stored in the array must match the date that was set.
            Assert.Equal(when, TimeDeclarations.ConvertArrayToDateTime(readDate, 0));
            Assert.Equal(DayOfWeek.Tuesday, (DayOfWeek)TimeDeclarations.ConvertArrayToSystemTime(readDate, 0).wDayOfWeek);
            Assert.Equal(serial, File.ReadAllBytes(Path.Combine(fixture.State, "serial.bin")));
            // Restores the original serial, because the other tests sharing this fixture read
            // GV000042.
            File.WriteAllBytes(Path.Combine(fixture.State, "serial.bin"), Encoding.ASCII.GetBytes("GV000042"));
        }

        [Fact]
        public void AClosedConnectionIsNotConnectedAndFailsCleanly()
        {
            // A second connection to the same state. Once closed, it reports not connected, a
            // second close returns false and device calls fail.
            DeviceIO other = new DeviceIO();
            Assert.True(other.InitializeConnection(new[] { "GarmeVikPro" }));
            Assert.True(other.CloseConnection());
            Assert.False(other.Connected);
            Assert.False(other.CloseConnection());
            byte major = 0;
            ushort minor = 0;
            Assert.False(other.Device_GetSDKVersion(ref major, ref minor));
        }

        [Fact]
        public void DeviceNotificationsAreRegisteredAndUnregistered()
        {
            using (Form form = new Form())
            {
                IntPtr handle = IntPtr.Zero;
                Assert.True(DeviceManagement.RegisterForDeviceNotifications(form.Handle, Guid.NewGuid(), ref handle));
                Assert.NotEqual(IntPtr.Zero, handle);
                Assert.True(DeviceManagement.UnregisterForDeviceNotifications(handle));
                // Unregistering a handle that was already unregistered returns false.
                Assert.False(DeviceManagement.UnregisterForDeviceNotifications(handle));
            }
        }

        [Fact]
        public void DeviceExceptionsKeepTheirMessage()
        {
            Assert.Equal("lost", DeviceException.GenerateError("lost").Message);
            // GenerateWithWinError keeps the message and appends Win32 error text after it.
            Assert.StartsWith("lost Win32 error", DeviceException.GenerateWithWinError("lost").Message);
        }

        [Fact]
        public void Adler32IsComputed()
        {
            byte[] data = Encoding.ASCII.GetBytes("Wikipedia");
            Assert.Equal(0x11E60398u, Ionic.Zlib.Adler.Adler32(1, data, 0, data.Length));
            byte[] big = new byte[20000];
            for (int i = 0; i < big.Length; i++) big[i] = 0xFF;
            uint whole = Ionic.Zlib.Adler.Adler32(1, big, 0, big.Length);
            // Adler32 continues from an earlier value. The checksum of the first 7000 bytes, used
            // as the seed for the other 13000, must equal the checksum of all 20000.
            Assert.Equal(whole, Ionic.Zlib.Adler.Adler32(Ionic.Zlib.Adler.Adler32(1, big, 0, 7000), big, 7000, 13000));
        }
    }
}
