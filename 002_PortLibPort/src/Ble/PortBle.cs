/*
 * Adapts a BLE manager object to PortBase by forwarding connect, disconnect, send and release
 * calls to it. Event and stream listeners are kept the same on both objects. Init restores the
 * saved device address, configures the manager and, only if configuration succeeds, disconnects
 * and starts a scan. SetupUpdate keeps the address in preferences under a single key.
 */
using PortLib.Port;

namespace PortLib.Port.Ble
{

    public class PortBle : PortBase
    {

        private const bool DEBUG = false;
        private const bool DEBUG_BLE = false;
        private const string TAG = "PortBLE";

        private ManagerBle manager;

        public PortBle(object context) : base(context)
        {
            mType = EPortType.PORT_TYPE_BLE;
            mName = "PortBle";
            manager = new ManagerBle(context);
        }

        public override ManagerBase GetManager()
        {
            return manager;
        }

        public override void SetEvent(IPortEvent e)
        {
            base.SetEvent(e);
            manager.SetEvent(e);
        }

        public override void SetStream(IPortStream e)
        {
            base.SetStream(e);
            manager.SetStream(e);
        }

        /// <summary>
        /// Listeners are copied from the base fields first, so events raised during configuration
        /// and scanning reach them. SetupUpdate(false) runs before Config, so the stored address is
        /// already set when scanning begins.
        /// </summary>
        public override void Init(object activity)
        {
            manager.SetEvent(mEvent);
            manager.SetStream(mStream);
            SetupUpdate(false);
            if (manager.Config(activity))
            {
                manager.Disconnect();
                manager.Scan(true);
            }
        }

        public override void Connect()
        {
            manager.Connect();
        }

        public override void Disconnect()
        {
            manager.Disconnect();
        }

        public override bool IsConnected()
        {
            // Release sets manager to null, so afterwards this returns false instead of throwing.
            return manager != null && manager.IsConnected();
        }

        public override void Release()
        {
            if (manager != null)
            {
                manager.Release();
                manager = null;
            }
        }

        public override void SendData(byte[] data)
        {
            if (manager != null)
            {
                manager.PortWrite(data);
            }
            // OnSended fires whether or not a manager remains, so a send after Release still
            // reaches the stream listener.
            if (mStream != null)
            {
                mStream.OnSended(data);
            }
        }


        public override void SetupUpdate(bool write)
        {
            if (write)
            {
                CommLib.comm.Preferences.Set<string>("ble_address", manager.GetDeviceAddress());
            }
            else
            {
                // The manager's current address is the default, so with nothing stored the address
                // stays unchanged.
                string s = CommLib.comm.Preferences.Get<string>("ble_address", manager.GetDeviceAddress());
                manager.SetDeviceAddress(s);
            }
        }

        public override void OnSetupUpdate(CommLib.comm.SetupReadWrite s)
        {
            string v = manager.GetDeviceAddress();
        }


    }
}
