using System;
using System.Net;
using Common.ConDevices;
using Common.NetworkAdapters;

namespace Common.Example
{
    class Program
    {
        /// <summary>
        /// Prints the network interfaces, then the CON2 and CON5 devices that answer the probes
        /// broadcast from each up IPv4 address on port 9760.
        /// </summary>
        static void Main()
        {
            NetworkConnections connections = new NetworkConnections();
            connections.printNetworkInterfaces(Console.Out);
            foreach (IPAddress address in connections.getUpInterfaces())
            {
                Console.WriteLine("devices from {0}:", address);
                foreach (ConDevice device in new NorvavanConDevices(address, 9760).findAllDevicesOnPort())
                {
                    Console.WriteLine("\t{0}\t{1}\t{2}\t{3}", device.CON, device.BIOS, device.MAC, device.IP);
                }
            }
        }
    }
}
