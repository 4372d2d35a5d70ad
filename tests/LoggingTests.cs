/*
 * Checks that messages written through Trace reach a CustomTraceListener, which writes every
 * message to a test trace file and only the Error category to the log under the device path. It
 * also checks that a failed decryption is logged and that SaveSetting keeps each ini key inside
 * its own section. Test parallelization is turned off for the whole assembly because these tests
 * share one listener and fixed files, and the other test classes share static forms and a server.
 */
using System;
using System.Diagnostics;
using System.IO;
using Detector_Tools;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class LoggingTests
    {
        /// <summary>
        /// The log is read back as text, so every assertion on it searches the whole file,
        /// including earlier runs.
        /// </summary>
        private static readonly string LogFile = DeviceFunctions.DevicePath() + "Log\\dtaccess.dll";
        private static readonly string TraceFile = DeviceFunctions.DevicePath() + "Tests.log";

        /// <summary>
        /// The static constructor runs once, so only one listener is ever added however many tests
        /// run.
        /// </summary>
        static LoggingTests()
        {
            // The directory must exist before the listener is created, because the listener is
            // given a file inside it.
            Directory.CreateDirectory(DeviceFunctions.DevicePath());
            // With AutoFlush on, each WriteLine reaches the files at once, so the File.ReadAllText
            // calls that follow see it.
            Trace.AutoFlush = true;
            Trace.Listeners.Add(new CustomTraceListener(TraceFile));
        }

        [Fact]
        public void ErrorsLandInTheTraceFileAndTheLog()
        {
            // The Guid makes the message unique, so a line left in the files by an earlier run
            // cannot satisfy the assertions.
            string message = "device lost " + Guid.NewGuid();
            Trace.WriteLine(message, "Error");
            Assert.Contains(message, File.ReadAllText(TraceFile));
            Assert.Contains(message, File.ReadAllText(LogFile));

            Trace.WriteLine("just information", "Info");
            // Info messages go to the trace file only; the log must not receive them.
            Assert.DoesNotContain("just information", File.ReadAllText(LogFile));
        }

        [Fact]
        public void AFileEncryptionFailureIsLogged()
        {
            // Decrypting a buffer that was never encrypted under "pw" must fail inside Decrypt and
            // be logged there rather than thrown to the caller.
            new FileEncryption().Decrypt(Convert.ToBase64String(new byte[32]), "pw");
            Assert.Contains("FileEncryption: CryptographicException", File.ReadAllText(LogFile));
        }

        [Fact]
        public void SaveSettingReplacesTheKeyInItsOwnSectionOnly()
        {
            // The Guid folder does not exist yet, so SaveSetting must create both the folder and
            // the file.
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "settings.ini");
            DeviceFunctions.SaveSetting("Apps", "Logging", "Key1", "first", file);
            DeviceFunctions.SaveSetting("Apps", "Other", "Key1", "other", file);
            DeviceFunctions.SaveSetting("Apps", "Logging", "Key2", "two\r\nlines", file);
            DeviceFunctions.SaveSetting("Apps", "Logging", "Key1", "second", file);

            // The two Logging keys stay together under one header, and Key1 keeps its first place
            // when its value is replaced. The Other section is left untouched, and the line break
            // in Key2's value becomes a space.
            Assert.Equal(new[] { "[Apps\\Logging]", "Key1=second", "Key2=two lines", "[Apps\\Other]", "Key1=other" }, File.ReadAllLines(file));
        }
    }
}
