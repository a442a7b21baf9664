/*
 * A ManagerBase subclass with fixed behaviour: reads report zero bytes, the device list is null,
 * the connection state is always false, the other overrides do nothing, and Release calls
 * Disconnect.
 */
using PortLib.Port;

namespace PortLib.Port.Ble
{
    public class ManagerBleIOs : ManagerBase
    {

        public override void Release()
        {
            Disconnect();
        }

        public override int PortRead(ref byte[] a)
        {
            return 0;
        }

        public override void SetupUpdate(bool write)
        {

        }

        public override string[] GetDevices()
        {
            // Null, not an empty array, is what callers receive.
            return null;
        }

        public override void SetSelect(int n)
        {

        }

        public override void Connect()
        {

        }

        public override void Disconnect()
        {

        }

        public override bool IsConnected()
        {
            return false;
        }

        public override void Scan(bool onOff)
        {

        }

        public override void PortWrite(byte[] a)
        {
        }


    }
}
