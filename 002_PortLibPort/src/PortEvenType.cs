/*
 * Lists the events a port reports through IPortEvent, covering power, scanning, configuration,
 * connection, discovery results and plain messages.
 */
namespace PortLib.Port
{
    public enum PortEvenType
    {
        PORT_EVENT_ERROR = -1,
        /// <summary>
        /// ERROR is pinned to -1, so this member is 0 and the rest count up from it: POWER_OFF is
        /// 1. Adding a member in the middle shifts every later value.
        /// </summary>
        PORT_EVENT_UNKNOW,

        PORT_EVENT_POWER_OFF,
        PORT_EVENT_POWER_ON,


        PORT_EVENT_SCAN_START,
        PORT_EVENT_SCANNING,
        PORT_EVENT_SCAN_UPDATE,
        PORT_EVENT_SCAN_FAILED,
        PORT_EVENT_SCAN_DONE,

        PORT_EVENT_CONFIG,

        PORT_EVENT_CONNECTING,
        PORT_EVENT_CONNECTED,
        PORT_EVENT_CONNECT_FAILED,

        PORT_EVENT_DISCONNECTING,
        PORT_EVENT_DISCONNECTED,
        PORT_EVENT_DISCONNECT_FAILED,

        PORT_EVENT_FIND_DEVICE,
        PORT_EVENT_NO_DEVICE,
        PORT_EVENT_FIND_SERVICE,
        PORT_EVENT_NO_SERVICE,
        PORT_EVENT_FIND_CHARACTER,
        PORT_EVENT_NO_CHARACTER,
        PORT_EVENT_NOTIFY_CHARACTER,

        PORT_EVENT_MESSAGE
    }
}
