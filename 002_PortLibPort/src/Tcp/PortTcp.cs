/*
 * Exposes a TCP port by delegating to a ManagerTcp it creates: listeners, connect, disconnect,
 * sending, connection state and the host and port settings all pass through to the manager, and no
 * socket is held here. SendData reports the bytes to mStream.OnSended after handing them to the
 * manager, whether or not the write reached the host.
 */
using System;

namespace PortLib.Port.Tcp
{
    public class PortTcp : PortBase, CommLib.comm.ISettingEvent
    {
        private const bool DEBUG = false;
        private const bool DEBUG_THIS = false;
        private const string TAG = "PortTCP";
        private ManagerTcp manager;

        //***********************************************************************
        public PortTcp(object context) : base(context)
        {
            mType = EPortType.PORT_TYPE_TCP;
            mName = "TCP";
            // The manager starts with its default host and port until config or OnSetupUpdate
            // changes them.
            manager = new ManagerTcp(context);
        }
        ~PortTcp()
        {
            Release();
        }
        //=======================================================================
        // 继承函数
        public override ManagerBase GetManager()
        {
            return manager;
        }
        public override void SetEvent(IPortEvent e)
        {
            mEvent = e;
            manager.SetEvent(e);
        }
        public override void SetStream(IPortStream stream)
        {
        	base.SetStream(stream);
            mStream = stream;
            manager.SetStream(stream);
        }
        //------------------------------------------------------------------
        // 配置主机和端口
        public void config(string host, int port)
        {
            manager.SetHost(host);
            manager.SetPort(port);
            // The event listener is passed on again; the new host and port are used at the next
            // Connect, since the reader thread reads them when connecting.
            manager.SetEvent(mEvent);
        }
        //------------------------------------------------------------------
        public override void Release()
        {
            // Only disconnects; the manager keeps its own event and stream listeners.
            Disconnect();
            mEvent = null;
        }
        //------------------------------------------------------------------
        public override void Connect()
        {
        	manager?.Connect();
        }
        //------------------------------------------------------------------
        // 断开连接
        public override void Disconnect()
        {
        	manager?.Disconnect();
        }
        //------------------------------------------------------------------
	    // 数据发送
        public override void SendData(byte[] data)
        {
       		if (manager != null)
       		{
           		manager.PortWrite(data);
           		// Called even when nothing is connected, because ManagerTcp.PortWrite drops such
           		// data without any sign.
           		mStream?.OnSended(data);
          	}
        }

        public override void Init(object activity){}

        public override bool IsConnected()
        {
            if (manager != null)
            {
                return manager.IsConnected();
            }
            return false;
        }
        //------------------------------------------------------------------
        // 参数保存到文件
        public override void SetupUpdate(bool write)
        {
            // 读写所有参数
            CommLib.comm.SetupReadWrite rw = new CommLib.comm.SetupReadWrite(write, GetPortType().ToString());
            rw.ReadWrite<PortTcp>("@", this);
            // 这时候，该项目一切数据就传过来了。
            // 在这里，之后可以根据某个参数数据，更新其他牵扯数据
        }
        public override void OnSetupUpdate(CommLib.comm.SetupReadWrite s)
        {
            // The manager's current values serve as defaults and the results go back to it, so
            // host and port are kept only in the manager.
            String host = manager.GetHost();
            int    port = manager.GetPort();
            host   = s.ReadWrite<string>("host", host);
            port   = s.ReadWrite<int>("port", port);
            manager.SetHost(host);
            manager.SetPort(port);
        }
    }
}
