/*
 * Gives the ManagerBase operations for Bluetooth Low Energy with no link behind them: Connect,
 * Disconnect, Scan, PortWrite and SetupUpdate do nothing, IsConnected is false, PortRead returns 0
 * and GetDevices returns null. The only state is the selected index and an address string, both
 * stored and returned exactly as given. A static helper removes a four-byte header from a packet
 * when its leading bytes match.
 */
using System;

namespace PortLib.Port.Ble
{
    /// <summary>
    /// Bluetooth Low Energy manager: every operation is empty, and it never connects.
    /// </summary>
    public class ManagerBle : ManagerBase
    {
        /// <summary>
        /// Set and read only through SetDeviceAddress and GetDeviceAddress; nothing here connects
        /// to it.
        /// </summary>
        private string mAddress;
        //=======================================================================
        public ManagerBle(object context)
        {
        }
        public override void Release()
        {
            Disconnect();
        }
        ~ManagerBle()
        {
            Disconnect();
        }
        public override void SetSelect(int n)
        {
            mSelect = n;
        }
        public override int GetSelect()
        {
            return mSelect;
        }
        //------------------------------------------------------------
        // 配置
        public override bool Config(object obj)
        {
            // Accepts any object, null included, and reports success without storing or applying
            // it.
            return true;
        }
        
        //-----------------------------------------------------------
        public override void Connect()
        {
        }
        //------------------------------------------------------------
        public override void Disconnect()
        {
        }
        //------------------------------------------------------------
        public override bool IsConnected()
        {
            // Connect does nothing, so there is never a connection to send on.
            return false;
        }
        //------------------------------------------------------------
        public override void Scan(bool onOff)
        {
        }
        //-----------------------------------------------------------
        public override void PortWrite(byte[] a)
        {
        }
        public override int PortRead(ref byte[] a)
        {
            return 0;
        }
        // 写文件参数
        public override void SetupUpdate(bool write)
        {
        }
        //-----------------------------------------------------------
        // 使用包时获取
        public override string[] GetDevices()
        {
        	// Callers get null rather than an empty array and must check before using the result.
        	return null;
        }
        public string GetDeviceAddress()
        {
            return mAddress;
        }
        public void SetDeviceAddress(string s)
        {
            mAddress = s;
        }
        /// <summary>
        /// Returns the input unchanged unless it is longer than the header and bytes 0, 1 and 3
        /// match; byte 2 is not compared. Example: a 6-byte match returns a new 2-byte array
        /// holding a[4] and a[5], while a 4-byte match is returned whole because the length test
        /// needs more than 4.
        /// </summary>
        public static byte[] CheckBmwDataStream(byte[] a)
        {
            byte[] HEADER = new byte[]{ 0x7B, 0xBE, 0x00, 0x7B };
            if (a.Length > HEADER.Length)
            {
                if (a[0] == HEADER[0] && a[1] == HEADER[1] && a[3] == HEADER[3])
                {
                    byte[] b = new byte[a.Length - HEADER.Length];
                    Array.Copy(a, HEADER.Length, b, 0, a.Length - HEADER.Length);
                    a = b;
                }
            }
            return a;
        }
    }
}
