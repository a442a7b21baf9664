/*
 * Wraps a ManagerUdp as the UDP port. It names itself UDP and forwards the event and stream sinks,
 * and the connect, send and status calls, to the manager. It also moves the host and port between
 * the manager and the setup store.
 */
using System.Text;
using CommLib.comm;

namespace PortLib.Port.Udp
{
    public class PortUdp : PortBase
    {
        private const bool DEBUG = false;
        private const bool DEBUG_THIS = false;
        private const string TAG = "PortUdp";

        private ManagerUdp manager;

        public PortUdp(object context) : base(context)
        {
            mType = EPortType.PORT_TYPE_UDP;
            mName = "UDP";
            manager = new ManagerUdp(context);
        }

        ~PortUdp()
        {
            Release();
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

        public override void SetStream(IPortStream stream)
        {
            base.SetStream(stream);
            manager?.SetStream(stream);
        }

        public override void Init(object activity)
        {
            SetupUpdate(false);
        }

        public void Config(string host, int port)
        {
            manager.SetHost(host);
            manager.SetPort(port);
            // Pushes this port's current event sink to the manager, so the manager reports to the
            // same sink as the port.
            manager.SetEvent(mEvent);
        }

        /// <summary>
        /// After release the manager reference is null; Disconnect and SetStream tolerate that.
        /// </summary>
        public override void Release()
        {
            Disconnect();
            mEvent = null;
            if (manager != null)
            {
                manager.Release();
                manager = null;
            }
        }

        public override void Connect()
        {
            manager.Connect();
        }

        public override void Disconnect()
        {
            manager?.Disconnect();
        }

        public override void SendData(byte[] data)
        {
            // The manager swallows send errors, so OnSended is raised after every call whether or
            // not a datagram went out.
            manager.PortWrite(data);
            mStream?.OnSended(data);
        }

        public override bool IsConnected()
        {
            return manager.IsConnected();
        }

        public override void SetupUpdate(bool write)
        {
            var set = new SetupReadWrite(write, GetPortType().ToString());
            set.ReadWrite("@", this);
        }

        public override void OnSetupUpdate(SetupReadWrite s)
        {
            // Host and port are read from the manager, passed through the store's ReadWrite, and
            // the results are set back on the manager.
            var host = manager.GetHost();
            var port = manager.GetPort();

            host = s.ReadWrite("host", host);
            port = s.ReadWrite("port", port);

            manager.SetHost(host);
            manager.SetPort(port);
        }

        public override string ToString()
        {
            var sb = new StringBuilder("PortUdp{");
            sb.Append("manager="); sb.Append(manager?.ToString());
            sb.Append("}");
            return sb.ToString();
        }
    }
}
