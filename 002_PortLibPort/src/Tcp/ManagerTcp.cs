/*
 * Runs one TCP client link to a host and port, with a background reader thread. Connect discards
 * any earlier thread and client, creates an unconnected IPv4 TcpClient and starts ThreadRunRead.
 * That thread does the blocking connect, publishes the NetworkStream in the stream field and hands
 * each received chunk to mStream.OnReceive until the peer closes or the stream fails. PortWrite
 * uses that shared stream field, so writes made before the reader has connected are dropped.
 * Progress and failures go to mEvent as connecting, connected, connect-failed and disconnected
 * events, and nothing is thrown to the caller.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace PortLib.Port.Tcp
{
    public class ManagerTcp : ManagerBase
    {
        private const string TAG = "ManagerTcp";
        private const bool DEBUG = false;
        private const int TCP_BUFFER_SIZE = 32768;
        private static bool DEBUG_THIS  = false;
        // Default host
        private const int DEFAULT_TCP_PORT = 4001;
        private const string DEFAULT_TCP_HOST = "192.168.10.200";
        private TcpClient tcpClient;
        /// <summary>
        /// Null until the reader thread's connect succeeds and again after Disconnect; PortWrite
        /// and the read loop both use it.
        /// </summary>
        NetworkStream stream;
        private Thread mTcpThread;

        //=====================================================================
        private const bool USE_TCP_LOCK_UNLOCK = false;
        // 校准表，用于加密
        private static readonly int[] TabDolock = new int[256]; // placeholder
        private static readonly int[] TabUnlock = new int[256]; // placeholder
        // 数据解密
        private static void Make_dolock(ref byte[] array)
        {
            // Replaces each byte in place with the table entry at that byte's value, 0 to 255; a
            // null array is left as is.
            if (array != null)
            {
                for (int i = 0; i < array.Length; i++)
                {
                    array[i] = (byte)TabDolock[array[i] & 0xff];
                }
            }
        }
        // 数据加密
        private static void Make_unlock(ref byte[] array)
        {
            // The same in-place mapping as Make_dolock, through TabUnlock instead.
            if (array != null)
            {
                for (int i = 0; i < array.Length; i++)
                {
                    array[i] = (byte)TabUnlock[array[i] & 0xff];
                }
            }
        }
        /// <summary>
        /// These defaults match the constructor's; SetHost, SetPort or OnSetupUpdate change them,
        /// and the reader thread reads them at the next connect.
        /// </summary>
        string mHost = DEFAULT_TCP_HOST;
        int mPort   = DEFAULT_TCP_PORT;


        /// <summary>
        /// The context argument is not used.
        /// </summary>
        public ManagerTcp(object context)
        {
            mHost = DEFAULT_TCP_HOST;
            mPort = DEFAULT_TCP_PORT;
        }
        ~ManagerTcp()
        {
            Release();
        }
        public void SetHost(string host)
        {
            mHost = host;
        }
        public string GetHost()
        {
            return mHost;
        }
        public void SetPort(int port)
        {
            mPort = port;
        }
        public int GetPort()
        {
            return mPort;
        }
        // 检查当前连接状态
        public override bool IsConnected()
        {
            // TcpClient.Connected reflects the last socket operation, so it can stay true for a
            // while after the peer has gone.
            if (tcpClient != null)
            {
                return tcpClient.Connected;
            }
            return false;
        }

        // 扫描当前TCP可连接
        public override void Scan(bool onOff)
        {
            // COMMLIB TCP不具备连接获取端口的功能
        }
        //------------------------------------------------------------------
        public override void Release()
        {
            // Disconnect runs first so its disconnected event still reaches the listener before
            // mEvent is cleared.
            Disconnect();
            mEvent = null;
            mStream = null;
        }
        //------------------------------------------------------------------
        public override void Connect()
        {
            //--------------------------------------------------------------
            // 重连
            if (mTcpThread != null)
            {
                if (mTcpThread.IsAlive)
                {
                    // Thread.Abort is not supported on every runtime, so it is guarded as in
                    // Disconnect; closing the client below ends the old read.
                    try
                    {
                        mTcpThread.Abort();
                        mTcpThread.Interrupt();
                    }
                    catch (Exception)
                    {
                    }
                }
                // Cleared whether or not the abort worked, so a new thread is always made below.
                mTcpThread = null;
            }
            if (tcpClient != null)
            {
                tcpClient.Close();
                tcpClient = null;
            }
            //--------------------------------------------------------------

            // 1. 获得HOST TCP句柄
            try
            {
                // Only creates the socket; the connect itself happens on the reader thread, so
                // Connect returns without waiting for the host.
                tcpClient = new TcpClient(AddressFamily.InterNetwork);
            }
            catch (SocketException e)
            {
                mEvent?.OnPortEvent(EPortType.PORT_TYPE_TCP, PortEvenType.PORT_EVENT_CONNECT_FAILED, null, e.Message);
                return;
            }
            catch (Exception e)
            {
                Console.Write(e);
                mEvent?.OnPortEvent(EPortType.PORT_TYPE_TCP, PortEvenType.PORT_EVENT_CONNECT_FAILED, null, e.Message);
                return;
            }

            // Always true here, because the block above set mTcpThread to null.
            if (mTcpThread == null)
            {
                mTcpThread = new Thread(new ParameterizedThreadStart(ThreadRunRead));
                // A background thread, so a link still open does not keep the process alive.
                mTcpThread.IsBackground = true;
                mTcpThread.Name = "TCP Reader";
                mTcpThread.Priority = ThreadPriority.Highest;
            }
            if (mTcpThread != null)
            {
                // The manager is passed as the thread argument because ThreadRunRead is static.
                mTcpThread.Start(this);
            }
            else
            {
                return;
            }
            // Raised after Start, so the reader thread's connected or connect-failed event can
            // reach the listener first.
            mEvent?.OnPortEvent(EPortType.PORT_TYPE_TCP, PortEvenType.PORT_EVENT_CONNECTING, null, "连接中...");
        }
        //------------------------------------------------------------------
        // 断开连接
        public override void Disconnect()
        {
            if (mTcpThread != null)
            {
                if (mTcpThread.IsAlive)
                {	try
                	{
                    	mTcpThread.Abort();
                    	mTcpThread.Interrupt();
                    }
                    catch (Exception)
                    {
                    }
                }
                mTcpThread = null;
            }
            // The stream is closed before the client; either close makes a read still blocked on
            // the reader thread fail, which ends that thread.
            if (stream != null)
            {
                stream.Close();
                stream = null;
            }
            if (tcpClient != null)
            {
                tcpClient.Close();
                tcpClient = null;
            }
           	// Raised on each call, even when nothing was open.
           	mEvent?.OnPortEvent(EPortType.PORT_TYPE_TCP, PortEvenType.PORT_EVENT_DISCONNECTED, null, "断开连接");
        }
        //------------------------------------------------------------------
	    // 数据发送
        public override void PortWrite(byte[] data)
        {
            // Every exception is swallowed, null data included, so the caller never learns that a
            // write failed.
            try	
            {
                IPEndPoint Host = new IPEndPoint(IPAddress.Parse(mHost), mPort);
                // Before the reader thread has connected, the data is dropped with no event.
                if (stream != null)
                {
                    stream.Write(data, 0, data.Length);
                }
            }
            catch (SocketException)
            {
            }
            catch (Exception)
            {
            }
        }
        //------------------------------------------------------------------
        // TCP通讯数据读
        public override int PortRead(ref byte[] a)
        {
        	// Always 0: received data reaches listeners only through mStream.OnReceive on the
        	// reader thread.
        	return 0;
        }
        public override void SetupUpdate(bool write)
        {
            // 读写所有参数
            CommLib.comm.SetupReadWrite rw = new CommLib.comm.SetupReadWrite(write, GetType().ToString());
            rw.ReadWrite<ManagerTcp>("@", this);
            // 这时候，该项目一切数据就传过来了。
            // 在这里，之后可以根据某个参数数据，更新其他牵扯数据         
        }
        /// <summary>
        /// Each ReadWrite gets the current field as its default and the field takes its result, so
        /// reading and writing both leave the fields holding what it returns.
        /// </summary>
        public void OnSetupUpdate(CommLib.comm.SetupReadWrite s)
        {
            mHost = s.ReadWrite<string>("host", mHost);
            mPort = s.ReadWrite<int>("port", mPort);
        }
        //==================================================================
        // 异步进程读
        private static void ThreadRunRead(object obj)
        {
            // One 32768-byte buffer is reused for every read; each chunk is copied out at its
            // exact length, so a 10-byte read hands on a new 10-byte array.
            byte[] r_buf = new byte[TCP_BUFFER_SIZE];

            ManagerTcp manager = (ManagerTcp)obj;
            // Anything not caught inside, such as an IOException from a read on a closed stream,
            // ends the thread with a disconnected event.
            try
            {
                try
                {
                    // IPAddress.Parse takes only a numeric address; a host name throws
                    // FormatException, which the general catch reports as connect-failed.
                    IPAddress HostIp = IPAddress.Parse(manager.mHost);
                    IPEndPoint host = new IPEndPoint(HostIp, manager.mPort);
                    // Blocks this thread until the connect succeeds or fails.
                    manager.tcpClient.Connect(host);
                    manager.stream = manager.tcpClient.GetStream();
                }
                catch (SocketException e)
                {
                    manager.mEvent?.OnPortEvent(EPortType.PORT_TYPE_TCP, PortEvenType.PORT_EVENT_CONNECT_FAILED, null, e.Message);
                    return;
                }
                catch(Exception e)
                {
                    manager.mEvent?.OnPortEvent(EPortType.PORT_TYPE_TCP, PortEvenType.PORT_EVENT_CONNECT_FAILED, null, e.Message);
                    return ;
                }

                manager.mEvent?.OnPortEvent(EPortType.PORT_TYPE_TCP, PortEvenType.PORT_EVENT_CONNECTED, null, "连接成功");
                // Ends when the client reports disconnected, or through the breaks below.
                while (manager.tcpClient.Connected)
                {
                    // A SocketException is ignored and the loop reads again; disposal, a null
                    // argument or a security error ends the loop with a disconnected event.
                    try
                    {
                        // Read returns 0 when the peer closes the connection. Connected may stay
                        // true until a later call fails, so a 0-byte read ends the loop.
                        int n = manager.stream.Read(r_buf, 0,r_buf.Length);

                        if (n > 0)
                        {
                            byte[] data = new byte[n];
                            Array.Copy(r_buf, data, n);
                            manager.mStream?.OnReceive(data);
                        }
                        else
                        {
                            manager.mEvent?.OnPortEvent(EPortType.PORT_TYPE_TCP, PortEvenType.PORT_EVENT_DISCONNECTED, null, "断开连接");
                            break;
                        }
                    }
                    catch (ObjectDisposedException e)
                    {
                        manager.mEvent?.OnPortEvent(EPortType.PORT_TYPE_TCP, PortEvenType.PORT_EVENT_DISCONNECTED, null, e.Message);
                        break;
                    }
                    catch (SocketException)
                    {
                    }
                    catch (ArgumentNullException e)
                    {
                        manager.mEvent?.OnPortEvent(EPortType.PORT_TYPE_TCP, PortEvenType.PORT_EVENT_DISCONNECTED, null, e.Message);
                        break;
                    }
                    catch (System.Security.SecurityException e)
                    {
                        manager.mEvent?.OnPortEvent(EPortType.PORT_TYPE_TCP, PortEvenType.PORT_EVENT_DISCONNECTED, null, e.Message);
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                manager.mEvent?.OnPortEvent(EPortType.PORT_TYPE_TCP, PortEvenType.PORT_EVENT_DISCONNECTED, null, e.Message);
            }
        }
    }
}
