/*
 * Serial manager that only records its settings: Config keeps the device name and baud rate, while
 * the connection, scan and write calls do nothing.
 */
using System.IO;
using PortLib.Port;

namespace PortLib.Port.Uart
{
    public class ManagerUart : ManagerBase
    {
        private const bool DEBUG = false;
        private const string TAG = "ManagerUart";

        protected int Baudrate;
        protected string Device;

        public ManagerUart(object context)
        {
        }

        /// <summary>
        /// flags is ignored.
        /// </summary>
        public virtual void Config(string device, int baudrate, int flags)
        {
            Device = device;
            Baudrate = baudrate;
        }

        /// <summary>
        /// The device list is reported as null.
        /// </summary>
        public override string[] GetDevices()
        {
            return null;
        }

        public override void SetSelect(int n)
        {
        }

        public override void Release()
        {
        }

        public override void Connect()
        {
        }

        public override void Disconnect()
        {
        }

        /// <summary>
        /// Reports connected even though nothing is opened.
        /// </summary>
        public override bool IsConnected()
        {
            return true;
        }

        public override void Scan(bool onOff)
        {
        }

        public override void PortWrite(byte[] a)
        {
        }

        /// <summary>
        /// No stream is available; callers get null.
        /// </summary>
        public Stream GetStream()
        {
            return null;
        }

        public override void SetupUpdate(bool write)
        {
        }
    }
}
