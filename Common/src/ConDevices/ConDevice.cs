/*
 * Plain record of one discovered device: BIOS text, MAC, IPv4 address and probe label.
 */
using System;

namespace Common.ConDevices
{
    public class ConDevice
    {
        public String BIOS { get; set; }
        public String MAC { get; set; }
        public String IP { get; set; } 
        public String CON { get; set; } 	
    }
}
