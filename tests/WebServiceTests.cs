/*
 * Runs the generated SOAP clients DTInterim and DTUpdates against WebServices.SoapServer, which
 * answers from files in a data folder. One fixture shares the server across every test in the
 * class. Byte answers are compared with the files the server holds, both for blocking calls and
 * for async calls that raise Completed events. SOAP faults must surface as SoapException. The
 * validation form must show the status that comes back. When the server is stopped,
 * DeviceFunctions.ValidateDevice must offer ErrorForm, retrying on OK and giving up on Cancel.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Web.Services.Protocols;
using System.Windows.Forms;
using Detector_Tools;
using Detector_Tools.DT_WS;
using Detector_Tools.UpdatesWS;
using Xunit;

namespace Tests
{
    /// <summary>Starts the web services' stand-in at the address the settings name.</summary>
    public class WebServiceFixture : IDisposable
    {
        /// <summary>
        /// The folder beside the test binaries holds every file the server returns. Held reads the
        /// same files, so answers are checked against their source.
        /// </summary>
        public readonly string DataDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");
        public WebServices.SoapServer Server;

        public WebServiceFixture()
        {
            Start();
        }

        /// <summary>
        /// Start is public and builds a new server each time, so a test can stop the server and
        /// bring it back. Dispose then stops whichever server is current.
        /// </summary>
        public void Start()
        {
            Server = new WebServices.SoapServer(DataDir, "http://localhost/DetectorToolsWS/");
            Server.Start();
        }

        public void Dispose()
        {
            Server.Stop();
        }
    }

    public class WebServiceTests : IClassFixture<WebServiceFixture>
    {
        private readonly WebServiceFixture fixture;

        public WebServiceTests(WebServiceFixture fixture)
        {
            this.fixture = fixture;
        }

        private string Held(string file)
        {
            return File.ReadAllText(Path.Combine(fixture.DataDir, file));
        }

        [Fact]
        public void DTInterimAnswersEachOperationFromItsData()
        {
            DTInterim ws = new DTInterim();
            Assert.Equal("1.0.0", ws.ServiceVersion());

            byte[] file = null;
            // The file comes back through the ref array. Decoding it as ASCII lets it be compared
            // with the held text.
            Assert.Equal("Success", ws.GetAssembledSoftwareFile("GarmeVikPro", ref file));
            Assert.Equal(Held("assembled/GarmeVikPro.bin"), Encoding.ASCII.GetString(file));

            string versions = "firmware=2.0";
            Assert.Equal("Update", ws.GetGarmevikSoftwareVersions(ref versions));
            // The second call sends whatever the first call left in versions, and the answer must
            // then be Current.
            Assert.Equal("Current", ws.GetGarmevikSoftwareVersions(ref versions));

            Assert.Equal("Success", ws.GetGarmevikSoftwareFiles(1, 3, ref file));
            Assert.Equal(Held("software/1_3.bin"), Encoding.ASCII.GetString(file));
            // The held files are named by the call's numbers joined with underscores, as in (1, 3)
            // to 1_3.bin and (1, 2, 2) to 1_2_2.bin.
            Assert.Equal("Success", ws.GetGarmevikSoftwareDirectory(1, 2, 2, ref file));
            Assert.Equal(Held("software/1_2_2.bin"), Encoding.ASCII.GetString(file));

            string date = null;
            Assert.Equal("Success", ws.GetDatabaseFile(2, ref file, ref date));
            Assert.Equal(Held("databases/2.bin"), Encoding.ASCII.GetString(file));
            Assert.Equal("2026-12-01", date);

            Assert.Equal("Success", ws.GetDatabaseRMQFile(2, ref file));
            Assert.Equal(Held("rmq/2.bin"), Encoding.ASCII.GetString(file));
            string version = null;
            Assert.Equal("Success", ws.GetDatabaseRMQFileVersion(1, ref version));
            Assert.Equal("1.7", version);

            int records = 0;
            // records carries the count back. A new version for a known serial must leave it
            // unchanged, and a new serial must add exactly one.
            ws.UpdateVersions("serial-a", "db", "1.0", ref records);
            int before = records;
            ws.UpdateVersions("serial-a", "db", "1.1", ref records);
            Assert.Equal(before, records);
            ws.UpdateVersions("serial-b", "db", "1.1", ref records);
            Assert.Equal(before + 1, records);
        }

        [Fact]
        public void ValidationIsAlwaysRefused()
        {
            DTInterim ws = new DTInterim();
            // The empty serial gets the same refusal as a real one.
            foreach (string serial in new[] { "GV000001", "" })
            {
                int type = 3;
                Assert.Equal("Not Validated,0,AverageSpeedCamera", ws.ValidateSerialNumber(serial, ref type));
                // The reply carries 0, yet the ref type must still hold the 3 that was sent.
                Assert.Equal(3, type);
            }
        }

        [Fact]
        public void DTUpdatesComparesVersionsAndHandsOutArchives()
        {
            DTUpdates ws = new DTUpdates();
            bool? current = null;
            // The newest version comes back either way. current is false when the client's 2.4.9
            // is older and true when it sends 2.5.0 itself.
            Assert.Equal("2.5.0", ws.CheckForUpdates("Detector_Tools", "2.4.9", ref current));
            Assert.False(current);
            Assert.Equal("2.5.0", ws.CheckForUpdates("Detector_Tools", "2.5.0", ref current));
            Assert.True(current);

            byte[] zip = null;
            Assert.Equal("Success", ws.GetUpdates("Firmware", ref zip));
            Assert.Equal(Held("updates/Firmware.zip"), Encoding.ASCII.GetString(zip));
        }

        [Fact]
        public void AsyncCallsRaiseCompletedWithTheResults()
        {
            DTInterim ws = new DTInterim();
            // Completed is raised on another thread, so the test waits on the event for at most 10
            // seconds before reading the arguments.
            ManualResetEvent done = new ManualResetEvent(false);
            GetDatabaseFileCompletedEventArgs args = null;
            ws.GetDatabaseFileCompleted += (s, e) => { args = e; done.Set(); };
            // The ref parameters go in as null. The last argument returns as UserState, so the
            // handler can tell which call finished.
            ws.GetDatabaseFileAsync(1, null, null, "state");
            Assert.True(done.WaitOne(10000));
            Assert.Equal("state", args.UserState);
            Assert.Equal("2026-11-30", args.strEncCurrentDBDate);
            Assert.Equal(Held("databases/1.bin"), Encoding.ASCII.GetString(args.byteEncFile));

            DTUpdates updates = new DTUpdates();
            // The event is reset so the wait below sees the second call's Set and not the first's.
            done.Reset();
            CheckForUpdatesCompletedEventArgs check = null;
            updates.CheckForUpdatesCompleted += (s, e) => { check = e; done.Set(); };
            updates.CheckForUpdatesAsync("Firmware", "1.0", null);
            Assert.True(done.WaitOne(10000));
            Assert.Equal("1.1.0", check.Result);
            Assert.False(check.blCurrent);
        }

        [Fact]
        public void WhatIsNotHeldIsAnErrorTheClientRaises()
        {
            DTInterim ws = new DTInterim();
            byte[] file = null;
            // Asking for something the server does not hold makes it send a fault, and the
            // blocking call throws SoapException.
            Assert.Throws<SoapException>(() => ws.GetAssembledSoftwareFile("Unknown", ref file));
            bool? current = null;
            Assert.Throws<SoapException>(() => new DTUpdates().CheckForUpdates("Unknown", "1.0", ref current));

            ManualResetEvent done = new ManualResetEvent(false);
            GetDatabaseRMQFileCompletedEventArgs args = null;
            ws.GetDatabaseRMQFileCompleted += (s, e) => { args = e; done.Set(); };
            ws.GetDatabaseRMQFileAsync(9, null);
            Assert.True(done.WaitOne(10000));
            Assert.IsType<SoapException>(args.Error);
            // An async call does not throw. The fault waits in Error, and reading Result rethrows
            // it wrapped in TargetInvocationException, as AsyncCompletedEventArgs does.
            Assert.Throws<System.Reflection.TargetInvocationException>(() => args.Result);
        }

        [Fact]
        public void ValidationFormShowsTheStatusThatCameBack()
        {
            // Type 1 has to appear as Red Light Camera in the device line and as RedLightCamera in
            // the message.
            using (ValidationForm form = new ValidationForm("GarmeVik", "GV000001", 1))
            {
                form.Show();
                Assert.Equal("GarmeVik (Red Light Camera): GV000001", form.lblDeviceInfo.Text);
                Assert.StartsWith("RedLightCamera database is not validated", form.lblValidationMsg.Text);
                // The link is found inside the form's first child control, not among the form's
                // own controls.
                Assert.True(form.Controls[0].Controls["lblValidationLink"].Visible);
            }
        }

        /// <summary>Presses a button of the ErrorForm once it shows.</summary>
        private static void Press(bool ok, Action before)
        {
            // Runs on its own thread because the caller blocks in the modal ErrorForm. It polls
            // the open forms every 100 ms and keeps the first ErrorForm it finds. Through Invoke
            // it then runs before and sets DialogResult on the form's own thread, which closes the
            // dialog.
            new Thread(() =>
            {
                ErrorForm form = null;
                while (form == null)
                {
                    Thread.Sleep(100);
                    foreach (Form f in Application.OpenForms) form = form ?? f as ErrorForm;
                }
                form.Invoke(new MethodInvoker(() => { before(); form.DialogResult = ok ? DialogResult.OK : DialogResult.Cancel; }));
            }).Start();
        }

        [Fact]
        public void WithTheServiceStoppedErrorFormRetriesOnOKAndGivesUpOnCancel()
        {
            int days;
            string status, db;
            // With the server stopped, the validation call fails, and ValidateDevice shows
            // ErrorForm.
            fixture.Server.Stop();
            try
            {
                Press(false, () => { });
                // Cancel ends the attempt with Cancel and leaves status empty.
                Assert.Equal(DialogResult.Cancel, DeviceFunctions.ValidateDevice("GV000001", 2, out days, out status, out db));
                Assert.Equal("", status);

                // The server is started again before OK is pressed, so the retry reaches it. The
                // answer for type 2 is Not Validated with the SpeedCamera database.
                Press(true, fixture.Start);
                Assert.Equal(DialogResult.OK, DeviceFunctions.ValidateDevice("GV000001", 2, out days, out status, out db));
                Assert.Equal(DeviceFunctions.STATUS_NOT_VALIDATED, status);
                Assert.Equal("SpeedCamera", db);
            }
            finally
            {
                // Whichever way the test ends, the server is stopped and started afresh, so the
                // later tests in the class find it running.
                fixture.Server.Stop();
                fixture.Start();
            }
        }
    }
}
