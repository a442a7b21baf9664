/*
 * Base USB manager that frames payloads into 64-byte reports and back, and clears its outgoing
 * pipe on release; its connection, listing and write calls are stubs for subclasses to override. A
 * report holds the 0xAB head byte, a length byte, the payload, and then a 16-bit little-endian
 * checksum of the head, length and payload.
 */
using System;
using System.Collections.Generic;
using CommLib.bytes;

namespace PortLib.Port.Usb
{
    public class ManagerUsb : ManagerBase
    {
        private const bool DEBUG = false;
        private const bool DEBUG_USB = false;
        private const string TAG = "ManagerUsb";

        protected const int HID_REPORT_SIZE = 64;
        protected const int HID_PACK_DATA_HEAD = 0xAB;
        private readonly DataPipe _pipeOut = new DataPipe(1000);

        /// <summary>
        /// Protected, so only subclasses such as ManagerUsbHid create it.
        /// </summary>
        protected ManagerUsb(object context)
        {
        }

        ~ManagerUsb()
        {
            Release();
        }

        public override void Release()
        {
            _pipeOut.Clear();
        }

        public virtual void Config(int vid, int pid)
        {
        }

        /// <summary>
        /// Sums len bytes starting at from, stops early at the end of the list, and keeps the low
        /// 16 bits.
        /// </summary>
        private static int MakeChecksum(IReadOnlyList<byte> array, int from, int len)
        {
            int sum = 0;
            for (var i = 0; i < len; i++)
            {
                if (i + from >= array.Count) break;
                sum += array[i + from] & 0xFFFF;
            }

            return sum & 0xFFFF;
        }

        /// <summary>
        /// Returns the payload only for a 64-byte report with the 0xAB head, a length of at most 60
        /// and a matching checksum; any other report yields null.
        /// </summary>
        protected static byte[] FromPackage(byte[] pack)
        {
            if (pack.Length != HID_REPORT_SIZE)
            {
                return null;
            }

            var head = pack[0];
            if ((head & 0xFF) != HID_PACK_DATA_HEAD)
            {
                return null;
            }

            var pos = pack[1];
            if (pos < 0 || pos > HID_REPORT_SIZE - 4)
            {
                return null;
            }

            var cs = MakeChecksum(pack, 0, pos + 2);
            var a2 = pack[pos + 2];
            var a3 = pack[pos + 3];
            var ch = a2 | a3 << 8;

            if ((cs & 0xFFFF) != (ch & 0xFFFF))
            {
                return null;
            }

            var array = new byte[pos];
            Array.Copy(pack, 2, array, 0, pos);
            return array;
        }

        /// <summary>
        /// Worked example: {01,02,03} gives AB 03 01 02 03 B4 00 followed by zero fill, since
        /// AB+03+01+02+03 = B4. Payloads over 60 bytes give null.
        /// </summary>
        protected static byte[] ToPackage(byte[] data)
        {
            if (data == null)
            {
                return null;
            }

            if (data.Length > HID_REPORT_SIZE - 4)
            {
                return null;
            }

            var len = data.Length;
            var pack = new byte[HID_REPORT_SIZE];
            pack[0] = HID_PACK_DATA_HEAD;
            pack[1] = (byte) len;
            Array.Copy(data, 0, pack, 2, len);

            var cs = MakeChecksum(pack, 0, len + 2);
            pack[2 + len] = (byte) (cs & 0xFF);
            pack[3 + len] = (byte) ((cs >> 8) & 0xFF);

            return pack;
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
        }

        public override void Disconnect()
        {
        }

        public override bool IsConnected()
        {
            return true;
        }

        public override void PortWrite(byte[] a)
        {
        }

        public override void Scan(bool onOff)
        {
        }
    }
}
