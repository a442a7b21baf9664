/*
 * Abstract port, of which PortManager holds one per transport. Each subclass sets its type and
 * name in its constructor, forwards the event and stream sinks to its manager, and routes connect,
 * send and setup calls to it.
 */
using System.Threading;
using CommLib.comm;

namespace PortLib.Port
{
    public abstract class PortBase : ISettingEvent
    {
        protected EPortType mType;
        protected IPortEvent mEvent;
        protected IPortStream mStream;
        protected string mName = "PortBase";

        /// <summary>
        /// The context argument is not used here; the type stays UART until a subclass overwrites
        /// it.
        /// </summary>
        protected PortBase(object context)
        {
            mType = EPortType.PORT_TYPE_UART;
        }

        public EPortType GetPortType()
        {
            return mType;
        }

        public string GetName()
        {
            return mName;
        }

        public virtual void SetEvent(IPortEvent e)
        {
            mEvent = e;
        }

        public virtual void SetStream(IPortStream stream)
        {
            mStream = stream;
        }

        public virtual string[] GetDevices()
        {
            return null;
        }

        public abstract ManagerBase GetManager();

        public virtual void Init(object activity)
        {
        }

        public abstract void Connect();
        public abstract void Disconnect();
        public abstract bool IsConnected();
        public abstract void Release();
        public abstract void SendData(byte[] data);

        /// <summary>
        /// Blocks the calling thread for 300 ms.
        /// </summary>
        public static void WaitTime()
        {
            Thread.Sleep(300);
        }

        public abstract void SetupUpdate(bool write);

        public abstract void OnSetupUpdate(SetupReadWrite s);
    }
}
