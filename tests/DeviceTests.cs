/*
 * Runs Fonksiyonlar's reads, writes and password changes against ConDeviceStub instances on
 * loopback addresses and checks the warning codes and parsed fields. The codes are 0 on success,
 * the refusing device's family code (2 for a CON5, 1 for a CON2) on a wrong password, -3 when
 * nothing listens and -1 when a listener never answers. Each Read first resets MainForm's static
 * conbytebelirle to "CON5", so a CON2 is reached only through the switch Fonksiyonlar makes
 * itself.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Norvavan.Con2_5;
using Stubs;
using Xunit;

namespace Norvavan.Tests
{
    /// <summary>
    /// Reads, writes and password changes through Fonksiyonlar against the stand-in device, with
    /// MainForm's statics set as DirectConnectionForm sets them.
    /// </summary>
    public class DeviceTests
    {
        internal static ConDeviceStub StartStandIn(string family, string address)
        {
            ConDeviceStub stub = new ConDeviceStub(family, IPAddress.Parse(address));
            stub.Start();
            return stub;
        }

        private static void Read(Fonksiyonlar fs, string host, string password)
        {
            // Set before every read, since an earlier test may have left "CON2" in this static.
            MainForm.conbytebelirle = "CON5";
            MainForm.host = host;
            fs.şifre = password;
            fs.oku(host);
        }

        [Fact]
        public void ReadFromACon5GivesItsConfiguration()
        {
            using (StartStandIn("CON5", "127.0.0.1"))
            {
                List<bool> calls = new List<bool>();
                Fonksiyonlar fs = new Fonksiyonlar();
                fs.callback = enable => calls.Add(enable);
                Read(fs, "127.0.0.1", "0");

                Assert.Equal(0, fs.warningcode);
                Assert.Equal(new[] { true }, calls);
                Assert.Equal("CON5", MainForm.conbytebelirle);
                Assert.Equal("127.0.0.1", fs.ip);
                // ConDeviceStub builds the MAC from 0A-1B-2C-3D, its family code (2 for a CON5)
                // and the last octet of its address (1).
                Assert.Equal("0A-1B-2C-3D-02-01", fs.mac);
                Assert.Equal("CON5 STAND-IN", fs.bios.TrimEnd('\0'));
                Assert.Equal("4001", fs.port);
                Assert.Equal(10, fs.targetAccessStartTimeOut);
                Assert.Equal(1000, fs.targetTimeInterval);
                Assert.Equal("127.0.0.104", fs.con5ip[4]);
                Assert.Equal("5004", fs.con5port[4]);
            }
        }

        [Fact]
        public void ReadStartingAsCon5FromACon2SwitchesToCon2()
        {
            using (StartStandIn("CON2", "127.0.0.2"))
            {
                List<bool> calls = new List<bool>();
                Fonksiyonlar fs = new Fonksiyonlar();
                fs.callback = enable => calls.Add(enable);
                Read(fs, "127.0.0.2", "0");

                Assert.Equal(0, fs.warningcode);
                Assert.Equal("CON2", MainForm.conbytebelirle);
                // A 90-byte CON5 request gets ConDeviceStub's refusal 190, 99, 1 from a CON2,
                // after which the read switches to CON2 and its 55-byte frame; the callback
                // records true, then false.
                Assert.Equal(new[] { true, false }, calls);
                Assert.Equal(55, fs.uzunluk);
                Assert.Equal("127.0.0.2", fs.ip);
                Assert.Equal("0A-1B-2C-3D-01-02", fs.mac);
                Assert.Equal("4001", fs.port);
            }
        }

        [Fact]
        public void AWrongPasswordGivesTheRefusalAndNoListenerGivesMinus3()
        {
            Fonksiyonlar fs = new Fonksiyonlar();
            using (StartStandIn("CON5", "127.0.0.1"))
            {
                Read(fs, "127.0.0.1", "7");
                // Password "7" is refused with 190, 99, 2, and 2 is the code expected.
                Assert.Equal(2, fs.warningcode);
            }
            Read(fs, "127.0.0.3", "0");
            Assert.Equal(-3, fs.warningcode);
        }

        /// <summary>
        /// Goes through the main window as its Write button does: read, fill the controls, change
        /// them, copy them back and write.
        /// </summary>
        [Theory]
        [InlineData("CON5", "127.0.0.1")]
        [InlineData("CON2", "127.0.0.2")]
        public void WriteChangesWhatTheNextReadReturns(string family, string address)
        {
            using (StartStandIn(family, address))
            using (MainForm form = new MainForm())
            {
                Read(form.fs, address, "0");
                Assert.Equal(0, form.fs.warningcode);
                string mac = form.fs.mac;
                // FillComponentsText and then ReadComponentsText copy the edited controls back
                // into form.fs, which yaz sends.
                form.FillComponentsText();
                form.ipcIp.Text = "10.20.30.40";
                form.txtBios.Text = "NEW BIOS";
                form.nudBaudrate.Value = 3;
                form.ipcTargets[2].Text = "10.0.0.7";
                form.nudTargetPorts[2].Value = 6000;
                form.ReadComponentsText();
                form.fs.yaz(MainForm.host);
                Assert.Equal(0, form.fs.warningcode);
                // A write with a wrong password is refused with the family code: 2 for a CON5, 1
                // for a CON2.
                form.fs.şifre = "5";
                form.fs.yaz(MainForm.host);
                Assert.Equal(family == "CON5" ? 2 : 1, form.fs.warningcode);

                Fonksiyonlar fresh = new Fonksiyonlar();
                Read(fresh, address, "0");
                Assert.Equal(0, fresh.warningcode);
                Assert.Equal("10.20.30.40", fresh.ip);
                Assert.Equal("NEW BIOS", fresh.bios.TrimEnd('\0'));
                Assert.Equal(3, fresh.baudrate);
                Assert.Equal(mac, fresh.mac);
                // A CON2 frame is 55 bytes while target 2 sits at offset 72, so its edit never
                // reaches the device and the fresh read shows zeros.
                Assert.Equal(family == "CON5" ? "10.0.0.7" : "0.0.0.0", fresh.con5ip[2]);
                Assert.Equal(family == "CON5" ? "6000" : "0", fresh.con5port[2]);
            }
        }

        [Fact]
        public void ADeviceThatNeverRepliesGivesMinus1AfterTheTimeout()
        {
            // Accepts connections but never replies, so every job below can only time out.
            TcpListener silent = new TcpListener(IPAddress.Parse("127.0.0.3"), ConDeviceStub.Port);
            silent.Start();
            try
            {
                using (MainForm form = new MainForm())
                {
                    Fonksiyonlar fs = form.fs;
                    using (StartStandIn("CON5", "127.0.0.1"))
                    {
                        // A successful read first fills fs, and the two component calls below pass
                        // it through the controls, so yaz has values to send.
                        Read(fs, "127.0.0.1", "0");
                    }
                    form.FillComponentsText();
                    form.ReadComponentsText();
                    fs.timeout = 300;
                    Action[] jobs = { () => Read(fs, "127.0.0.3", "0"), () => fs.yaz("127.0.0.3"), () => fs.ChangePassword("127.0.0.3", "5") };
                    foreach (Action job in jobs)
                    {
                        // Reset so each job's -1 is its own and not one left by the previous job.
                        fs.warningcode = 0;
                        // The 5000 ms wait bounds a hang; with the short timeout of 300 set above
                        // each job is expected to end well inside it.
                        Assert.True(Task.Run(job).Wait(5000));
                        Assert.Equal(-1, fs.warningcode);
                    }
                }
            }
            finally
            {
                silent.Stop();
            }
        }

        [Fact]
        public void ChangePasswordNeedsTheOldPasswordAndReplacesIt()
        {
            using (StartStandIn("CON5", "127.0.0.1"))
            {
                Fonksiyonlar fs = new Fonksiyonlar();
                Read(fs, "127.0.0.1", "0");
                // The old password is the "0" left in fs.şifre by Read.
                fs.ChangePassword("127.0.0.1", "1234");
                Assert.Equal(0, fs.warningcode);

                Read(fs, "127.0.0.1", "0");
                Assert.Equal(2, fs.warningcode);
                Read(fs, "127.0.0.1", "1234");
                Assert.Equal(0, fs.warningcode);

                // A wrong old password is refused with 2, and ConDeviceStub keeps "1234".
                fs.şifre = "999";
                fs.ChangePassword("127.0.0.1", "5");
                Assert.Equal(2, fs.warningcode);
            }
        }
    }
}
