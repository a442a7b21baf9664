/*
 * Listener for port data; PortBle.SendData passes each outgoing buffer to OnSended.
 */
namespace PortLib.Port
{
    public interface IPortStream
    {
        void OnReceive(byte[] data);
        void OnSended(byte[] data);
    }
}
