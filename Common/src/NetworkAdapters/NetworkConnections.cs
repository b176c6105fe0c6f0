/*
 * Reports the host's network interfaces through System.Net.NetworkInformation.
 * printNetworkInterfaces writes every interface as up or down, and lists IPv4 unicast addresses
 * for the ones that are up. getUpInterfaces returns those same IPv4 addresses as a list. Neither
 * method keeps any state between calls.
 */
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using System.Collections;
using System.Collections.Generic;

namespace Common.NetworkAdapters
{
    public class NetworkConnections
    {
        public void printNetworkInterfaces(TextWriter outStream)
        {
            foreach (NetworkInterface i in NetworkInterface.GetAllNetworkInterfaces())
            {

                if (i.OperationalStatus == OperationalStatus.Up)
                {
                    outStream.WriteLine("up -> {0}", i.Description);
                    foreach (UnicastIPAddressInformation addr in i.GetIPProperties().UnicastAddresses)
                    {
                        // Only IPv4 addresses are written, so IPv6 entries on the same interface
                        // are skipped.
                        if (addr.Address.AddressFamily == AddressFamily.InterNetwork)
                        {
                            outStream.WriteLine("\tip -> {0}", addr.Address.ToString());
                        }
                    }
                }
                else
                {
                    outStream.WriteLine("down -> {0}", i.Description);
                }
            }
        }

        public IList<IPAddress> getUpInterfaces()
        {
            List<IPAddress> results = new List<IPAddress>();
            foreach (NetworkInterface i in NetworkInterface.GetAllNetworkInterfaces())
            {

                if (i.OperationalStatus == OperationalStatus.Up)
                {
                    foreach (UnicastIPAddressInformation addr in i.GetIPProperties().UnicastAddresses)
                    {
                        if (addr.Address.AddressFamily == AddressFamily.InterNetwork)
                        {
                            // Inserting at index 0 reverses enumeration order, e.g. addresses
                            // found as A then B come back as [B, A]; if no up interface has IPv4,
                            // the list is empty.
                            results.Insert(0, addr.Address);
                        }
                    }
                }
            }
            return results;
        }
    }
}
