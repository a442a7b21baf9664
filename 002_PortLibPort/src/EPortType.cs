/*
 * Tags which transport a port uses; PortBle sets PORT_TYPE_BLE.
 */
namespace PortLib.Port
{
    public enum EPortType
    {
        PORT_TYPE_UART,
        PORT_TYPE_BLE,
        PORT_TYPE_UDP,
        PORT_TYPE_TCP,
        PORT_TYPE_USB
    }
}
