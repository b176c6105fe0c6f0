/*
 * Checks the Language singleton's choice of resources, that each translation defines exactly the
 * neutral key set, and that FillComponentsText moves Fonksiyonlar's fields into MainForm's
 * controls. It also checks how IPControlTextBox and MacControlTextBox clamp octets and move focus
 * on a typed key.
 */
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using Norvavan.Components;
using Norvavan.Con2_5;
using Norvavan.Tools;
using Xunit;

// The tests share MainForm's static fields and the stand-ins' fixed port, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Norvavan.Tests
{
    public class MainFormTests
    {
        [Fact]
        public void SetLanguageChoosesTheResourcesAndFallsBackToEnglish()
        {
            Language lang = Language.getInstance();
            try
            {
                // Index 1 gives English, 0 the Turkish texts, and an unknown index such as 7 falls
                // back to English.
                lang.SetLanguage(1);
                Assert.Equal("Cancel", lang.RM.GetString("lblCancel", lang.Culture));
                lang.SetLanguage(0);
                Assert.Equal("İptal", lang.RM.GetString("lblCancel", lang.Culture));
                lang.SetLanguage(7);
                Assert.Equal("Cancel", lang.RM.GetString("lblCancel", lang.Culture));
            }
            finally
            {
                // Restored so later tests, which share the singleton, see the texts of index 0.
                lang.SetLanguage(0);
            }
        }

        [Fact]
        public void EveryKeyHasItsOwnTextInEachLanguage()
        {
            ResourceManager rm = Language.getInstance().RM;
            // The invariant culture gives the neutral resources' keys; each of en, ru and es must
            // list the same sorted keys.
            string[] keys = Keys(rm, CultureInfo.InvariantCulture);
            Assert.Contains("ipControlTextboxInfo0", keys);
            foreach (string name in new[] { "en", "ru", "es" })
            {
                Assert.Equal(keys, Keys(rm, new CultureInfo(name)));
            }
        }

        private static string[] Keys(ResourceManager rm, CultureInfo culture)
        {
            // tryParents is false, so a culture's set holds only its own entries; a key it lacks
            // would shrink its list instead of being filled from the neutral set.
            return rm.GetResourceSet(culture, true, false).Cast<DictionaryEntry>().Select(e => (string)e.Key).OrderBy(k => k).ToArray();
        }

        [Fact]
        public void FillComponentsTextShowsTheReadValuesAndEnablecon5listDisablesTheList()
        {
            // form.fs is the Fonksiyonlar the form reads from; its fields are set directly, with
            // no device involved.
            using (MainForm form = new MainForm())
            {
                Fonksiyonlar fs = form.fs;
                fs.ip = "10.1.2.3";
                fs.mask = "255.255.0.0";
                fs.gateway = "10.1.0.1";
                fs.Pdns = "10.1.0.2";
                fs.Sdns = "10.1.0.3";
                fs.mac = "0A-1B-2C-3D-4E-5F";
                fs.bios = "BIOS 1.2";
                fs.flag = true;
                fs.baudrate = 7;
                fs.veriBiti = "8";
                fs.Pbit = 2;
                fs.Sbit = "1";
                fs.port = "4001";
                fs.targetAccessStartTimeOut = 11;
                fs.targetCommunicationTimeOut = 12;
                fs.targetTimeInterval = 1300;
                fs.bTargetConfAccessEnable = true;
                fs.con5ip = new string[] { "10.2.0.1", "10.2.0.2", "10.2.0.3", "10.2.0.4", "10.2.0.5" };
                fs.con5port = new string[] { "5001", "5002", "5003", "5004", "65535" };

                form.FillComponentsText();

                Assert.Equal("10.1.2.3", form.ipcIp.Text);
                Assert.Equal("255.255.0.0", form.ipcMask.Text);
                Assert.Equal("10.1.0.1", form.ipcGateway.Text);
                Assert.Equal("10.1.0.2", form.ipcPdns.Text);
                Assert.Equal("10.1.0.3", form.ipcSdns.Text);
                Assert.Equal("0A-1B-2C-3D-4E-5F", form.mcMac.Text);
                Assert.Equal("BIOS 1.2", form.txtBios.Text);
                Assert.True(form.cbFlag.Checked);
                Assert.Equal(7, form.nudBaudrate.Value);
                // Text fields such as veriBiti "8" come out as numbers in the up-down controls.
                Assert.Equal(8, form.nudDataBits.Value);
                Assert.Equal(2, form.nudParity.Value);
                Assert.Equal(1, form.nudStopBits.Value);
                Assert.Equal(4001, form.nudPort.Value);
                Assert.Equal(11, form.nudTargetAccessStartTimeOut.Value);
                Assert.Equal(12, form.nudTargetCommunicationTimeOut.Value);
                Assert.Equal(1300, form.nudTargetTimeInterval.Value);
                Assert.True(form.cbTargetConfAccessEnable.Checked);
                Assert.Equal("10.2.0.5", form.ipcTargets[4].Text);
                // 65535 is shown unchanged, so the control's range reaches it.
                Assert.Equal(65535, form.nudTargetPorts[4].Value);

                // Filling leaves the CON5 target group enabled; enablecon5list(false) turns it
                // off.
                Assert.True(form.gbCon5.Enabled);
                form.enablecon5list(false);
                Assert.False(form.gbCon5.Enabled);
            }
        }

        [Fact]
        public void OctetsOutsideTheLimitsTakeTheNearerLimit()
        {
            using (IPControlTextBox ipc = new IPControlTextBox { OctetValueMIN = 10, OctetValueMAX = 200 })
            using (MacControlTextBox mac = new MacControlTextBox { OctetValueMIN = 0x10, OctetValueMAX = 0xC0 })
            {
                // With limits 10 and 200, octet 5 rises to 10 and 250 falls to 200, leaving 20 and
                // 30 alone.
                ipc.Text = "5.20.30.250";
                Assert.Equal("10.20.30.200", ipc.Text);
                // Hex limits work the same way: 0A rises to 10 and FF falls to C0.
                mac.Text = "0A-1B-2C-3D-4E-FF";
                Assert.Equal("10-1B-2C-3D-4E-C0", mac.Text);
            }
        }

        /// <summary>
        /// Hands a typed key to the octets' KeyPress handler, as Windows raises it (Mono raises no
        /// KeyPress for Backspace), and reports whether focus moved on to the next box.
        /// </summary>
        private static bool KeyMovesFocus(Control box, string octetText, char key)
        {
            // Reads the private fields mtbO1 and mtbO2 and calls the private OnKeyPressed by
            // reflection, so renaming any of them breaks these tests.
            Control octet = (Control)box.GetType().GetField("mtbO1", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
            Control next = (Control)box.GetType().GetField("mtbO2", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
            octet.Text = octetText;
            octet.Focus();
            // DoEvents lets the focus change take effect before the key is handled and before
            // Focused is read.
            Application.DoEvents();
            box.GetType().GetMethod("OnKeyPressed", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(box, new object[] { octet, new KeyPressEventArgs(key) });
            Application.DoEvents();
            return next.Focused;
        }

        [Fact]
        public void BackspaceStaysInTheOctetAndALastDigitMovesOn()
        {
            using (Form form = new Form())
            {
                IPControlTextBox ipc = new IPControlTextBox();
                MacControlTextBox mac = new MacControlTextBox { Top = 40 };
                form.Controls.Add(ipc);
                form.Controls.Add(mac);
                // The form must be shown for its controls to take focus.
                form.Show();
                // "12" plus Backspace must keep focus; "12" plus "3" completes the three digits of
                // an IP octet and moves on.
                Assert.False(KeyMovesFocus(ipc, "12", '\b'));
                Assert.True(KeyMovesFocus(ipc, "12", '3'));
                // A MAC octet holds two hex digits, so "A" plus "B" completes it and moves on.
                Assert.False(KeyMovesFocus(mac, "A", '\b'));
                Assert.True(KeyMovesFocus(mac, "A", 'B'));
            }
        }
    }
}
