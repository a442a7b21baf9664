/*
 * Base for the per-transport managers. It stores the event sink, the data stream and a selected
 * device index for subclasses to read. It also supplies do-nothing defaults for device listing,
 * configuration, reading and setup, so each transport overrides only what it supports.
 */
namespace PortLib.Port
{
    public abstract class ManagerBase
    {
        protected IPortEvent mEvent;
        protected IPortStream mStream;
        /// <summary>
        /// Stays -1 until SetSelect assigns an index.
        /// </summary>
        protected int mSelect = -1;

        protected ManagerBase()
        {
        }

        public void SetEvent(IPortEvent ev)
        {
            mEvent = ev;
        }

        public void SetStream(IPortStream ps)
        {
            mStream = ps;
        }

        public virtual string[] GetDevices()
        {
            return null;
        }

        public virtual void SetSelect(int n)
        {
            mSelect = n;
        }

        public virtual int GetSelect()
        {
            return mSelect;
        }

        public virtual bool Config(object obj)
        {
            return true;
        }

        public virtual int PortRead(ref byte[] a)
        {
            return 0;
        }

        public abstract void Connect();
        public abstract void Disconnect();
        public abstract bool IsConnected();
        public abstract void Scan(bool onOff);
        public abstract void PortWrite(byte[] a);
        public abstract void Release();

        public virtual void SetupUpdate(bool write)
        {
        }
    }
}
