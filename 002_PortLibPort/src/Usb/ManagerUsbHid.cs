/*
 * Drives a USB device through HidPort calls. It attaches and registers callbacks when constructed,
 * lists and selects devices, opens and closes the selected one, writes raw bytes, and starts an
 * update from a file path while relaying its progress. Received bytes reach the stream sink either
 * unchanged from the registered receive callback, or through OnHidEvent, which first unframes a
 * 64-byte report. Most HidPort calls are wrapped so that exceptions are swallowed, and outcomes
 * are reported as port events.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading.Tasks;

namespace PortLib.Port.Usb
{
    public class ManagerUsbHid : ManagerUsb
    {
        private const bool DEBUG = false;
        private const bool DEBUG_USB = false;
        private const string TAG = "ManagerUsbHid";
        
        /// <summary>
        /// Raised with the progress values that the update callback receives.
        /// </summary>
        public event OnUpdateEvent OnUpdateHandler;
        public event HidPort.ProcOnReceived _procReceived;
        public event HidPort.ProcOnUpdate _procUpdate;

        /// <summary>
        /// Sums the first len bytes in a ushort, so the total wraps modulo 65536 and matches the
        /// 16-bit checksum used by ManagerUsb.
        /// </summary>
        private static ushort Make_checksum(System.Collections.Generic.IReadOnlyList<byte> array, int len)
        {
            int a;
            ushort cs = 0;

            for (a = 0; a < len; a++)
            {
                cs += array[a];
            }
            
            return (ushort)(cs & 0xFFFF);
        }

        /// <summary>
        /// Validates like ManagerUsb.FromPackage, but copies the payload into the caller's array,
        /// which must hold at least the payload length, and returns that length. Any rejection
        /// returns 0, the same value an empty payload gives.
        /// </summary>
        private static int From_package(byte[] pack, int len, ref byte[] array)
        {
            int i = 0, pos = 0;
            byte head = 0;
            ushort cs1 = 0, cs2 = 0;

            if (pack == null) return 0;
            if (array == null) return 0;

            if (len != HID_REPORT_SIZE)
            {
                return 0;
            }

            head = pack[0];
            if ((head&0xFF) != HID_PACK_DATA_HEAD)
            {
                return 0;
            }
            
            pos = pack[1]&0xFF;
            if (pos > HID_REPORT_SIZE - 4)
            {
                return 0;
            }

            cs1 = Make_checksum(pack, (ushort)(pos + 2));
            cs2 = (ushort)(pack[pos + 2] | (ushort)(pack[pos + 3] << 8));

            if ((cs1 & 0xFFFF) != (cs2 & 0xFFFF))
            {
                return 0;
            }

            for (i = 0; i < pos; i++) 
            {
                array[i] = pack[2+i];
            }

            return pos;
        }
        
        /// <summary>
        /// Frames len bytes of data, starting at pos, into the caller's pack, which needs at least
        /// len + 4 bytes; the header and checksum match ToPackage. Bytes of pack past the checksum
        /// keep their old values.
        /// </summary>
        private int To_package(byte[] data, int pos, int len, ref byte[] pack)
        {
            int i = 0, p = 0;
            ushort cs1 = 0;

            if (data == null)
            {
                return 0;
            }

            if (len > HID_REPORT_SIZE-4)
            {
                return 0;
            }

            p = len;

            pack[0] = HID_PACK_DATA_HEAD;
            pack[1] = (byte)p;
            for (i = 0; i < p; i++) 
            { 
                pack[2 + i] = data[i + pos];
            }

            cs1 = Make_checksum(pack, (ushort)(p + 2));
            pack[2 + p] = (byte)(cs1 & 0xFF);
            pack[3 + p] = (byte)((cs1 >> 8)&0xFF);

            return 3 + p;
        }

        public override void Config(int vid, int pid)
        {
            // vid and pid are ignored; the selection resets to the first device.
            mSelect = 0;
        }

        public ManagerUsbHid(object context) : base(context)
        {
            mSelect = 0;
            // Attaches with index 0 before the callbacks are registered.
            HidPort.hid_usb_attach(0);

            // Each delegate is kept in a field and held by a GCHandle, so it is not collected
            // while HidPort can still call it.
            _procReceived = OnDataReceived;
            SetBytesReceived(_procReceived);
            GC.KeepAlive(_procReceived);
            GCHandle.Alloc(_procReceived);

            _procUpdate = Thiz_OnUpdateEvent;
            SetUpdateEvent(_procUpdate);
            GC.KeepAlive(_procUpdate);
            GCHandle.Alloc(_procUpdate);
        }

        private static void SetBytesReceived(HidPort.ProcOnReceived e)
        {
            try
            {
                HidPort.hid_uart_set_event(e);
            }
            catch (Exception)
            {
            }
        }

        ~ManagerUsbHid()
        {
            // Closes an open device before the delegate fields are cleared.
            if (IsConnected())
            {
                Disconnect();
            }

            _procReceived = null;
            _procUpdate = null;
        }

        /// <summary>
        /// Copies len bytes from the callback's pointer into a new array and passes them to the
        /// stream unchanged; it always returns 1.
        /// </summary>
        private int OnDataReceived(IntPtr pdata, int len)
        {
            var array = new byte[len];
            Marshal.Copy(pdata, array, 0, len);

            mStream?.OnReceive(array);

            return 1;
        }

        public void OnHidEvent(HidEventType type, byte[] data, object message)
        {
            var dat = new byte[HID_REPORT_SIZE];

            switch (type)
            {
                case HidEventType.HID_EVENT_RECEIVED:
                    // A report that fails validation gives n = 0, so the stream still receives an
                    // empty array.
                    var n = From_package(data, data.Length, ref dat);
                    var pack = new byte[n];
                    Array.Copy(dat, pack, n);
                    mStream?.OnReceive(pack);
                    break;
                case HidEventType.HID_EVENT_SCAN_START:
                    mEvent?.OnPortEvent(EPortType.PORT_TYPE_USB, PortEvenType.PORT_EVENT_SCAN_START, this, "开始扫描");
                    break;
                case HidEventType.HID_EVENT_SCAN_STOP:
                // Stop and done both map to the scan-done port event.
                case HidEventType.HID_EVENT_SCAN_DONE:
                    mEvent?.OnPortEvent(EPortType.PORT_TYPE_USB, PortEvenType.PORT_EVENT_SCAN_DONE, this, "停止扫描");
                    break;
                case HidEventType.HID_EVENT_SCAN_UPDATE:
                    mEvent?.OnPortEvent(EPortType.PORT_TYPE_USB, PortEvenType.PORT_EVENT_SCAN_UPDATE, this, "扫描更新");
                    break;
                case HidEventType.HID_EVENT_CONNECTED:
                    mEvent?.OnPortEvent(EPortType.PORT_TYPE_USB, PortEvenType.PORT_EVENT_CONNECTED, this, "已连接");
                    break;
                case HidEventType.HID_EVENT_DISCONNECTED:
                    mEvent?.OnPortEvent(EPortType.PORT_TYPE_USB, PortEvenType.PORT_EVENT_DISCONNECTED, this, "已断开");
                    break;
            }
        }

        public delegate int OnUpdateEvent(uint state, uint pageNow, uint pageMax, uint frameNow, uint frameMax);

        /// <summary>
        /// Forwards the update progress to OnUpdateHandler subscribers and returns 0 to the caller.
        /// </summary>
        private int Thiz_OnUpdateEvent(uint state, uint pageNow, uint pageMax, uint frameNow, uint frameMax)
        {
            OnUpdateHandler?.Invoke(state, pageNow, pageMax, frameNow, frameMax);
            return 0;
        }

        public static void SetAttach(int n)
        {
            HidPort.hid_usb_attach(n);
        }

        public int Update_GetMode()
        {
            return HidPort.hid_update_mode();
        }

        public void SetUpdateEvent(HidPort.ProcOnUpdate ev)
        {
            try
            {
                // c# GC 回收过滤，必须在类范围或GC活动范围内定义ProcOnReceived对象
                // 对函数 Thiz_OnUpdateEvent 处理"System.AccessViolationException"异常
                var a = new HidPort.ProcOnUpdate(ev);
                HidPort.hid_update_set_event(a);
                GC.KeepAlive(a);
                GCHandle.Alloc(a);
            }
            catch (Exception)
            {
            }
        }

        public int Update_Begin(string filePath)
        {
            // The path is copied to unmanaged memory as UTF-16 by Marshal.StringToHGlobalUni, and
            // that pointer is passed on.
            return HidPort.hid_update_begin(Marshal.StringToHGlobalUni(filePath));
        }


        public override void Scan(bool onOff)
        {
            // Scan(false) does nothing. Scanning runs synchronously, so the update and done events
            // follow the start event only after hid_usb_scan returns, and an exception skips the
            // remaining events.
            if (onOff)
            {
                try
                {
                    mEvent?.OnPortEvent(EPortType.PORT_TYPE_USB, PortEvenType.PORT_EVENT_SCAN_START, this, "开始扫描");
                    HidPort.hid_usb_scan();
                    mEvent?.OnPortEvent(EPortType.PORT_TYPE_USB, PortEvenType.PORT_EVENT_SCAN_UPDATE, this, "扫描更新");
                    mEvent?.OnPortEvent(EPortType.PORT_TYPE_USB, PortEvenType.PORT_EVENT_SCAN_DONE, this, "停止扫描");
                }
                catch (Exception)
                {
                }
            }
        }

        public override string[] GetDevices()
        {
            try
            {
                // A count of zero or less, or any exception, returns null rather than an empty
                // array; each list item is read as a UTF-16 string.
                var n = HidPort.hid_usb_list_count();
                if (n > 0)
                {
                    var devices = new string[n];
                    for (var i = 0; i < n; i++)
                    {
                        devices[i] = Marshal.PtrToStringUni(HidPort.hid_usb_list_item(i));
                    }

                    return devices;
                }
            }
            catch (Exception)
            {
            }

            return null;
        }

        public override void SetSelect(int n)
        {
            // Negative indexes are ignored. The stored index is updated even when the HidPort call
            // throws.
            if (n >= 0)
            {
                try
                {
                    HidPort.hid_usb_set_select(n);
                }
                catch (Exception)
                {
                }

                mSelect = n;
            }
        }

        public override void Connect()
        {
            // Does nothing when a device is already open. The selected index is applied before
            // opening. The open state is then checked after a fixed one-second blocking wait, and
            // it decides between the connected and failed events.
            if (IsConnected()) return;
            try
            {
                HidPort.hid_usb_set_select(mSelect);
                mEvent?.OnPortEvent(EPortType.PORT_TYPE_USB, PortEvenType.PORT_EVENT_CONNECTING, this, "连接中...");
                HidPort.hid_uart_open();
                Task.Delay(1000).Wait();
                if (IsConnected())
                {
                    mEvent?.OnPortEvent(EPortType.PORT_TYPE_USB, PortEvenType.PORT_EVENT_CONNECTED, this, "已连接");
                }
                else
                {
                    mEvent?.OnPortEvent(EPortType.PORT_TYPE_USB, PortEvenType.PORT_EVENT_CONNECT_FAILED, this, "已断开");
                }
            }
            catch (Exception)
            {
            }
        }

        public override void Disconnect()
        {
            // Only an open device is closed; if it still reports open after the close call, a
            // connected event is raised instead of disconnected.
            if (IsConnected())
            {
                try
                {
                    mEvent?.OnPortEvent(EPortType.PORT_TYPE_USB, PortEvenType.PORT_EVENT_DISCONNECTING, this, "断开中...");
                    HidPort.hid_uart_close();
                    if (IsConnected())
                    {
                        mEvent?.OnPortEvent(EPortType.PORT_TYPE_USB, PortEvenType.PORT_EVENT_CONNECTED, this, "已连接");
                    }
                    else
                    {
                        mEvent?.OnPortEvent(EPortType.PORT_TYPE_USB, PortEvenType.PORT_EVENT_DISCONNECTED, this, "已断开");
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        public override bool IsConnected()
        {
            // Any exception counts as not connected.
            try
            {
                return HidPort.hid_usb_is_open();
            }
            catch (Exception)
            {
            }

            return false;
        }

        public override void PortWrite(byte[] dat)
        {
            try
            {
                // The bytes are passed on as they are, without ToPackage framing; a failed or null
                // write is swallowed.
                HidPort.hid_uart_put(dat, dat.Length);
            }
            catch (Exception)
            {
            }
        }

        public override int PortRead(ref byte[] a)
        {
            // Always returns 0; received data arrives only through the stream sink.
            return 0;
        }

    }
}
