/*
 * Exposes a serial port by keeping a device index and baud rate and delegating the rest to a
 * ManagerUart_UWP it creates. Config turns the index into a device name from the manager's list
 * and configures the manager with it; Connect opens only when the manager reports closed and then
 * passes the stream listener again. Settings load and save only the index and the baud rate. After
 * Release the manager field is null, and SendData checks for that.
 */
using System.Threading;

namespace PortLib.Port.Uart
{
    public class PortUart : PortBase
    {
		private const bool DEBUG      = false;
        private const bool DEBUG_UART = false;
		private const string TAG      = "PortUART";

        private const int DEFAULT_BAUDRATE = 115200;

        private ManagerUart    manager;

        /// <summary>
        /// An index into the manager's device list, not a device name; Config resolves it to a
        /// name.
        /// </summary>
        private int mPort;
        private int mBaudrate;
        public object getDevices;
        //***********************************************************************
        // PortUart构造和析构
        //
        public PortUart(object context) : base(context)
        {
            mType = EPortType.PORT_TYPE_UART;
            mName = "UART";

            mBaudrate     = DEFAULT_BAUDRATE;
            mPort         = 0;
            // Always a ManagerUart_UWP.
            manager       = new ManagerUart_UWP(context);
        }
        public void SetPort(int port)
        {
            mPort = port;
        }
        public int GetPort()
        {
            return mPort;
        }
        public void SetBaudrate(int baudrate)
        {
            mBaudrate = baudrate;
        }
        public int GetBaudrate()
        {
            return mBaudrate;
        }
        public override void SetEvent(IPortEvent e)
        {
            base.SetEvent(e);
            manager.SetEvent(e);
        }
        public override void SetStream(IPortStream stream)
        {
        	base.SetStream(stream);
            manager.SetStream(stream);
        }
        ~PortUart()
        {
            Release();
            if (manager != null)
            {
                manager.Release();
                manager = null;
            }
        }
        public override string[] GetDevices()
        {
            return manager.GetDevices();
        }
        public override ManagerBase GetManager()
        {
            return manager;
        }
        /// <summary>
        /// The index picks a port from the manager's device list, and that port's name goes with
        /// the baud rate to the manager's Config, which the next Connect opens.
        /// </summary>
        public void Config(int index, int baudrate)
        {
            mPort = index;
            mBaudrate = baudrate;
            manager.SetSelect(mPort);
            string[] devices = manager.GetDevices();
            // Example: with devices {"COM3","COM5"} and index 1 the manager gets Config("COM5",
            // baudrate, 0); a null list or an index outside it configures nothing, though the
            // index is still stored and selected.
            if (devices != null && mPort >= 0 && mPort < devices.Length)
                manager.Config(devices[mPort], mBaudrate, 0);
        }
        public override void Connect()
        {
            if (!manager.IsConnected())
            {
                manager.Connect();
                // The stream listener is passed to the manager again after opening.
                manager.SetStream(mStream);
            }
        }
        public override void Disconnect()
        {
        	// Only calls the manager when it reports open, so no already-disconnected event is
        	// raised from here.
        	if (manager.IsConnected()) manager.Disconnect();
        }
        public override bool IsConnected()
        {
            return manager.IsConnected();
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
                if (manager.IsConnected()) manager.PortWrite(data);
                // OnSended runs even when the port is closed and nothing was written.
                if (mStream != null) mStream.OnSended(data);
            }
        }
        //=======================================================================
        // 从Port分离出来一个线程模式
        private static void RunReadPolling(object obj)
        {
            byte[] buffer = new byte[1024];
            PortUart port = (PortUart)obj;

            while (Thread.CurrentThread.IsAlive)
            {
                int a = port.manager.PortRead(ref buffer);
                if (a > 0)
                {
                    byte[] data = new byte[a];
                    for (int k = 0; k < a; k++) data[k] = buffer[k];
                    if (port.mStream != null)  port.mStream.OnReceive(data);
                    data = null;
                }
            }
        }
        public override void SetupUpdate(bool write)
        {
            CommLib.comm.SetupReadWrite rw = new CommLib.comm.SetupReadWrite(write, GetPortType().ToString());
            rw.ReadWrite<PortUart>("@", this);
        }
        /// <summary>
        /// Loaded values are only stored here; the manager gets them at the next Config call.
        /// </summary>
        public override void OnSetupUpdate(CommLib.comm.SetupReadWrite s)
        {
            mPort  = s.ReadWrite<int>("port", mPort);
            mBaudrate = s.ReadWrite<int>("baud", mBaudrate);
        }
    }
}
