/*
 * Receives port state changes with port type, event kind, device and text.
 */
namespace PortLib.Port
{
    public interface IPortEvent
    {

        void OnPortEvent(EPortType type, PortEvenType param, object device, string message);
    }
}
