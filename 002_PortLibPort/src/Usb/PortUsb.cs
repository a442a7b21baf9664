/*
 * USB port that always uses a ManagerUsbHid and forwards device listing, selection, connection,
 * sending, and the event and stream sinks to it. Its setup methods are empty, so Init loads
 * nothing and no USB settings are stored.
 */
using CommLib.comm;

namespace PortLib.Port.Usb
{
    public class PortUsb : PortBase
    {
        private const bool DEBUG = false;
        private const bool DEBUG_USB = false;
        private const string TAG = "PortUSB";

        private ManagerUsb manager;

        public PortUsb(object context) : base(context)
        {
            mType = EPortType.PORT_TYPE_USB;
            mName = "USB";

            manager = new ManagerUsbHid(context);
        }

        ~PortUsb()
        {
            Release();
        }

        /// <summary>
        /// Disconnects first, then releases the manager and drops it; Connect, Disconnect, SendData
        /// and GetDevices check for the null manager afterwards.
        /// </summary>
        public override void Release()
        {
            Disconnect();
            if (manager != null)
            {
                manager.Release();
                manager = null;
            }
        }

        /// <summary>
        /// SetPort and GetPort work on the manager's selected device index.
        /// </summary>
        public void SetPort(int pos)
        {
            manager.SetSelect(pos);
        }

        public int GetPort()
        {
            return manager.GetSelect();
        }

        public override void SetStream(IPortStream stream)
        {
            base.SetStream(stream);
            manager.SetStream(stream);
        }

        public override void SetEvent(IPortEvent e)
        {
            base.SetEvent(e);
            manager.SetEvent(e);
        }

        public override string[] GetDevices()
        {
            return manager?.GetDevices();
        }

        public override ManagerBase GetManager()
        {
            return manager;
        }

        public override void Init(object activity)
        {
            SetupUpdate(false);
        }

        public override void Connect()
        {
            if (manager != null)
            {
                manager.Connect();
            }
        }

        public override void Disconnect()
        {
            if (manager != null)
            {
                manager.Disconnect();
            }
        }

        public override bool IsConnected()
        {
            return manager.IsConnected();
        }

        public override void SendData(byte[] data)
        {
            if (manager != null)
            {
                manager.PortWrite(data);
                // OnSended is raised after the write call returns. ManagerUsbHid swallows write
                // errors, so this fires whether or not the bytes went out.
                mStream?.OnSended(data);
            }
        }

        public override void SetupUpdate(bool write)
        {
            
        }

        public override void OnSetupUpdate(SetupReadWrite s)
        {
        }

        public override string ToString()
        {
            return "PortUSB{}";
        }
    }
}
