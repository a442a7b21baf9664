/*
 * Drives one SerialPort with 8 data bits, one stop bit, no parity and no handshake. Config stores
 * a port name and baud rate and applies them at once only while the port is closed; Connect closes
 * any open port, applies the stored values, subscribes the data, error and pin handlers and opens
 * it. Received bytes arrive on the SerialPort's event thread in SerialPort_DataReceived and go to
 * mStream.OnReceive, while PortRead offers a polled read of the same bytes. Config, Connect,
 * Disconnect and a buffered PortRead lock on this; IsConnected, PortWrite and a null-buffer
 * PortRead lock on serialPort. Failures go to mEvent as events instead of being thrown.
 */
using System;
using System.IO;
using System.IO.Ports;

namespace PortLib.Port.Uart
{
    public class ManagerUart_UWP : ManagerUart
    {
        private const bool DEBUG      = false;
        private const bool DEBUG_THIS = false;
        private const string TAG      = "ManagerUart_UWP";
        private const bool USE_UART_LOCK_UNLOCK = false;


        /// <summary>
        /// Created once in the constructor and reused for every connect; it is never replaced.
        /// </summary>
        private SerialPort serialPort;

        // 校准表，用于加密
        private static readonly int[] TabDolock = new int[256]; // placeholder
        private static readonly int[] TabUnlock = new int[256]; // placeholder

        // 数据解密
        private static void make_dolock(ref byte[] array)
        {
            // Replaces each byte in place with the table entry at that byte's value; make_unlock
            // does the same through TabUnlock, and both leave a null array alone.
            if (array != null)
            {
                for (int i = 0; i < array.Length; i++)
                {
                    array[i] = (byte)TabDolock[array[i] & 0xff];
                }
            }
        }
        // 数据加密
        private static void make_unlock(ref byte[] array)
        {
            if (array != null)
            {
                for (int i = 0; i < array.Length; i++)
                {
                    array[i] = (byte)TabUnlock[array[i] & 0xff];
                }
            }
        }
        /// <summary>
        /// Connect applies these; they keep their initial values until Config sets others.
        /// </summary>
        private string portName = "COM1";
        private int    portBaudrate = 115200;
        //=======================================================================
        public ManagerUart_UWP(object context) : base(context)
        {
            serialPort = new SerialPort();
        }
        //=======================================================================

        public override void Config(string device, int baudrate, int flags)
        {
            // The flags argument is not used.
            try
            {
                lock (this)
                {
                    portName = device;
                    portBaudrate = baudrate;

                    // While the port is open only the stored fields change; they take effect when
                    // Connect closes and reopens it.
                    if (!serialPort.IsOpen)
                    {
                        serialPort.PortName  = device;
                        serialPort.BaudRate  = baudrate;
                        serialPort.StopBits  = StopBits.One;
                        serialPort.Parity    = Parity.None;
                        serialPort.DataBits  = 8;
                        serialPort.ReadTimeout = 200;             // Default = 3000ms
                        serialPort.WriteTimeout = 1000;           // Default = 3000ms
                        serialPort.Handshake = Handshake.None;
                    }
                    // Raised even when the port was open and the values were not applied; the
                    // SerialPort itself is passed as the event object.
                    mEvent?.OnPortEvent(EPortType.PORT_TYPE_UART, PortEvenType.PORT_EVENT_CONFIG, serialPort, "设备:" + device + ",波特率:" + baudrate.ToString());
                }
            }
            catch (IOException e)
            {
                mEvent?.OnPortEvent(EPortType.PORT_TYPE_UART, PortEvenType.PORT_EVENT_ERROR, e, e.Message);
            }
            catch (Exception e)
            {
                mEvent?.OnPortEvent(EPortType.PORT_TYPE_UART, PortEvenType.PORT_EVENT_ERROR, e, e.Message);
            }
        }
        // 扫描全部串口，但 ANDROID/WINDOWS 直接返回
        public override void Scan(bool onOff)
        {
            // No ports are probed: start and done are raised back to back, and GetDevices gives
            // the actual list.
            if (onOff)
            {
                // 扫描开始
                mEvent?.OnPortEvent(EPortType.PORT_TYPE_UART, PortEvenType.PORT_EVENT_SCAN_START, this, "扫描开始");

                // 扫描结束
                mEvent?.OnPortEvent(EPortType.PORT_TYPE_UART, PortEvenType.PORT_EVENT_SCAN_DONE, this, "扫描完成");
            }
            else
            {
                // 扫描结束
                mEvent?.OnPortEvent(EPortType.PORT_TYPE_UART, PortEvenType.PORT_EVENT_SCAN_DONE, this, "扫描停止");
            }
        }
        // 获取可用的串口列表
        public override string[] GetDevices()
        {
            string[] ports;
            try
            {
                // Failures raise two error events, one carrying the exception and one carrying
                // this manager, and return null instead of a list.
                ports = SerialPort.GetPortNames();
            }
            catch (FileNotFoundException e)
            {
                mEvent?.OnPortEvent(EPortType.PORT_TYPE_UART, PortEvenType.PORT_EVENT_ERROR, e, e.Message);
                mEvent?.OnPortEvent(EPortType.PORT_TYPE_UART, PortEvenType.PORT_EVENT_ERROR, this, "错误");
                return null;
            }
            catch (System.ComponentModel.Win32Exception e)
            {
                mEvent?.OnPortEvent(EPortType.PORT_TYPE_UART, PortEvenType.PORT_EVENT_ERROR, e, e.Message);
                mEvent?.OnPortEvent(EPortType.PORT_TYPE_UART, PortEvenType.PORT_EVENT_ERROR, this, "错误");
                return null;
            }
            catch (Exception e)
            {
                mEvent?.OnPortEvent(EPortType.PORT_TYPE_UART, PortEvenType.PORT_EVENT_ERROR, e, e.Message);
                mEvent?.OnPortEvent(EPortType.PORT_TYPE_UART, PortEvenType.PORT_EVENT_ERROR, this, "错误");
                return null;
            }
            return ports;
        }
        // 选择编号设备
        public override void SetSelect(int n)
        {
            mSelect = n;
        }
        //-----------------------------------------------------------------------
        public override void Connect()
        {
            lock (this)
            {
                try
                {
                    // Closed first because SerialPort rejects a PortName change while open, so the
                    // stored name and rate can be set below.
                    if (serialPort.IsOpen)
                    {
                        serialPort.Close();
                    }
                    serialPort.PortName  = portName;
                    serialPort.BaudRate  = portBaudrate;
                    serialPort.StopBits  = StopBits.One;
                    serialPort.Parity    = Parity.None;
                    serialPort.DataBits  = 8;
                    // WriteTimeout is set only in Config, so without an earlier Config it keeps
                    // the SerialPort default.
                    serialPort.ReadTimeout = 200;
                    serialPort.Handshake = Handshake.None;

                    // Any copies left by a failed Open or a dropped port are removed first, so
                    // each handler is subscribed once.
                    serialPort.ErrorReceived -= SerialPort_ErrorReceived;
                    serialPort.PinChanged -= SerialPort_PinChanged;
                    serialPort.DataReceived -= SerialPort_DataReceived;
                    serialPort.ErrorReceived += SerialPort_ErrorReceived;
                    serialPort.PinChanged += SerialPort_PinChanged;
                    serialPort.DataReceived += SerialPort_DataReceived;
            	    serialPort.Open();
                    mEvent?.OnPortEvent(EPortType.PORT_TYPE_UART, PortEvenType.PORT_EVENT_CONNECTED, this, "打开串口");
                }
                catch (System.IO.IOException e)
                {
                    // An I/O failure on open is reported as disconnected rather than as an error.
                    mEvent?.OnPortEvent(EPortType.PORT_TYPE_UART, PortEvenType.PORT_EVENT_DISCONNECTED, e, e.Message);
                }
                catch (Exception e)
                {
                    mEvent?.OnPortEvent(EPortType.PORT_TYPE_UART, PortEvenType.PORT_EVENT_ERROR, e, e.Message);
                }
            }
        }
        /// <summary>
        /// Every pin change is reported with the error event type, carrying the event arguments.
        /// </summary>
        void SerialPort_PinChanged(object sender, SerialPinChangedEventArgs e)
        {
            mEvent?.OnPortEvent(EPortType.PORT_TYPE_UART, PortEvenType.PORT_EVENT_ERROR, e, e.ToString());
        }

        void SerialPort_ErrorReceived(object sender, SerialErrorReceivedEventArgs e)
        {
            mEvent?.OnPortEvent(EPortType.PORT_TYPE_UART, PortEvenType.PORT_EVENT_ERROR, e, e.ToString());
        }

        public override void Disconnect()
        {
            lock (this)
            {
                try
                {
                    if (serialPort.IsOpen)
                    {
                        // The handlers come off before Close, and Connect subscribes them again.
                        serialPort.DataReceived -= SerialPort_DataReceived;
                        serialPort.PinChanged -= SerialPort_PinChanged;
                        serialPort.ErrorReceived -= SerialPort_ErrorReceived;
                        serialPort.Close();
                        mEvent?.OnPortEvent(EPortType.PORT_TYPE_UART, PortEvenType.PORT_EVENT_DISCONNECTED, null, "关闭串口");
                    }
                    else
                    {
                        // A disconnected event is raised even when the port was already closed.
                        mEvent?.OnPortEvent(EPortType.PORT_TYPE_UART, PortEvenType.PORT_EVENT_DISCONNECTED, null, "已经断开");
                    }
            	}
            	catch (System.IO.IOException e)
            	{
                	mEvent?.OnPortEvent(EPortType.PORT_TYPE_UART, PortEvenType.PORT_EVENT_ERROR, e, e.Message);
            	}
            	catch (Exception e)
            	{
                	mEvent?.OnPortEvent(EPortType.PORT_TYPE_UART, PortEvenType.PORT_EVENT_ERROR, e, e.Message);
            	}
        	}
   		}
        /// <summary>
        /// This locks on serialPort, while Config, Connect and Disconnect lock on this, so the two kinds
        /// of call do not exclude each other.
        /// </summary>
        public override bool IsConnected()
        {
            lock (serialPort)
            {
                return serialPort.IsOpen;
            }
        }
        /// <summary>
        /// Runs on a SerialPort worker thread. With no stream listener set, the bytes are left
        /// unread in the port's buffer.
        /// </summary>
        void SerialPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            SerialPort sp = (SerialPort)sender;
            try
            {
                int k = sp.BytesToRead;
                if (mStream != null)
                {
                    if (k > 0)
                    {
                        byte[] data = new byte[k];
                        // Read may return fewer bytes than counted; only those are handed on.
                        Array.Resize(ref data, sp.Read(data, 0, k));
                        // Example: 12 bytes counted and 8 read gives an 8-byte array, and the
                        // other 4 stay in the port's buffer.
                        mStream.OnReceive(data);
                    }
                }
            }
            catch (Exception ex)
            {
                // The port was closed during the event.
                mEvent?.OnPortEvent(EPortType.PORT_TYPE_UART, PortEvenType.PORT_EVENT_ERROR, ex, ex.Message);
            }
        }
        public override void PortWrite(byte[] a)
        {
            // A null buffer is ignored without an event.
            if (a == null)
            {
                return;
            }
            if (serialPort != null)
            {
                try
                {
                    lock (serialPort)
                    {
                        // Writes to a closed port are dropped silently, as are write timeouts;
                        // other failures raise an error event.
                        if (serialPort.IsOpen)
                        {
                            serialPort.Write(a, 0, a.Length);
                        }
                    }
                }
                catch (TimeoutException) { }
                catch (InvalidOperationException e) { mEvent?.OnPortEvent(EPortType.PORT_TYPE_UART, PortEvenType.PORT_EVENT_ERROR, e, e.Message); }
                catch (IOException e) { mEvent?.OnPortEvent(EPortType.PORT_TYPE_UART, PortEvenType.PORT_EVENT_ERROR, e, e.Message); }
                catch (Exception e) { mEvent?.OnPortEvent(EPortType.PORT_TYPE_UART, PortEvenType.PORT_EVENT_ERROR, e, e.Message); }
            }
        }
        public override int PortRead(ref byte[] a)
        {
            // A null buffer is a query: it returns the count of bytes waiting, or 0 when closed,
            // without reading any.
            if (a == null)
            {
                lock (serialPort)
                {
                    return serialPort.IsOpen ? serialPort.BytesToRead : 0;
                }
            }
            lock (this)
            {
                if (serialPort != null)
                {
                    try
                    {
                        if (serialPort.IsOpen)
                        {
                            // Blocks up to the 200 ms ReadTimeout and returns how many bytes came,
                            // at most a.Length; a timeout falls through to return 0. These bytes
                            // come from the same buffer SerialPort_DataReceived reads, so each
                            // byte goes to only one of the two paths.
                            return serialPort.Read(a, 0, a.Length);
                        }
                    }
                    catch (TimeoutException)
                    {
                    }
                    catch (IOException e)
                    {
                        mEvent?.OnPortEvent(EPortType.PORT_TYPE_UART, PortEvenType.PORT_EVENT_ERROR, e, e.Message);
                    }
                    catch (Exception e)
                    {
                        mEvent?.OnPortEvent(EPortType.PORT_TYPE_UART, PortEvenType.PORT_EVENT_ERROR, e, e.Message);
                    }
                }
                return 0;
            }
        }
    }
}
