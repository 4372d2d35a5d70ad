/*
 * Checks that every FileEncryption overload returns its input: strings, byte arrays, files and
 * caller buffers, with a password or with an explicit key and IV. It also fixes what each form
 * returns for a missing file or a wrong password. Each test instance works in its own temporary
 * folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using Detector_Tools;
using Xunit;

namespace Tests
{
    public class FileEncryptionTests
    {
        private readonly FileEncryption enc = new FileEncryption();
        private readonly string dir = Path.Combine(Path.GetTempPath(), "fe-" + Guid.NewGuid().ToString("N"));

        public FileEncryptionTests()
        {
            Directory.CreateDirectory(dir);
        }

        [Fact]
        public void StringAndBytesComeBackThroughTheirDecryptForms()
        {
            string cipher = enc.Encrypt("GV123456", "pw");
            Assert.NotEqual("GV123456", cipher);
            Assert.Equal("GV123456", enc.Decrypt(cipher, "pw"));

            byte[] data = Encoding.ASCII.GetBytes("alert database");
            Assert.Equal(data, enc.Decrypt(enc.Encrypt(data, "pw"), "pw"));

            byte[] key = Enumerable.Range(1, 32).Select(i => (byte)i).ToArray();
            byte[] iv = Enumerable.Range(1, 16).Select(i => (byte)(i * 3)).ToArray();
            // A 32-byte key and a 16-byte IV supplied directly, with no password.
            Assert.Equal(data, enc.Decrypt(enc.Encrypt(data, key, iv), key, iv));
        }

        [Fact]
        public void UnicodeTextFileComesBackThroughFileToFile()
        {
            string plain = Path.Combine(dir, "plain.txt"), cipher = Path.Combine(dir, "c.bin"), back = Path.Combine(dir, "back.txt");
            string text = "serial=GV123456\r\ndb=3\r\n";
            // Written as UTF-16 with a byte-order mark. File.ReadAllText detects that mark, so the
            // decrypted file compares equal to the original text.
            File.WriteAllText(plain, text, Encoding.Unicode);
            enc.Encrypt(plain, cipher, "pw");
            Assert.NotEqual(File.ReadAllBytes(plain), File.ReadAllBytes(cipher));
            enc.Decrypt(cipher, back, "pw");
            Assert.Equal(text, File.ReadAllText(back));
        }

        [Fact]
        public void BytesWrittenToFileComeBackAsBytesAndIntoABuffer()
        {
            string cipher = Path.Combine(dir, "c.bin");
            byte[] data = Enumerable.Range(0, 5000).Select(i => (byte)(i % 251 + 1)).ToArray();
            enc.Encrypt(data, cipher, "pw");

            Assert.Equal(data, enc.Decrypt(cipher, "pw", true));

            byte[] buffer = new byte[8000];
            // The 8000-byte buffer comes back as exactly 5000 bytes, since the array comparison
            // also checks length. The return value is that count.
            Assert.Equal(data.Length, enc.Decrypt(cipher, ref buffer, buffer.Length, "pw"));
            Assert.Equal(data, buffer);
        }

        [Fact]
        public void BinaryFileComesBackThroughDecryptFile()
        {
            string cipher = Path.Combine(dir, "c.bin");
            // Bytes 0..997 are i mod 251 + 1 and the last two are zero. The count returned below
            // must still be all 1000.
            byte[] data = Enumerable.Range(0, 1000).Select(i => (byte)(i < 998 ? i % 251 + 1 : 0)).ToArray();
            using (var csp = new System.Security.Cryptography.RijndaelManaged())
            {
                // The ciphertext is built here directly with Rijndael, drawing the key and then
                // the IV from PasswordDeriveBytes over "pw" and this salt. DecryptFile must derive
                // them the same way to read it.
                var pdb = new System.Security.Cryptography.PasswordDeriveBytes("pw", Encoding.ASCII.GetBytes("FILE_SALT_PLACEHOLDER"));
                byte[] key = pdb.GetBytes(csp.KeySize / 8), iv = pdb.GetBytes(csp.BlockSize / 8);
                File.WriteAllBytes(cipher, csp.CreateEncryptor(key, iv).TransformFinalBlock(data, 0, data.Length));
            }

            byte[] buffer = new byte[2048];
            Assert.Equal(data.Length, enc.DecryptFile(cipher, ref buffer, "pw"));
            Assert.Equal(data, buffer);

            byte[] small = new byte[16];
            // A 16-byte buffer is grown to hold all 1000 bytes.
            Assert.Equal(data.Length, enc.DecryptFile(cipher, ref small, "pw"));
            Assert.Equal(data, small);
        }

        [Fact]
        public void MissingFileAndWrongPasswordAreHandled()
        {
            string missing = Path.Combine(dir, "none.bin");
            byte[] buffer = new byte[10];
            // For a missing file, the buffer form returns -1, the byte form returns the compressed
            // empty string and the file form writes no output file.
            Assert.Equal(-1, enc.Decrypt(missing, ref buffer, 10, "pw"));
            Assert.Equal(StringCompressor.StringCompressor.Compress(""), enc.Decrypt(missing, "pw", true));
            enc.Decrypt(missing, Path.Combine(dir, "out.txt"), "pw");
            Assert.False(File.Exists(Path.Combine(dir, "out.txt")));

            // With the wrong password, the string form returns an empty string, the buffer form
            // returns 0 and the byte form returns the compressed "0". No output file is written.
            Assert.Equal("", enc.Decrypt(enc.Encrypt("GV123456", "pw"), "other"));
            string cipher = Path.Combine(dir, "c.bin");
            enc.Encrypt(new byte[] { 1, 2, 3 }, cipher, "pw");
            Assert.Equal(0, enc.Decrypt(cipher, ref buffer, 10, "other"));
            Stopwatch watch = Stopwatch.StartNew();
            Assert.Equal(StringCompressor.StringCompressor.Compress("0"), enc.Decrypt(cipher, "other", true));
            enc.Decrypt(cipher, Path.Combine(dir, "out.txt"), "other");
            Assert.False(File.Exists(Path.Combine(dir, "out.txt")));
            // The watch covers both wrong-password calls, which together must finish within a
            // second.
            Assert.True(watch.ElapsedMilliseconds < 1000, "a failed decryption is not retried");
        }
    }
}
