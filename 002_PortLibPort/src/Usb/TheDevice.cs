/*
 * Holds the USB vendor and product IDs and a HID usage page and usage ID.
 */
using System;

namespace PortLib.Port.Usb
{
    static class TheDevice
    {
        public const UInt16 VID = 0x5483;
        public const UInt16 PID = 0x5755;
        public const UInt16 USAGE_PAGE = 0x008C;
        public const UInt16 USAGE_ID = 0x0001;
    }
}
