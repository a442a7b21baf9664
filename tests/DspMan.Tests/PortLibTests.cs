/*
 * Runs the TCP and UDP ports against real loopback sockets. The test class itself is the stream
 * and event sink, so received bytes and port events pile up in two lists and the tests poll those
 * lists. Each test configures a port, registers the sinks, connects, trades bytes with a plain
 * .NET peer and releases the port in finally.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using PortLib.Port;
using PortLib.Port.Tcp;
using PortLib.Port.Udp;
using Xunit;

namespace DspMan.Tests
{
    public class PortLibTests : IPortStream, IPortEvent
    {
        /// <summary>
        /// Filled by OnReceive; the lock keeps port callbacks and the polling loops from touching
        /// the list at the same moment.
        /// </summary>
        private readonly List<byte> _received = new List<byte>();
        private readonly List<PortEvenType> _events = new List<PortEvenType>();

        void IPortEvent.OnPortEvent(EPortType type, PortEvenType e, object device, string message)
        {
            lock (_events) _events.Add(e);
        }

        void IPortStream.OnReceive(byte[] data)
        {
            lock (_received) _received.AddRange(data);
        }

        void IPortStream.OnSended(byte[] data)
        {
        }

        /// <summary>
        /// Polls up to 250 times at 20 ms, about five seconds, until at least count bytes have come
        /// in.
        /// </summary>
        private bool WaitReceived(int count)
        {
            for (int i = 0; i < 250; i++)
            {
                lock (_received)
                    if (_received.Count >= count) return true;
                Thread.Sleep(20);
            }
            return false;
        }

        private static bool WaitUntil(Func<bool> cond)
        {
            // The condition is checked once more after the loop, so a condition that becomes true
            // during the last sleep still counts as success.
            for (int i = 0; i < 250 && !cond(); i++) Thread.Sleep(20);
            return cond();
        }

        [Fact]
        public void TcpPortExchangesBytesWithPeer()
        {
            // Port 0 lets the OS pick a free port, which is then read back from LocalEndpoint.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var man = new PortTcp(null);
            man.config("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port);
            man.SetStream(this);
            man.SetEvent(this);
            try
            {
                man.Connect();
                using var peer = listener.AcceptTcpClient();
                Assert.True(WaitUntil(man.IsConnected));
                var ns = peer.GetStream();
                // The send is repeated until the peer sees data, because the link can be up before
                // bytes pass over it; only the first three bytes are read.
                Assert.True(WaitUntil(() => { man.SendData(new byte[] { 1, 2, 3 }); return peer.Available > 0; }));
                var buf = new byte[3];
                Assert.Equal(3, ns.Read(buf, 0, 3));
                Assert.Equal(new byte[] { 1, 2, 3 }, buf);

                ns.Write(new byte[] { 9, 8 }, 0, 2);
                Assert.True(WaitReceived(2));
                Assert.Equal(new byte[] { 9, 8 }, _received.ToArray());

                // The peer closing the link ends the reader with DISCONNECTED.
                peer.Close();
                Assert.True(WaitUntil(() => { lock (_events) return _events.Contains(PortEvenType.PORT_EVENT_DISCONNECTED); }));
            }
            finally
            {
                // Release runs even when an assertion fails, so the port's reader does not outlive
                // the test.
                man.Release();
                listener.Stop();
            }
        }

        [Fact]
        public void UdpPortReceivesFromPeerAndSendsToItsHost()
        {
            int port;
            // A throwaway client reserves a free port and frees it at once, so PortUdp can bind to
            // that port.
            using (var probe = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
                port = ((IPEndPoint)probe.Client.LocalEndPoint).Port;
            var man = new PortUdp(null);
            man.Config("127.0.0.1", port);
            man.SetStream(this);
            using var peer = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
            try
            {
                man.Connect();
                // UDP has no handshake, so IsConnected is already true right after Connect.
                Assert.True(man.IsConnected());
                peer.Send(new byte[] { 5, 6 }, 2, new IPEndPoint(IPAddress.Loopback, port));
                Assert.True(WaitReceived(2));

                // The port sends to host:port, the address it listens on itself.
                man.SendData(new byte[] { 7 });
                // The port sends to its own listen address, so the 7 comes back through its own
                // receive path after the peer's 5 and 6.
                Assert.True(WaitReceived(3));
                Assert.Equal(new byte[] { 5, 6, 7 }, _received.ToArray());
            }
            finally
            {
                man.Release();
            }
        }
    }
}
