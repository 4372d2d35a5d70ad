/*
 * Checks file transfers and handle-based file calls on the fixture's device, whose files appear on
 * the host under State/files, with device backslash paths mapped to subfolders. Whole-file copies
 * are tested both from host paths and from byte buffers, in both directions. Folder and file
 * creation and deletion are covered too, including the refusal cases.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using LorroNix;
using Xunit;

namespace Tests
{
    public class DeviceFileTests : IClassFixture<DeviceFixture>
    {
        private readonly DeviceIO device;
        private readonly DeviceFixture fixture;

        public DeviceFileTests(DeviceFixture fixture)
        {
            this.fixture = fixture;
            device = fixture.Device;
            uint status = 0;
            // xUnit builds a new test class instance for every test, so this runs once per test.
            // Its result is ignored because after the first run \Data already exists and the call
            // returns false with DIRECTORY_EXISTS.
            device.DirectoryCreate("\\Data", ref status);
        }

        [Fact]
        public void AHostFileOfSeveralPacketsGoesToTheDeviceAndBack()
        {
            // 150 × 1024 = 153600 bytes of the pattern i * 7 mod 256. The copy must come back
            // whole in both directions.
            byte[] data = Enumerable.Range(0, 150 * 1024).Select(i => (byte)(i * 7 % 256)).ToArray();
            string host = Path.Combine(fixture.Root, "alerts.db"), back = Path.Combine(fixture.Root, "back.db");
            File.WriteAllBytes(host, data);

            uint size = 0, written = 0;
            Assert.True(device.FileCopyToDevice("\\Data\\alerts.db", host, ref size, ref written));
            Assert.Equal((uint)data.Length, written);
            Assert.Equal(data, File.ReadAllBytes(Path.Combine(fixture.State, "files", "Data", "alerts.db")));

            Assert.True(device.FileCopyFromDevice("\\Data\\alerts.db", back, ref size));
            Assert.Equal((uint)data.Length, size);
            Assert.Equal(data, File.ReadAllBytes(back));

            // These are the buffer overloads. The read overload allocates read to the file's size,
            // so it compares equal to the 14 bytes written.
            byte[] buffer = Encoding.ASCII.GetBytes("a small buffer"), read = null;
            Assert.True(device.FileCopyToDevice("\\Data\\small.txt", buffer, ref written));
            Assert.True(device.FileCopyFromDevice("\\Data\\small.txt", ref read, ref size));
            Assert.Equal(buffer, read);
        }

        [Fact]
        public void CreateWriteSeekReadAndCloseThroughAHandle()
        {
            // The path has no leading backslash, unlike the copies above, and still resolves under
            // Data. A handle above zero means the file was opened.
            int handle = device.FileCreate("Data\\log.txt", FileDeclarations.GENERIC_READ | FileDeclarations.GENERIC_WRITE, 0, (uint)FileDeclarations.CREATION_DISPOSITION.CREATE_ALWAYS, 0);
            Assert.True(handle > 0);
            byte[] data = Enumerable.Range(0, 70000).Select(i => (byte)(i % 200)).ToArray();
            uint written = 0, read = 0;
            Assert.True(device.FileWrite(handle, data, ref written));
            Assert.Equal((uint)data.Length, written);

            // Origin 2 counts from the end. After seeking -10, a 100-byte read yields only the
            // last 10 bytes, and tail is replaced by an array of that length.
            Assert.True(device.FileSeek(handle, unchecked((uint)-10), 2));
            byte[] tail = null;
            Assert.True(device.FileRead(handle, 100, ref tail, ref read));
            Assert.Equal(data.Skip(data.Length - 10).ToArray(), tail);

            Assert.True(device.FileSeek(handle, 5, 0));
            Assert.True(device.FileRead(handle, 3, ref tail, ref read));
            // Origin 0 counts from the start, and data[i] is i mod 200, so offset 5 reads back 5,
            // 6 and 7.
            Assert.Equal(new byte[] { 5, 6, 7 }, tail);
            Assert.True(device.FileClose(handle));
            // A second close of the same handle fails.
            Assert.False(device.FileClose(handle));

            Assert.Equal(FileDeclarations.INVALID_HANDLE_VALUE, device.FileCreate("Data\\none.txt", FileDeclarations.GENERIC_READ, 0, (uint)FileDeclarations.CREATION_DISPOSITION.OPEN_EXISTING, 0));
        }

        [Fact]
        public void FoldersAndFilesAreCreatedAndDeleted()
        {
            uint status = 0;
            Assert.True(device.DirectoryCreate("\\Maps", ref status));
            Assert.Equal((uint)DeviceIO.ERROR_CODE.SUCCESS, status);
            Assert.False(device.DirectoryCreate("\\Maps", ref status));
            Assert.Equal((uint)DeviceIO.ERROR_CODE.DIRECTORY_EXISTS, status);

            uint written = 0, size = 0;
            byte[] read = null;
            Assert.True(device.FileCopyToDevice("\\Maps\\a.bin", new byte[] { 1, 2, 3 }, ref written));
            // A folder that still holds a file is not deleted. It goes only after the file is
            // removed and reading that file fails.
            Assert.False(device.DirectoryDelete("\\Maps"));
            Assert.True(device.FileDelete("\\Maps\\a.bin"));
            Assert.False(device.FileCopyFromDevice("\\Maps\\a.bin", ref read, ref size));
            Assert.True(device.DirectoryDelete("\\Maps"));
            Assert.False(Directory.Exists(Path.Combine(fixture.State, "files", "Maps")));
            // A path climbing out of the files folder to the state folder's password.bin is
            // refused.
            Assert.False(device.FileDelete("\\..\\password.bin"));
        }
    }
}
