/*
 * Discovers devices on the local network by UDP broadcast from a chosen local address.
 * findAllDevicesOnPort opens one socket bound to that address, broadcasts a one-byte "D" probe,
 * waits a second, and reads whatever replies have queued. It then repeats this with an "E" probe.
 * Each send method sets the shared condevice field before its matching receive, so every parsed
 * reply is tagged with the probe sent last. The calls therefore have to keep the send-then-receive
 * order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Text;
using Common.NetworkAdapters;

namespace Common.ConDevices
{
    public class NorvavanConDevices
    {
        public byte[] sentbytes;
        public byte[] sentbytes2;
        /// <summary>
        /// Label of the most recently sent probe; receiveBroadcastMessage copies it into every
        /// device parsed afterwards.
        /// </summary>
        public String condevice;

        public IPAddress ip;
        public int      port;


        public NorvavanConDevices(IPAddress ip, int port)
        {
            this.port = port;
            this.ip   = ip;
        }

        public ArrayList findAllDevicesOnPort()
        {
            ArrayList results = new ArrayList();

            UdpClient client = null;
            try
            {
                // Port 0 lets the OS pick a free local port, and binding to this.ip selects the
                // interface the broadcast leaves from.
                IPEndPoint localEp = new IPEndPoint(this.ip, 0);
                client = new UdpClient(localEp);
                client.EnableBroadcast = true;
                client.Client.SendTimeout = 50000;
                client.Client.ReceiveTimeout = 50000;

                sendBroadcastMessageCon2(client, port);  //send Sig to Con2
                // The receive step only reads datagrams already queued, so this pause is what
                // gives devices time to answer; later replies are read by the next drain, after
                // condevice has changed.
                Thread.Sleep(1000);  

                ArrayList results1 = receiveBroadcastMessage(client);
                if (results1.Count > 0)
                {
                    results.AddRange(results1);
                }
               
                sendBroadcastMessageCon5(client, port);  //send Sig to Con5
                Thread.Sleep(1000);

                ArrayList results2 = receiveBroadcastMessage(client);
                if (results2.Count > 0)
                {
                    results.AddRange(results2);
                }   
            }
            finally 
            {
                // Closing in finally releases the socket even when a send or receive throws; the
                // exception still propagates to the caller.
                if (client != null)
                    client.Close();
            }

            return results;
        }

        private void sendBroadcastMessageCon2(UdpClient client, int port)
        {
              IPEndPoint ep = new IPEndPoint(IPAddress.Broadcast, port);

              sentbytes = Encoding.ASCII.GetBytes("D");
              client.Send(sentbytes, sentbytes.Length, ep);
              condevice = "CON2";            
        }

        private void sendBroadcastMessageCon5(UdpClient client, int port)
        {
              IPEndPoint ep = new IPEndPoint(IPAddress.Broadcast, port);

              sentbytes2 = Encoding.ASCII.GetBytes("E");
              client.Send(sentbytes2, sentbytes2.Length, ep);
              condevice = "CON5";
        }

        private ArrayList receiveBroadcastMessage(UdpClient client)
        {
            ArrayList devices = new ArrayList();

            IPEndPoint ep = new IPEndPoint(IPAddress.Any, 0);
            // Available is the byte count queued right now, so the loop ends as soon as the queue
            // is empty instead of blocking until the receive timeout.
            while (client.Available > 0)
            {
                Byte[] data = client.Receive(ref ep);
                // A reply must hold at least 25 bytes: 0–14 are BIOS text, 15–20 the MAC, 21–24
                // the IPv4 address; bytes beyond 25 are ignored.
                if (data == null || data.Length < 25)
                {
                    continue;
                }
                
                ConDevice device = new ConDevice();

                // NUL padding is stripped from both ends, so "ABC" followed by twelve zero bytes
                // becomes "ABC".
                device.BIOS = Encoding.UTF8.GetString(data, 0, 15).TrimEnd('\0').TrimStart('\0');
                // Each byte becomes two uppercase hex digits, e.g. 0,26,43,60,77,94 gives
                // "00-1A-2B-3C-4D-5E".
                device.MAC  = data[15].ToString("X2") + "-" + data[16].ToString("X2") + "-" + data[17].ToString("X2") + "-" + data[18].ToString("X2") + "-" + data[19].ToString("X2") + "-" + data[20].ToString("X2");
                device.IP = Convert.ToString(data[21]) + "." + Convert.ToString(data[22]) + "." + Convert.ToString(data[23]) + "." + Convert.ToString(data[24]);
                device.CON = condevice;
                
                devices.Add(device);
            }
            return devices;
        }


    }
}
