/*
 * Runs one active transport out of a fixed set of ports, one per transport type, all created in
 * the constructor. The stored device type picks the port that Connect, Disconnect, IsConnected,
 * PortWrite, Scan and GetDevices forward to, and SetType changes it. Event and stream sinks, and
 * setup loading or saving, go out to every port. Typed getters hand out each port's own manager
 * for transport-specific settings.
 */
using System.Collections.Generic;
using System.Linq;
using CommLib.comm;
using PortLib.Port.Ble;
using PortLib.Port.Tcp;
using PortLib.Port.Udp;
using PortLib.Port.Uart;
using PortLib.Port.Usb;

namespace PortLib.Port
{
    public class PortManager : ManagerBase
    {
        public bool Auto { get; set; }
        public bool IsBusy { get; set; }
        private const bool DEBUG = false;
        private EPortType _deviceType;
        private readonly List<PortBase> _list = new List<PortBase>();

        /// <summary>
        /// The context goes to each port constructor; the type passed here only selects the active
        /// port, and all five ports are always built.
        /// </summary>
        public PortManager(object context, EPortType type)
        {
            _deviceType = type;
            _list.Add(new PortUart(context));
            _list.Add(new PortBle(context));
            _list.Add(new PortUdp(context));
            _list.Add(new PortTcp(context));
            _list.Add(new PortUsb(context));
        }

        public void SetType(EPortType type)
        {
            // For each port of another type, the connection check asks the active port through
            // this.IsConnected, not e, so the other ports are disconnected only while the active
            // one is connected.
            foreach (PortBase e in _list.Where(e => e.GetPortType() != type))
            {
                if (IsConnected())
                {
                    e.Disconnect();
                }
            }

            // Selecting the type that is already active stops here and keeps its connection.
            if (_deviceType == type) return;

            if (IsConnected()) Disconnect();
            _deviceType = type;
        }

        public EPortType GetPortType()
        {
            return _deviceType;
        }

        public PortBase GetPort()
        {
            return GetPort(_deviceType);
        }

        /// <summary>
        /// Returns the first port whose type matches, or null when none does.
        /// </summary>
        public PortBase GetPort(EPortType type)
        {
            foreach (PortBase e in _list)
            {
                if (e.GetPortType() == type)
                    return e;
            }

            return null;
        }

        public void SetPortEvent(IPortEvent ev)
        {
            foreach (PortBase e in _list)
            {
                e.SetEvent(ev);
            }
        }

        public void SetPortStream(IPortStream ev)
        {
            foreach (PortBase e in _list)
            {
                e.SetStream(ev);
            }
        }

        public ManagerBle GetBleManager()
        {
            // Each typed getter casts the port and its manager to the concrete classes; for USB
            // the manager is a ManagerUsbHid, which derives from ManagerUsb.
            var port = (PortBle) GetPort(EPortType.PORT_TYPE_BLE);
            return (ManagerBle) port.GetManager();
        }

        public ManagerUdp GetUdpManager()
        {
            var port = (PortUdp) GetPort(EPortType.PORT_TYPE_UDP);
            return (ManagerUdp) port.GetManager();
        }

        public ManagerTcp GetTcpManager()
        {
            var port = (PortTcp) GetPort(EPortType.PORT_TYPE_TCP);
            return (ManagerTcp) port.GetManager();
        }

        public ManagerUart GetUartManager()
        {
            var port = (PortUart) GetPort(EPortType.PORT_TYPE_UART);
            return (ManagerUart) port.GetManager();
        }

        public ManagerUsb GetUsbManager()
        {
            var port = (PortUsb) GetPort(EPortType.PORT_TYPE_USB);
            return (ManagerUsb) port.GetManager();
        }

        public override void Connect()
        {
            GetPort().Connect();
        }

        public override void Disconnect()
        {
            GetPort().Disconnect();
        }

        public override bool IsConnected()
        {
            return GetPort().IsConnected();
        }

        public override void PortWrite(byte[] a)
        {
            GetPort().SendData(a);
        }

        public override void SetupUpdate(bool write)
        {
            // The runtime type's full name is passed as the section name.
            var set = new SetupReadWrite(write, GetType().ToString());
            set.ReadWrite("@", this);
        }

        public void OnSetupUpdate(SetupReadWrite set)
        {
            // The type is stored as an int; ReadWrite takes the current value, and its result
            // replaces the field.
            var vt = (int) _deviceType;
            vt = set.ReadWrite("type", vt);
            _deviceType = (EPortType) vt;
            Auto = set.ReadWrite("AutoConnect", Auto);

            // Push and Pop bracket each port's call so that its keys sit under that port's name,
            // such as UDP; they must stay paired.
            foreach (PortBase e in _list)
            {
                set.Push(e.GetName());
                e.OnSetupUpdate(set);
                set.Pop();
            }
        }

        public override void Scan(bool onOff)
        {
            GetPort().GetManager().Scan(onOff);
        }

        /// <summary>
        /// Only disconnects each port; the ports and their managers are not released and can
        /// connect again.
        /// </summary>
        public override void Release()
        {
            foreach (PortBase e in _list)
            {
                e.Disconnect();
            }
        }

        public override string[] GetDevices()
        {
            return GetPort().GetManager().GetDevices();
        }
    }
}
