/*
 * Declares P/Invoke entry points into a native HID library, plus the callback delegate types it
 * calls back through. The hid_usb functions count, list and select devices. The hid_uart functions
 * open, close and write, with a receive callback. The hid_update functions run an update session
 * with a progress callback.
 */
using System;
using System.Runtime.InteropServices;

namespace PortLib.Port.Usb
{
    public static class HidPort
    {
        /// <summary>
        /// Every import binds to this library name on its first call; if the file cannot be found,
        /// that call throws DllNotFoundException.
        /// </summary>
        private const string DLL_IMPORT_NAME = "Hid-Port.dll";
        //-----------------------------------------------------------
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int ProcOnReceived(IntPtr data, int len);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int ProcOnUpdate(uint state, uint pageNow, uint pageMax, uint frameNow, uint frameMax);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int ProcShowMessage(IntPtr data, int len, bool append);
        //-----------------------------------------------------------
        [DllImport(DLL_IMPORT_NAME)]
        public static extern int hid_usb_attach(int n);
        [DllImport(DLL_IMPORT_NAME)]
        public static extern int hid_usb_scan();
        [DllImport(DLL_IMPORT_NAME)]
        public static extern bool hid_usb_is_open();
        [DllImport(DLL_IMPORT_NAME)]
        public static extern int hid_usb_list_count();
        /// <summary>
        /// The item comes back as a raw pointer, so the caller converts it to a string itself;
        /// CharSet does not change an IntPtr return.
        /// </summary>
        [DllImport(DLL_IMPORT_NAME, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto)]
        public static extern System.IntPtr hid_usb_list_item(int index);
        [DllImport(DLL_IMPORT_NAME, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto)]
        public static extern void hid_usb_set_select(int n);
        [DllImport(DLL_IMPORT_NAME)]
        public static extern int hid_usb_get_select();
        [DllImport(DLL_IMPORT_NAME)]
        public static extern int hid_uart_open();
        [DllImport(DLL_IMPORT_NAME)]
        public static extern int hid_uart_close();
        [DllImport(DLL_IMPORT_NAME, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto)]
        public static extern int hid_uart_put(byte[] arrayBytes, int length);
        /// <summary>
        /// Native code keeps only a function pointer. The delegate passed in must stay referenced
        /// from managed code for as long as callbacks can arrive, or the garbage collector may
        /// reclaim it.
        /// </summary>
        [DllImport(DLL_IMPORT_NAME, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern void hid_uart_set_event(ProcOnReceived callback);
        /// <summary>
        /// The path is taken as a raw pointer, so the caller must place the string in unmanaged
        /// memory itself.
        /// </summary>
        [DllImport(DLL_IMPORT_NAME, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern int hid_update_begin(System.IntPtr path);
        [DllImport(DLL_IMPORT_NAME)]
        public static extern int hid_update_end();
        [DllImport(DLL_IMPORT_NAME)]
        public static extern int hid_update_mode();
        [DllImport(DLL_IMPORT_NAME)]
        public static extern bool hid_update_is_finish();
        /// <summary>
        /// The progress delegate follows the same lifetime rule as the receive callback.
        /// </summary>
        [DllImport(DLL_IMPORT_NAME, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto)]
        public static extern void hid_update_set_event(ProcOnUpdate callback);
    }
}
