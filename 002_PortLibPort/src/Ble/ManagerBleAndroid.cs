/*
 * A ManagerBase subclass whose overrides all return fixed answers: PortRead reports zero bytes and
 * leaves the buffer alone, GetDevices yields null, IsConnected is false, and the remaining
 * overrides return without acting. Release goes through Disconnect, so any teardown placed in
 * Disconnect also runs on release.
 */
using PortLib.Port;

namespace PortLib.Port.Ble
{
    public class ManagerBleAndroid : ManagerBase
    {
        private bool mIsConnected = false;
        private bool mIsCharWriteDone = false;

        public override void Release()
        {
            Disconnect();
        }

        private const bool DEBUG = false;
        private const bool DEBUG_BLE = false;
        private const string TAG = "ManagerBle";

        private const int BLE_DATA_SIZE = 20;
        private const int BLE_WRITE_DELAY = 120;

        public const int REQUEST_ENABLE_BT = 10000;

        private const string UUID_UART_SERVICE = "0000ffe0-0000-1000-8000-00805f9b34fb";
        private const string UUID_UART_TX_CHARACT = "0000ffe1-0000-1000-8000-00805f9b34fb";
        /// <summary>
        /// The RX characteristic string equals the TX one, so a lookup by either name resolves to
        /// the same characteristic.
        /// </summary>
        private const string UUID_UART_RX_CHARACT = "0000ffe1-0000-1000-8000-00805f9b34fb";
        private const string UUID_UART_TX_DESCRIPT = "00002901-0000-1000-8000-00805f9b34fb";
        private const string UUID_UART_RX_DESCRIPT = "00002902-0000-1000-8000-00805f9b34fb";

        public const int MSG_BLE_DEVICE_UPDATE = 20003;
        public const int MSG_BLE_SERVICE_UPDATE = 20004;
        public const int MSG_BLE_CHARACTER_UPDATE = 20005;
        public const int MSG_BLE_DESCRIPTOR_UPDATE = 20006;

        private const bool USE_BLE_PACKAGE = false;
        private const bool USE_BLE_LOCK_UNLOCK = true;

        private const int BUFFER_SIZE = 1024;

        /// <summary>
        /// Lower-case setupUpdate is a different method from the SetupUpdate override below,
        /// because C# names are case-sensitive; calls made through ManagerBase reach only the
        /// override.
        /// </summary>
        public void setupUpdate(bool write)
        {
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
            // Callers get null here, not an empty array, and must check for it.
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
