// STAND-IN FOR THE DEVICE: this is not a CON2 or CON5 device nor its firmware. It is a plain
// stand-in that keeps one device's configuration and password in memory and answers what the
// program's Fonksiyonlar (TCP) and Common's NorvavanConDevices (UDP) send, so that their jobs can
// run where no device can be had.
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Stubs
{
    public class ConDeviceStub : IDisposable
    {
        /// <summary>
        /// The configuration port (TCP) and the probe port (UDP).
        /// </summary>
        public const int Port = 9760;

        private readonly string family;
        private readonly byte familyCode;
        private readonly int frameLength;
        private readonly IPAddress address;

        /// <summary>
        /// The configuration at the offsets of the frames: bytes 6 to 89 are used.
        /// </summary>
        private readonly byte[] config = new byte[90];

        private byte[] password = BitConverter.GetBytes(0);
        private readonly object gate = new object();
        private TcpListener listener;
        private UdpClient udp;
        private volatile bool running;

        /// <summary>
        /// A CON2 or CON5 whose TCP port is bound to address, which is also its configured IP.
        /// </summary>
        public ConDeviceStub(string family, IPAddress address)
        {
            if (family != "CON2" && family != "CON5")
            {
                throw new ArgumentException("family must be CON2 or CON5: " + family);
            }
            this.family = family;
            this.address = address;
            familyCode = (byte)(family == "CON2" ? 1 : 2);
            frameLength = family == "CON2" ? 55 : 90;

            byte[] ip = address.GetAddressBytes();
            Array.Copy(ip, 0, config, 6, 4);
            SetAddress(10, 255, 255, 255, 0);
            SetAddress(14, ip[0], ip[1], ip[2], 1);
            SetAddress(18, ip[0], ip[1], ip[2], 1);
            Encoding.ASCII.GetBytes(family + " STAND-IN").CopyTo(config, 26);
            config[42] = 1;
            new byte[] { 0x0A, 0x1B, 0x2C, 0x3D, familyCode, ip[3] }.CopyTo(config, 43);
            config[49] = 9;
            config[50] = 8;
            config[51] = 0;
            config[52] = 1;
            SetNumber(53, 4001);
            if (family == "CON5")
            {
                config[55] = 10;
                config[56] = 20;
                SetNumber(57, 1000);
                config[59] = 1;
                for (int i = 0; i < 5; i++)
                {
                    SetAddress(60 + 6 * i, ip[0], ip[1], ip[2], (byte)(100 + i));
                    SetNumber(64 + 6 * i, 5000 + i);
                }
            }
        }

        public static void Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: ConDeviceStub.exe CON2|CON5 IPv4-address");
                Environment.Exit(2);
            }
            ConDeviceStub stub = new ConDeviceStub(args[0], IPAddress.Parse(args[1]));
            stub.Start();
            Console.WriteLine("{0} stand-in on {1}:{2}", args[0], args[1], Port);
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start()
        {
            listener = new TcpListener(address, Port);
            listener.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            listener.Start();
            udp = new UdpClient();
            udp.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            udp.Client.Bind(new IPEndPoint(IPAddress.Any, Port));
            running = true;
            new Thread(ServeTcp) { IsBackground = true }.Start();
            new Thread(ServeUdp) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            running = false;
            listener.Stop();
            udp.Close();
        }

        private void SetAddress(int offset, byte a, byte b, byte c, byte d)
        {
            config[offset] = a;
            config[offset + 1] = b;
            config[offset + 2] = c;
            config[offset + 3] = d;
        }

        private void SetNumber(int offset, int value)
        {
            config[offset] = (byte)(value >> 8);
            config[offset + 1] = (byte)value;
        }

        private void ServeTcp()
        {
            while (running)
            {
                try
                {
                    using (TcpClient client = listener.AcceptTcpClient())
                    {
                        Answer(client.Client);
                    }
                }
                catch (Exception)
                {
                    // The listener was stopped, or the client went away mid-request.
                }
            }
        }

        /// <summary>
        /// One request per connection. A request is 190, a command, 4 password bytes and the rest
        /// of its frame, sent in one write, so it is read until a pause or 90 bytes.
        /// </summary>
        private void Answer(Socket socket)
        {
            byte[] request = new byte[90];
            int count = 0;
            do
            {
                int n = socket.Receive(request, count, request.Length - count, SocketFlags.None);
                if (n == 0)
                {
                    break;
                }
                count += n;
            }
            while (count < request.Length && socket.Poll(100000, SelectMode.SelectRead));

            byte[] refusal = new byte[] { 190, 99, familyCode };
            lock (gate)
            {
                bool passwordMatches = count >= 6 && request[0] == 190
                    && request[2] == password[0] && request[3] == password[1] && request[4] == password[2] && request[5] == password[3];
                if (!passwordMatches)
                {
                    socket.Send(refusal);
                }
                else if (request[1] == 11 && count == frameLength)
                {
                    byte[] reply = new byte[frameLength];
                    reply[0] = 190;
                    reply[1] = 11;
                    Array.Copy(config, 6, reply, 6, frameLength - 6);
                    socket.Send(reply);
                }
                else if (request[1] == 22 && count == frameLength)
                {
                    Array.Copy(request, 6, config, 6, frameLength - 6);
                    socket.Send(new byte[] { 190, 22 });
                    // The client acknowledges with 100, 22; its content changes nothing.
                    socket.ReceiveTimeout = 2000;
                    socket.Receive(new byte[2]);
                }
                else if (request[1] == 33 && count >= 10)
                {
                    password = new byte[] { request[6], request[7], request[8], request[9] };
                    socket.Send(new byte[] { 190, 99, 5 });
                }
                else
                {
                    socket.Send(refusal);
                }
            }
        }

        /// <summary>
        /// Answers this family's probe ("D" for a CON2, "E" for a CON5) with 15 bytes of firmware
        /// text, the 6 MAC bytes and the 4 bytes of the configured IP address.
        /// </summary>
        private void ServeUdp()
        {
            string probe = family == "CON2" ? "D" : "E";
            while (running)
            {
                try
                {
                    IPEndPoint sender = new IPEndPoint(IPAddress.Any, 0);
                    byte[] data = udp.Receive(ref sender);
                    if (Encoding.ASCII.GetString(data) != probe)
                    {
                        continue;
                    }
                    byte[] reply = new byte[25];
                    lock (gate)
                    {
                        Array.Copy(config, 26, reply, 0, 15);
                        Array.Copy(config, 43, reply, 15, 6);
                        Array.Copy(config, 6, reply, 21, 4);
                    }
                    udp.Send(reply, reply.Length, sender);
                }
                catch (Exception)
                {
                    // The socket was closed.
                }
            }
        }
    }
}
