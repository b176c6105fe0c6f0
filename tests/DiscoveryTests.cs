/*
 * Checks that NorvavanConDevices' broadcast on the probe port finds one CON2 and one CON5
 * ConDeviceStub, each answering its own probe letter with a 25-byte reply, and ignores a third
 * socket on the same port that answers every datagram with 24 zero bytes.
 */
using System.Collections;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Common.ConDevices;
using Stubs;
using Xunit;

namespace Norvavan.Tests
{
    /// <summary>
    /// Broadcasts: runs only inside the network namespace that test.sh makes.
    /// </summary>
    public class DiscoveryTests
    {
        [Fact]
        public void FindsBothFamiliesAndDropsShortReplies()
        {
            using (ConDeviceStub con2 = DeviceTests.StartStandIn("CON2", "127.0.0.2"))
            using (ConDeviceStub con5 = DeviceTests.StartStandIn("CON5", "127.0.0.1"))
            using (UdpClient shortReplier = new UdpClient())
            {
                // ReuseAddress lets this socket bind port 9760 beside both devices' UDP sockets,
                // which set it too.
                shortReplier.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
                shortReplier.Client.Bind(new IPEndPoint(IPAddress.Any, ConDeviceStub.Port));
                // The thread ends when the using block closes the socket and Receive throws.
                new Thread(() =>
                {
                    try
                    {
                        while (true)
                        {
                            IPEndPoint sender = new IPEndPoint(IPAddress.Any, 0);
                            shortReplier.Receive(ref sender);
                            // One byte short of a device's 15 + 6 + 4 reply.
                            shortReplier.Send(new byte[24], 24, sender);
                        }
                    }
                    catch (SocketException) { }
                    catch (System.ObjectDisposedException) { }
                }) { IsBackground = true }.Start();

                ArrayList found = new NorvavanConDevices(IPAddress.Loopback, ConDeviceStub.Port).findAllDevicesOnPort();

                // Replies arrive in any order, so sorting by CON puts the CON2 first.
                ConDevice[] devices = found.Cast<ConDevice>().OrderBy(d => d.CON).ToArray();
                Assert.Equal(2, devices.Length);
                Assert.Equal("CON2", devices[0].CON);
                Assert.Equal("CON2 STAND-IN", devices[0].BIOS);
                // Family code 1 and last address octet 2.
                Assert.Equal("0A-1B-2C-3D-01-02", devices[0].MAC);
                Assert.Equal("127.0.0.2", devices[0].IP);
                Assert.Equal("CON5", devices[1].CON);
                Assert.Equal("CON5 STAND-IN", devices[1].BIOS);
                Assert.Equal("0A-1B-2C-3D-02-01", devices[1].MAC);
                Assert.Equal("127.0.0.1", devices[1].IP);
            }
        }
    }
}
