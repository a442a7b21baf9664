/*
 * Manages a UDP socket bound to the configured port on all local interfaces, and sends datagrams
 * to the configured host on that same port. Connect replaces any earlier socket and reader thread,
 * binds a new socket, and starts a background thread that copies each received datagram into a
 * fresh array for the stream sink. Disconnect interrupts that thread and closes the socket, which
 * ends the blocking receive. Connection, failure and disconnection are reported through the event
 * sink.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using CommLib.comm;

namespace PortLib.Port.Udp
{
    public class ManagerUdp : ManagerBase
    {
        private const bool DEBUG = false;
        private const bool DEBUG_DATA = false;
        private const string TAG = "ManagerUdp";

        /// <summary>
        /// Sets the size of the receive array and of the socket's send and receive buffers.
        /// </summary>
        private const int UDP_BUFFER_SIZE = 32768;
        private const int DEFAULT_UDP_PORT = 7000;
        private const string DEFAULT_UDP_HOST = "192.168.5.100";

        private Socket mUdpSocket;
        private Thread mUdpReadThread;
        private string mHost;
        private int mPort;

        public ManagerUdp(object context)
        {
            // These defaults apply until SetHost, SetPort or setup loading replaces them.
            mHost = DEFAULT_UDP_HOST;
            mPort = DEFAULT_UDP_PORT;
        }

        ~ManagerUdp()
        {
            // Closes the socket and clears the event sink when the object is finalized.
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

        /// <summary>
        /// Static so the thread gets its owner through the Start argument. Any socket error but a
        /// reset, including the one raised when Disconnect closes the socket, ends the loop.
        /// </summary>
        private static void RunReadPolling(object obj)
        {
            var who = (ManagerUdp) obj;
            var array = new byte[UDP_BUFFER_SIZE];
            // ReceiveFrom fills this with the sender's address; it is not used after that.
            EndPoint ep = new IPEndPoint(IPAddress.Any, 0);
            try
            {
                // Once Disconnect has dropped the socket the loop ends.
                while (Thread.CurrentThread.IsAlive)
                {
                    if (who.mUdpSocket != null)
                    {
                        try
                        {
                            var len = who.mUdpSocket.ReceiveFrom(array, ref ep);
                            // Each datagram goes to the stream as its own array of exactly len
                            // bytes, because the 32768-byte buffer is reused by the next receive.
                            if (len > 0)
                            {
                                var pack = new byte[len];
                                Array.Copy(array, pack, len);

                                who.mStream?.OnReceive(pack);
                            }
                            else
                            {
                                Thread.Sleep(1);
                            }
                        }
                        catch (SocketException e) when (e.SocketErrorCode == SocketError.ConnectionReset)
                        {
                            // A datagram sent to a peer with no listener comes back as a reset;
                            // the socket stays usable.
                        }
                        catch (Exception)
                        {
                            break;
                        }
                    }
                    else
                    {
                        break;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        public override void Scan(bool onOff)
        {
            if (onOff)
            {
            }
            else
            {
            }
        }

        public override bool IsConnected()
        {
            // True only between a successful Bind in Connect and the next Disconnect, which sets
            // the socket to null.
            return mUdpSocket != null && mUdpSocket.IsBound;
        }

        public override void Release()
        {
            // Disconnect runs first, so its disconnected event still reaches the sink before the
            // sink is cleared.
            Disconnect();
            mEvent = null;
        }

        public override string[] GetDevices()
        {
            return null;
        }

        public override void SetSelect(int n)
        {
        }

        public override void Connect()
        {
            // A reader thread left from an earlier Connect is stopped and dropped, and any earlier
            // socket is closed, so each call starts from a fresh socket and thread.
            if (mUdpReadThread != null)
            {
                if (mUdpReadThread.IsAlive)
                {
                    try
                    {
                        mUdpReadThread.Abort();
                        mUdpReadThread.Interrupt();
                    }
                    catch (Exception)
                    {
                    }
                }

                mUdpReadThread = null;
            }

            if (mUdpSocket != null)
            {
                mUdpSocket.Close();
                mUdpSocket = null;
            }

            try
            {
                mUdpSocket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp)
                {
                    SendBufferSize = UDP_BUFFER_SIZE,
                    ReceiveBufferSize = UDP_BUFFER_SIZE
                };

                // Binds locally to mPort on any address. A bind failure, such as the port already
                // being in use, is reported as connect failed and leaves mUdpSocket set but
                // unbound, so IsConnected stays false.
                var ep = new IPEndPoint(IPAddress.Any, mPort);
                mUdpSocket.Bind(ep);
            }
            catch (SocketException e)
            {
                mEvent?.OnPortEvent(EPortType.PORT_TYPE_UDP, PortEvenType.PORT_EVENT_CONNECT_FAILED, this, e.Message);
                return;
            }

            if (mUdpReadThread == null)
            {
                // Runs as a background thread, so it does not keep the process alive.
                mUdpReadThread = new Thread(RunReadPolling)
                {
                    Name = "UDP Reader",
                    IsBackground = true,
                    Priority = ThreadPriority.Highest
                };
            }

            if (mUdpReadThread != null)
            {
                if (!mUdpReadThread.IsAlive)
                {
                    mUdpReadThread.Start(this);
                }
            }
            else
            {
                mEvent?.OnPortEvent(EPortType.PORT_TYPE_UDP, PortEvenType.PORT_EVENT_CONNECT_FAILED, this,
                    "mUdpReadThread is null");
                return;
            }

            mEvent?.OnPortEvent(EPortType.PORT_TYPE_UDP, PortEvenType.PORT_EVENT_CONNECTED, this, "connected");
        }

        public override void Disconnect()
        {
            if (mUdpReadThread != null)
            {
                if (mUdpReadThread.IsAlive)
                {
                    // The reference is dropped without waiting for the reader to finish.
                    mUdpReadThread.Interrupt();
                }

                mUdpReadThread = null;
            }

            if (mUdpSocket != null)
            {
                mUdpSocket.Close();
                mUdpSocket = null;
            }

            mEvent?.OnPortEvent(EPortType.PORT_TYPE_UDP, PortEvenType.PORT_EVENT_DISCONNECTED, this, "disconnected");
        }

        public override void PortWrite(byte[] data)
        {
            try
            {
                // A null host falls back to the default address. Any error is swallowed, such as a
                // host that IPAddress.Parse cannot read as a literal address, and nothing is sent
                // while no socket exists.
                if (mHost != null)
                {
                    PortWrite(mHost, mPort, data);
                }
                else
                {
                    PortWrite(DEFAULT_UDP_HOST, mPort, data);
                }
            }
            catch (Exception)
            {
            }
        }

        private void PortWrite(string addr, int port, byte[] array)
        {
            if (mUdpSocket != null)
            {
                var ep = new IPEndPoint(IPAddress.Parse(addr), port);
                mUdpSocket.SendTo(array, ep);
            }
        }

        public override void SetupUpdate(bool write)
        {
            var set = new SetupReadWrite(write, GetType().ToString());
            set.ReadWrite("@", this);
        }

        public void OnSetupUpdate(SetupReadWrite s)
        {
            // ReadWrite takes the current value, and its result replaces the field.
            mHost = s.ReadWrite("host", mHost);
            mPort = s.ReadWrite("port", mPort);
        }
    }
}
