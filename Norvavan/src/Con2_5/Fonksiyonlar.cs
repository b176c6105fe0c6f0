/*
 * Talks to a device over TCP port 9760 using fixed-layout byte packets. Each packet starts with
 * 190, then a command byte (11 for read, 22 for write, 33 for a password change), then the four
 * bytes of the integer password held in şifre. oku sends a read request and decodes the reply into
 * the public fields: addresses as dotted strings, the MAC as hyphenated hex, serial settings and,
 * in the 90-byte layout, five address and port pairs. yaz packs those fields back into the same
 * offsets and sends them. uzunluk is set by oku from MainForm.conbytebelirle (55 for CON2, 90 for
 * CON5) and sizes yaz's packet, so oku must run before yaz. Each call reports its outcome in
 * warningcode: 0 for success, -1 for no reply or a wrong header, a device code taken from byte 2
 * when byte 1 is 99, -3 when oku cannot connect and -2 when yaz cannot send its acknowledgment.
 */
using System;
using System.Linq;
using System.Text;
using System.Net.Sockets;
using System.Windows.Forms;

namespace Norvavan.Con2_5
{
    public class Fonksiyonlar
    {
        /// <summary>
        /// In milliseconds. Used for the socket send and receive timeouts and, multiplied by 1000,
        /// as the microsecond wait passed to Poll.
        /// </summary>
        private int _timeout = 10000;
        /// <summary>
        /// Called with true before a 90-byte read and with false when oku falls back to the 55-byte
        /// layout.
        /// </summary>
        public Callback callback { get; set; }
        public int timeout
        {
            get { return _timeout; }
            set { _timeout = value; }
        }

        /// <summary>
        /// Strings that yaz reads only in the 90-byte layout, for bytes 55, 56 and 57-58. oku fills
        /// the separate target* fields instead.
        /// </summary>
        public string gontaraccessttimeout, gontarcomtimeout, gontartimeintvl;
        /// <summary>
        /// Packet length, either 55 or 90, set in oku. yaz sizes both of its buffers from it.
        /// </summary>
        public int uzunluk;
        public string[] con5ip;
        public string[] con5port;
        /// <summary>
        /// Dotted-decimal strings, except mac, which is six hex pairs joined by '-', and bios,
        /// which is a 16-character field. port is the device's configured port, not the 9760 used
        /// to connect.
        /// </summary>
        public string ip, mask, gateway, port, Pdns, Sdns, mac, bios;
        public string veriBiti;
        public byte Pbit;
        public string Sbit;
        public bool flag;
        /// <summary>
        /// An index in 1..11. oku replaces any other received value with 11.
        /// </summary>
        public byte baudrate;
        /// <summary>
        /// Must be the decimal text of a 32-bit integer. Convert.ToInt32 throws otherwise, before
        /// any connection is made.
        /// </summary>
        public string şifre;
        public bool bTargetConfAccessEnable;
        public int targetTimeInterval;
        public byte targetAccessStartTimeOut;
        public byte targetCommunicationTimeOut;
        public int warningcode;
        TcpClient istemci; NetworkStream strm;
        /// <summary>
        /// Five address and five port strings that yaz sends in the 90-byte layout. These are
        /// separate from con5ip and con5port, which oku fills.
        /// </summary>
        public string[] gonipadd = new string[5]; public string[] gonportadd = new string[5];
        public void oku(string host)
        {
            // BitConverter returns the bytes in the machine's byte order, and that order is what
            // goes into bytes 2-5.
            byte[] passwordbyte = BitConverter.GetBytes(Convert.ToInt32(şifre));
            byte[] gonder = new byte[90];
            gonder[0] = 190; gonder[1] = 11;
            gonder[2] = passwordbyte[0]; gonder[3] = passwordbyte[1]; gonder[4] = passwordbyte[2]; gonder[5] = passwordbyte[3];
            int port = 9760;

            istemci = new TcpClient();
            istemci.ReceiveTimeout = timeout;
            istemci.SendTimeout = timeout;
            try { if (!istemci.Connected) { istemci.Connect(host, port); } }
            catch (Exception) { istemci.Close(); warningcode = -3; return; }
            strm = istemci.GetStream();
            try
            {
                // If conbytebelirle is neither value, uzunluk keeps whatever it held before.
                if (MainForm.conbytebelirle == "CON2")
                {
                    uzunluk = 55;
                }
                if (MainForm.conbytebelirle == "CON5")
                { uzunluk = 90; if (callback != null) { callback(true); } }//Konfigürasyonu baştan aktifleştir.
                // Only the first uzunluk bytes of the 90-byte buffer are sent. Everything after
                // the header and password is zero.
                strm.Write(gonder, 0, uzunluk);
                byte[] oku = new byte[istemci.ReceiveBufferSize];
                System.Threading.Thread.Sleep(50);
                // Poll takes microseconds, so the default 10000 ms becomes 10,000,000 µs, a
                // 10-second wait for a reply.
                if (!istemci.Client.Poll(timeout * 1000, SelectMode.SelectRead)) { warningcode = -1; return; }//Cihaz zaman aşımında yanıt vermezse
                strm.Read(oku, 0, istemci.ReceiveBufferSize);
                System.Threading.Thread.Sleep(200);
                if (oku[0] == 190)
                {
                    // An echoed 11 marks a normal read reply, and decoding continues below.
                    if (oku[1] == 11)
                    {
                        warningcode = 0;
                    }
                    else if (oku[2] == 1 && uzunluk == 90)//CON2 ise 1 döner, CON5 ise 2 döner
                    {
                        // A CON2 device answered the 90-byte request. The mode is switched, the
                        // configuration is deactivated through callback, and the read is repeated
                        // against MainForm.host, which then sends 55 bytes.
                        MainForm.conbytebelirle = "CON2";
                        if (callback != null) { callback(false); }//Konfigürasyonu pasifleştir.
                        if (istemci != null) { istemci.Close(); }
                        if (strm != null) { strm.Close(); }
                        this.oku(MainForm.host);
                        return;
                    }
                    else if (oku[1] == 99)
                    {
                        // Byte 1 equal to 99 marks an error reply whose code in byte 2 becomes
                        // warningcode. Any other byte 1 value falls through to the decoding below.
                        warningcode = oku[2]; return;
                    }
                }
                else
                {
                    warningcode = -1; return;
                }
                // Bytes 6-25 hold five four-byte IPv4 addresses in the order ip, mask, gateway,
                // primary DNS and secondary DNS.
                ip = Convert.ToString(oku[6]) + "." + Convert.ToString(oku[7]) + "." + Convert.ToString(oku[8]) + "." + Convert.ToString(oku[9]);


                mask = Convert.ToString(oku[10]) + "." + Convert.ToString(oku[11]) + "." + Convert.ToString(oku[12]) + "." + Convert.ToString(oku[13]);
                gateway = Convert.ToString(oku[14]) + "." + Convert.ToString(oku[15]) + "." + Convert.ToString(oku[16]) + "." + Convert.ToString(oku[17]);

                Pdns = Convert.ToString(oku[18]) + "." + Convert.ToString(oku[19]) + "." + Convert.ToString(oku[20]) + "." + Convert.ToString(oku[21]);

                Sdns = Convert.ToString(oku[22]) + "." + Convert.ToString(oku[23]) + "." + Convert.ToString(oku[24]) + "." + Convert.ToString(oku[25]);


                // Bytes 26-41 become 16 characters, one per byte. Zero bytes stay in the string as
                // '\0' characters.
                bios = char.ConvertFromUtf32(oku[26]) + char.ConvertFromUtf32(oku[27]) + char.ConvertFromUtf32(oku[28]) + char.ConvertFromUtf32(oku[29]) + char.ConvertFromUtf32(oku[30]) + char.ConvertFromUtf32(oku[31]) + char.ConvertFromUtf32(oku[32]) + char.ConvertFromUtf32(oku[33]) + char.ConvertFromUtf32(oku[34]) + char.ConvertFromUtf32(oku[35]) + char.ConvertFromUtf32(oku[36]) + char.ConvertFromUtf32(oku[37]) + char.ConvertFromUtf32(oku[38]) + char.ConvertFromUtf32(oku[39]) + char.ConvertFromUtf32(oku[40]) + char.ConvertFromUtf32(oku[41]);

                // flag is set only when byte 42 is 0 or 1. Any other value leaves flag as it was.
                if (oku[42] == 1)
                {
                    flag = true;
                }
                if (oku[42] == 0)
                {
                    flag = false;
                }

                // Bytes 43-48 are written as two-digit uppercase hex, so a byte of 26 becomes 1A.
                mac = oku[43].ToString("X2") + "-" + oku[44].ToString("X2") + "-" + oku[45].ToString("X2") + "-" + oku[46].ToString("X2") + "-" + oku[47].ToString("X2") + "-" + oku[48].ToString("X2");
                if (oku[49] > 0 && oku[49] < 12) //bu değerler 1,2,3,4,5,6,7,8,9,10,11 aralığında olmalı 
                {
                    baudrate = oku[49];
                }
                else
                {
                    baudrate = 11;
                }
                veriBiti = Convert.ToString(oku[50]);
                Pbit = oku[51];
                Sbit = Convert.ToString(oku[52]);
                // Two-byte values are high byte first, so bytes 0x1F and 0x90 give 31*256+144 =
                // 8080.
                this.port = Convert.ToString(oku[53] * 256 + oku[54]);
                // Bytes 55-89 are decoded whatever the layout length.
                targetAccessStartTimeOut = oku[55];
                targetCommunicationTimeOut = oku[56];
                targetTimeInterval = oku[57] * 256 + oku[58];

                // Any nonzero byte gives true.
                bTargetConfAccessEnable = Convert.ToBoolean(oku[59]);

                // Bytes 60-89 are five six-byte entries, each four address bytes followed by a
                // high-first two-byte port.
                con5ip = new string[5];
                con5port = new string[5];

                con5ip[0] = Convert.ToString(oku[60]) + "." + Convert.ToString(oku[61]) + "." + Convert.ToString(oku[62]) + "." + Convert.ToString(oku[63]);
                con5port[0] = Convert.ToString(oku[64] * 256 + oku[65]);

                con5ip[1] = Convert.ToString(oku[66]) + "." + Convert.ToString(oku[67]) + "." + Convert.ToString(oku[68]) + "." + Convert.ToString(oku[69]);
                con5port[1] = Convert.ToString(oku[70] * 256 + oku[71]);

                con5ip[2] = Convert.ToString(oku[72]) + "." + Convert.ToString(oku[73]) + "." + Convert.ToString(oku[74]) + "." + Convert.ToString(oku[75]);
                con5port[2] = Convert.ToString(oku[76] * 256 + oku[77]);

                con5ip[3] = Convert.ToString(oku[78]) + "." + Convert.ToString(oku[79]) + "." + Convert.ToString(oku[80]) + "." + Convert.ToString(oku[81]);
                con5port[3] = Convert.ToString(oku[82] * 256 + oku[83]);

                con5ip[4] = Convert.ToString(oku[84]) + "." + Convert.ToString(oku[85]) + "." + Convert.ToString(oku[86]) + "." + Convert.ToString(oku[87]);
                con5port[4] = Convert.ToString(oku[88] * 256 + oku[89]);
                istemci.Close();
            }
            catch (Exception)
            {
                // A failure while sending or decoding ends the application instead of setting
                // warningcode.
                MessageBox.Show("Cihazla haberleşmede sorun var. Program sonlandırılacak.", "Hata", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                Application.Exit();
            }
            finally
            {
                // The finally closes the client and the stream on every path, including the early
                // returns and the Close already done above.
                if (istemci != null)
                {
                    istemci.Close();
                }
                if (strm != null)
                {
                    strm.Close();
                }
            }
        }
        /// <summary>
        /// The parsing below runs before connecting, so a malformed field throws to the caller
        /// without any network traffic.
        /// </summary>
        public void yaz(string host)
        {
            int port = 9760;
            byte[] passwordbyte = BitConverter.GetBytes(Convert.ToInt32(şifre));
            byte[] gonder = new byte[uzunluk];
            byte[] oku = new byte[uzunluk];
            gonder[0] = 190;
            gonder[1] = 22;
            gonder[2] = passwordbyte[0]; gonder[3] = passwordbyte[1]; gonder[4] = passwordbyte[2]; gonder[5] = passwordbyte[3];
            string[] ipv4 = ip.Split('.');
            byte[] ips = new byte[4];
            int j = 0;
            // Copies the four parts of ip into bytes 6-9. An address with fewer than four parts
            // throws IndexOutOfRangeException, and a part above 255 throws OverflowException.
            for (int i = 6; i < 10; i++)
            {
                if (j <= 4)
                {
                    ips[j] = Convert.ToByte(ipv4[j]);
                    gonder[i] = ips[j];
                    j++;
                }
            }
            string[] maskv4 = mask.Split('.');
            byte[] maskrd = new byte[4];
            int k = 0;
            for (int i = 10; i < 14; i++)
            {
                if (k <= 4)
                {
                    maskrd[k] = Convert.ToByte(maskv4[k]);
                    gonder[i] = maskrd[k];
                    k++;
                }
            }
            string[] gatewayv4 = gateway.Split('.');
            byte[] gatewayrd = new byte[4];
            int l = 0;
            for (int i = 14; i < 18; i++)
            {
                if (l <= 4)
                {
                    gatewayrd[l] = Convert.ToByte(gatewayv4[l]);
                    gonder[i] = gatewayrd[l];
                    l++;
                }
            }
            string[] pdnsrd = Pdns.Split('.');
            byte[] pdnsv4 = new byte[4];
            int m = 0;
            for (int i = 18; i < 22; i++)
            {
                if (m <= 4)
                {
                    pdnsv4[m] = Convert.ToByte(pdnsrd[m]);
                    gonder[i] = pdnsv4[m];
                    m++;
                }
            }

            string[] sdnsrd = Sdns.Split('.');
            byte[] sdnsv4 = new byte[4];
            int n = 0;
            for (int i = 22; i < 26; i++)
            {
                if (n <= 4)
                {
                    sdnsv4[n] = Convert.ToByte(sdnsrd[n]);
                    gonder[i] = sdnsv4[n];
                    n++;
                }
            }

            // Encoding.Default turns the text back into bytes. Positions past the text's length up
            // to byte 41 are filled with zeros, so a longer text is cut to 16 bytes.
            byte[] biosbyte = System.Text.Encoding.Default.GetBytes(bios);
            int x = 0;
            for (int i = 26; i < 42; i++)
            {
                if (x < bios.Length)
                {
                    gonder[i] = biosbyte[x];
                    x++;
                }
                else
                {
                    gonder[i] = 0;
                }
            }
            if (flag)
            {
                gonder[42] = 1;
            }
            else
            {
                gonder[42] = 0;
            }
            // Expects six hex pairs separated by '-', the format oku produces.
            string[] macoctets = mac.Split('-');
            int c = 0;
            for (int i = 43; i < 49; i++)
            {
                gonder[i] = Convert.ToByte(macoctets[c], 16);
                c++;
            }
            gonder[49] = baudrate;
            gonder[50] = Convert.ToByte(veriBiti);
            gonder[51] = Pbit;
            gonder[52] = Convert.ToByte(Sbit);
            // On a little-endian machine x2[1] is the high byte, so port 8080 is sent as 0x1F then
            // 0x90, the same order oku decodes.
            byte[] x2 = BitConverter.GetBytes(Convert.ToUInt16(this.port));
            gonder[53] = x2[1];
            gonder[54] = x2[0];
            // Only the 90-byte layout carries the target timeouts and the five address and port
            // entries. In the 55-byte layout these bytes are not written.
            if (uzunluk == 90)
            {
                gonder[55] = Convert.ToByte(gontaraccessttimeout);
                gonder[56] = Convert.ToByte(gontarcomtimeout);
                x2 = BitConverter.GetBytes(Convert.ToUInt16(gontartimeintvl));
                gonder[57] = x2[1];
                gonder[58] = x2[0];

                // The entries come from gonipadd and gonportadd, six bytes each from offset 60
                // onward. All five entries must be set before calling.
                ipv4 = gonipadd[0].Split('.');
                j = 0;
                for (int i = 60; i < 64; i++)
                {
                    if (j <= 4)
                    {
                        ips[j] = Convert.ToByte(ipv4[j]);
                        gonder[i] = ips[j];
                        j++;
                    }
                }

                x2 = BitConverter.GetBytes(Convert.ToUInt16(gonportadd[0]));
                gonder[64] = x2[1];
                gonder[65] = x2[0];

                ipv4 = gonipadd[1].Split('.');
                j = 0;
                for (int i = 66; i < 70; i++)
                {
                    if (j <= 4)
                    {
                        ips[j] = Convert.ToByte(ipv4[j]);
                        gonder[i] = ips[j];
                        j++;
                    }
                }

                x2 = BitConverter.GetBytes(Convert.ToUInt16(gonportadd[1]));
                gonder[70] = x2[1];
                gonder[71] = x2[0];

                ipv4 = gonipadd[2].Split('.');
                j = 0;
                for (int i = 72; i < 76; i++)
                {
                    if (j <= 4)
                    {
                        ips[j] = Convert.ToByte(ipv4[j]);
                        gonder[i] = ips[j];
                        j++;
                    }
                }

                x2 = BitConverter.GetBytes(Convert.ToUInt16(gonportadd[2]));
                gonder[76] = x2[1];
                gonder[77] = x2[0];

                ipv4 = gonipadd[3].Split('.');
                j = 0;
                for (int i = 78; i < 82; i++)
                {
                    if (j <= 4)
                    {
                        ips[j] = Convert.ToByte(ipv4[j]);
                        gonder[i] = ips[j];
                        j++;
                    }
                }

                x2 = BitConverter.GetBytes(Convert.ToUInt16(gonportadd[3]));
                gonder[82] = x2[1];
                gonder[83] = x2[0];

                ipv4 = gonipadd[4].Split('.');
                j = 0;
                for (int i = 84; i < 88; i++)
                {
                    if (j <= 4)
                    {
                        ips[j] = Convert.ToByte(ipv4[j]);
                        gonder[i] = ips[j];
                        j++;
                    }
                }

                x2 = BitConverter.GetBytes(Convert.ToUInt16(gonportadd[4]));
                gonder[88] = x2[1];
                gonder[89] = x2[0];
            }


            istemci = new TcpClient();
            istemci.ReceiveTimeout = timeout;
            istemci.SendTimeout = timeout;
            // Unlike oku, a connection failure here shows a message and exits instead of setting
            // warningcode.
            try { if (!istemci.Connected) { istemci.Connect(host, port); } } catch (Exception) { istemci.Close(); MessageBox.Show("Cihazla haberleşmede sorun var. Program sonlandırılacak.", "Hata", MessageBoxButtons.OK, MessageBoxIcon.Hand); Application.Exit(); return; }
            strm = istemci.GetStream();
            try
            {
                strm.Write(gonder, 0, gonder.Length);

                // Uses the same microsecond wait as in oku.
                if (!istemci.Client.Poll(timeout * 1000, SelectMode.SelectRead)) { warningcode = -1; return; }//Cihaz zaman aşımında yanıt vermezse

                strm.Read(oku, 0, oku.Length);

                // The reply must echo 190 and 22. The device then receives the two-byte
                // acknowledgment 100, 22.
                if (oku[0] == 190)
                {
                    if (oku[1] == 22)
                    {

                        byte[] ack = new byte[2];
                        ack[0] = 100;
                        ack[1] = 22;
                        // If the acknowledgment cannot be sent, warningcode is -2 even though the
                        // device has replied.
                        try { strm.Write(ack, 0, ack.Length); } catch (Exception) { warningcode = -2; return; }
                        warningcode = 0;
                    }
                    else if (oku[1] == 99)//paket hatalı ise
                    {
                        warningcode = oku[2]; return;
                    }
                }
                else//paket hatalı ise
                {
                    warningcode = -1; return;
                }
            }
            catch (Exception) { MessageBox.Show("Cihazla haberleşmede sorun var. Program sonlandırılacak.", "Hata", MessageBoxButtons.OK, MessageBoxIcon.Hand); Application.Exit(); return; }
            finally
            {
                if (istemci != null)
                {
                    istemci.Close();
                }
                if (strm != null)
                {
                    strm.Close();
                }
            }
        }
        /// <summary>
        /// Sends the old password in bytes 2-5 and the new one in bytes 6-9 as a 90-byte packet.
        /// newpassword must parse as a 32-bit integer.
        /// </summary>
        public void ChangePassword(string host, string newpassword)
        {
            int port = 9760;
            byte[] oldpasswordbyte = BitConverter.GetBytes(Convert.ToInt32(şifre));
            byte[] newpasswordbyte = BitConverter.GetBytes(Convert.ToInt32(newpassword));

            byte[] gonder = new byte[90];
            byte[] oku = new byte[90];

            gonder[0] = 190;
            gonder[1] = 33;
            gonder[2] = oldpasswordbyte[0]; gonder[3] = oldpasswordbyte[1]; gonder[4] = oldpasswordbyte[2]; gonder[5] = oldpasswordbyte[3];
            gonder[6] = newpasswordbyte[0]; gonder[7] = newpasswordbyte[1]; gonder[8] = newpasswordbyte[2]; gonder[9] = newpasswordbyte[3];

            // Zeroes bytes 10-54. A new byte array already starts at zero, so bytes 55-89 are zero
            // as well.
            for (int i = 10; i < 55; i++)
            {
                gonder[i] = 0;
            }
            istemci = new TcpClient();
            istemci.ReceiveTimeout = timeout;
            istemci.SendTimeout = timeout;
            try { if (!istemci.Connected) { istemci.Connect(host, port); } } catch (Exception) { istemci.Close(); MessageBox.Show("Cihazla haberleşmede sorun var. Program sonlandırılacak.", "Hata", MessageBoxButtons.OK, MessageBoxIcon.Hand); Application.Exit(); return; }
            strm = istemci.GetStream();
            try
            {
                strm.Write(gonder, 0, gonder.Length);

                if (!istemci.Client.Poll(timeout * 1000, SelectMode.SelectRead)) { warningcode = -1; return; }//Cihaz zaman aşımında yanıt vermezse

                strm.Read(oku, 0, oku.Length);

                // Success comes back as an error-type reply (byte 1 = 99) carrying code 5. Any
                // other code is returned in warningcode.
                if (oku[0] == 190 && oku[1] == 99)
                {
                    if (oku[2] == 5)
                    {
                        warningcode = 0;
                    }
                    else
                    {
                        warningcode = oku[2]; return;
                    }
                }
                else//paket hatalı ise
                {
                    warningcode = -1; return;
                }
            }
            catch (Exception) { MessageBox.Show("Cihazla haberleşmede sorun var. Program sonlandırılacak.", "Hata", MessageBoxButtons.OK, MessageBoxIcon.Hand); Application.Exit(); return; }
            finally
            {
                if (istemci != null)
                {
                    istemci.Close();
                }
                if (strm != null)
                {
                    strm.Close();
                }
            }
        }
    }
}
