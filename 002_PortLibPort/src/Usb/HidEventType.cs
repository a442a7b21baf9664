/*
 * Numbers HID events: the first six run from 1 to 6, and RECEIVED is fixed at 10.
 */
namespace PortLib.Port.Usb
{
    public enum HidEventType
    {
        HID_EVENT_SCAN_START = 1,
        HID_EVENT_SCAN_UPDATE,
        HID_EVENT_SCAN_STOP,
        HID_EVENT_SCAN_DONE,
        HID_EVENT_CONNECTED,
        HID_EVENT_DISCONNECTED,
        HID_EVENT_RECEIVED = 10
    }
}
