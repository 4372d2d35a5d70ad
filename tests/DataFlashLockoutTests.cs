using System;
using System.IO;
using System.Linq;
using LorroNix;
using Xunit;

namespace Tests
{
    public class DataFlashLockoutTests : IClassFixture<DeviceFixture>
    {
        private const uint PageSize = DeviceIO.DATAFLASH_MAX_PAGE_SIZE;
        private readonly DeviceIO device;
        private readonly DeviceFixture fixture;

        public DataFlashLockoutTests(DeviceFixture fixture)
        {
            this.fixture = fixture;
            device = fixture.Device;
        }

        private static byte[] Page(int seed)
        {
            // Byte i of a page is i * seed mod 251. For seed 3 and i = 100 that is 300 mod 251 =
            // 49. Values stay within 0..250 and so never equal 0xFF, which means a written page
            // can always be told from an erased one.
            return Enumerable.Range(0, (int)PageSize).Select(i => (byte)(i * seed % 251)).ToArray();
        }

        [Fact]
        public void PagesAreWrittenReadBackByPageAndRangeAndErased()
        {
            Assert.True(device.DataFlashWritePage(1, 3, PageSize, Page(3)));
            Assert.True(device.DataFlashWritePage(1, 4, PageSize, Page(5)));
            Assert.Equal(Page(3), device.DataFlashReadPage(1, 3, PageSize));

            // The 100-byte read crosses from page 3 into page 4. It expects the last PageSize -
            // 500 bytes of page 3 followed by 72 bytes of page 4, which adds up to 100 only with a
            // 528-byte page (28 + 72).
            byte[] range = device.DataFlashRead(1, 3 * PageSize + 500, 100);
            Assert.Equal(Page(3).Skip(500).Concat(Page(5).Take(72)).ToArray(), range);

            byte[] whole = device.DataFlashRead(1, 0, PageSize * DeviceIO.DATAFLASH_MAX_NUM_PAGES);
            Assert.Equal(PageSize * DeviceIO.DATAFLASH_MAX_NUM_PAGES, (uint)whole.Length);
            Assert.Equal(Page(5), whole.Skip(4 * (int)PageSize).Take((int)PageSize).ToArray());

            // Erasing page 3 must leave page 4 intact. The one-argument DataFlashErase(1) below
            // then clears the whole chip, so page 4 reads as 0xFF too.
            Assert.True(device.DataFlashErase(1, 3, PageSize));
            Assert.All(device.DataFlashReadPage(1, 3, PageSize), b => Assert.Equal(0xFF, b));
            Assert.Equal(Page(5), device.DataFlashReadPage(1, 4, PageSize));
            Assert.True(device.DataFlashErase(1));
            Assert.All(device.DataFlashReadPage(1, 4, PageSize), b => Assert.Equal(0xFF, b));
        }

        [Fact]
        public void SecurityRegisterStatusAndIdComeFromTheChip()
        {
            // Writes bytes 1..DATAFLASH_SECREG_WRITE_SIZE. The register read returns
            // DATAFLASH_SECREG_READ_SIZE bytes, and its leading part must equal what was written.
            byte[] vendor = Enumerable.Range(1, DeviceIO.DATAFLASH_SECREG_WRITE_SIZE).Select(i => (byte)i).ToArray();
            Assert.True(device.DataFlashWriteSecurityRegister(0, vendor));
            byte[] register = null;
            Assert.True(device.DataFlashReadSecurityRegister(0, ref register));
            Assert.Equal(DeviceIO.DATAFLASH_SECREG_READ_SIZE, register.Length);
            Assert.Equal(vendor, register.Take(DeviceIO.DATAFLASH_SECREG_WRITE_SIZE).ToArray());

            File.WriteAllBytes(Path.Combine(fixture.State, "dataflashstatus0.bin"), new byte[] { 0xAC });
            File.WriteAllBytes(Path.Combine(fixture.State, "dataflashid0.bin"), new byte[] { 0x1F, 0x24, 0x00, 0x01 });
            byte status = 0;
            DeviceIO.DATAFLASH_ID id = new DeviceIO.DATAFLASH_ID();
            Assert.True(device.DataFlashGetStatus(0, ref status));
            Assert.Equal(0xAC, status);
            Assert.True(device.DataFlashGetID(0, ref id));
            Assert.Equal(0x1F, id.ManufacturerID);
            Assert.Equal(0x24, id.DeviceID1);

            // Register 7 and chip 2 are rejected: the bool calls return false and the page read
            // returns null.
            Assert.False(device.DataFlashReadSecurityRegister(7, ref register));
            Assert.False(device.DataFlashGetStatus(2, ref status));
            Assert.Null(device.DataFlashReadPage(2, 0, PageSize));
        }

        [Fact]
        public void LockoutFlashAndEeprom()
        {
            byte[] page = Enumerable.Range(0, DeviceIO.LOCKOUT_MAX_PAGE_SIZE).Select(i => (byte)(i % 97)).ToArray();
            // Adler-32 seeded with 1 over the whole page. The write below is refused when the
            // checksum is off by one and accepted only with the exact value.
            uint checksum = Ionic.Zlib.Adler.Adler32(1, page, 0, page.Length);
            string flash = Path.Combine(fixture.State, "lockout.bin");

            Assert.True(device.LockoutSetAddress(0x400));
            Assert.False(device.LockoutPageWrite(page, (uint)page.Length, checksum + 1));
            Assert.True(device.LockoutPageWrite(page, (uint)page.Length, checksum));
            // The page lands at offset 0x400 of lockout.bin, the address set just before the
            // write.
            Assert.Equal(page, File.ReadAllBytes(flash).Skip(0x400).Take(page.Length).ToArray());
            Assert.True(device.LockoutPageErase());
            Assert.All(File.ReadAllBytes(flash).Skip(0x400).Take(page.Length), b => Assert.Equal(0xFF, b));
            Assert.True(device.LockoutChipErase());
            // A chip erase deletes the whole lockout file instead of filling it with 0xFF.
            Assert.False(File.Exists(flash));

            byte value = 0;
            // The same address call also positions the EEPROM byte. After an EEPROM erase, that
            // byte reads as 0xFF.
            Assert.True(device.LockoutSetAddress(17));
            Assert.True(device.LockoutWriteEEPROM(0x5A));
            Assert.True(device.LockoutReadEEPROM(ref value));
            Assert.Equal(0x5A, value);
            Assert.True(device.LockoutEraseEEPROM());
            Assert.True(device.LockoutReadEEPROM(ref value));
            Assert.Equal(0xFF, value);

            Assert.True(device.LockoutSync());
            Assert.True(device.LockoutExecute());
        }

        [Fact]
        public void BootloaderVersionSignatureAndProcessorType()
        {
            File.WriteAllBytes(Path.Combine(fixture.State, "bootversion.bin"), new byte[] { 12 });
            byte version = 0;
            Assert.True(device.LockoutBootloaderVersion(ref version));
            Assert.Equal(12, version);

            File.WriteAllBytes(Path.Combine(fixture.State, "signature.bin"), new byte[] { 0x1E, 0x96, 0x0A });
            byte[] signature = null;
            Assert.True(device.LockoutSignature(ref signature));
            Assert.Equal(new byte[] { 0x1E, 0x96, 0x0A }, signature);
            // The test expects signature 1E 96 0A to give ATMega644P and 1E 98 42 to give
            // ATXMega256A3. A signature that matches neither, here one starting with 00, gives
            // Unknown.
            Assert.Equal((byte)DeviceIO.PROCESSOR_TYPE.ATMega644P, device.LockoutProcessorGetType());

            File.WriteAllBytes(Path.Combine(fixture.State, "signature.bin"), new byte[] { 0x1E, 0x98, 0x42 });
            Assert.Equal((byte)DeviceIO.PROCESSOR_TYPE.ATXMega256A3, device.LockoutProcessorGetType());
            File.WriteAllBytes(Path.Combine(fixture.State, "signature.bin"), new byte[] { 0x00, 0x96, 0x0A });
            Assert.Equal((byte)DeviceIO.PROCESSOR_TYPE.Unknown, device.LockoutProcessorGetType());
        }
    }
}
