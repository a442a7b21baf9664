/*
 * Defines the function codes of a framed device command protocol, the fixed-layout structs that
 * mirror command payloads, and static builders that wrap a payload in a DataPackage and return its
 * bytes. Payloads come from three sources: structs flattened by RawSerialize through Marshal, byte
 * arrays passed straight through, or the contents of a ByteStream. The paged builders cut one
 * large buffer into fixed-size chunks, pad each chunk with zeros to a multiple of four bytes, and
 * give the package the page index and total. RawDeserialize turns reply bytes back into one of the
 * structs. DeviceInfo reads and writes through one OnStream routine, so both directions share one
 * field order.
 */
using System;
using System.Linq;
using CommLib.bytes;
using System.Windows.Interop;
using System.Runtime.InteropServices;


namespace WpfDspMan.Datas
{
    public static class FunIndex
    {
        #region FUNCTION CODE

        /// <summary>
        /// Most builders below pass one of these codes to DataPackage.Create as the command id.
        /// </summary>
        public const int PL_FUN_ACK = 0x0001;

        public const int PL_FUN_TARGET_RESET = 0x0002;

        public const int PL_FUN_DEVICE_INFO_GET = 0x0003;

        public const int PL_FUN_LINK_STATUS_GET = 0x0004;

		public const int PL_FUN_AUDIO_SET = 0x0005;

		public const int PL_FUN_AUDIO_MULTI_SET = 0x0085;

		public const int PL_FUN_AUDIO_GET = 0x0006;

        public const int PL_FUN_PRESET_INFO_SET = 0x0007;

        public const int PL_FUN_PRESET_INFO_GET = 0x0008;

        public const int PL_FUN_PRESET_SAVE = 0x0009;

        public const int PL_FUN_PRESET_LOAD = 0x000A;

        public const int PL_FUN_PRESET_WRITE_SET = 0x000F;

        public const int PL_FUN_PRESET_READ_GET = 0x0010;

        public const int PL_FUN_DEV_INFO_SET = 0x0013;

        public const int PL_FUN_SAVE_ALL = 0x0014;

        public const int PL_FUN_AM_SYNC = 0x0015;

        public const int PL_FUN_LOAD_PACKAGE = 0x001A;

        public const int PL_FUN_UPGRADE_PACKAGE = 0x001B;

        public const int PL_FUN_UPGRADE_TO_BOOTLOAD = 0x001F;

        public const int PL_FUN_PRESET_NAME_SET = 0x0020;
        public const int PL_FUN_PRESET_NAME_GET = 0x0021;
        public const int PL_FUN_PRESET_NAME_DEL = 0x0022;

		public const int PL_FUN_DO_UPGRADE = 0x0088;

		public const int PL_FUN_DELAY_TIME_SET = 0x0201;

        public const int PL_FUN_ACTIVE_SET = 0x0202;

        public const int PL_FUN_ACTIVE_GET = 0x0203;

        public const int PL_FUN_PHONE_CALL_GET = 0x020D;

        public const int PL_FUN_PHONE_ANSWER_SET = 0x020E;

		/// <summary>
		/// for debug
		/// </summary>
		public const int PL_FUN_UC_MEMORY_GET = 0x0f00;


		#endregion


		/// <summary>
		/// Element count of CommAmRcvStr.AMData, so that struct marshals to 4 + 24 * 4 = 100 bytes.
		/// </summary>
		const int UI_DATAS_SIZE = 24;



		#region COMM INPUT PARAMS

        /// <summary>
        /// Pack = 1 removes alignment padding, so each struct's marshalled bytes match the payload
        /// byte for byte; this one is 4 bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct CommLinkRcvStr
		{
			public byte Status;
            public byte Unused1;
            public byte Unused2;
            public byte Unused3;

		}

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct CommActiveRcvStr
        {
            public uint activeFlag;
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct CommPhoneCallRcvStr
        {
            public uint phoneCall;
        }


        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct CommDelayTimeRcvStr
        {
            public uint DelayTime;
        }

        /// <summary>
        /// Two uints, 8 bytes: ComNo at offset 0 and Baud at offset 4.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct CommBaudRcvStr
		{
			public uint ComNo;
			public uint Baud;
		}

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct CommErrRcvStr
		{
			public uint ErrType;
		}

        /// <summary>
        /// Index at offset 0, followed by AMData marshalled as a fixed block of UI_DATAS_SIZE
        /// four-byte words.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct CommAmRcvStr
        {
            public uint Index;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = FunIndex.UI_DATAS_SIZE, ArraySubType = UnmanagedType.U4)]
            public uint[] AMData;
        }

        /// <summary>
        /// Four single bytes at offsets 0 to 3, then presetValid at offset 4, for 8 bytes in all.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct CommPresetInfoGetStr
        {
            public byte presetCount;
            public byte presetStartNo;
            public byte presetCurrentNo;
            public byte unuse1;
            public uint presetValid;
        }
        
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct CommPresetInfoSetStr
        {
            public uint PresetStartNo;
        }
        
        /// <summary>
        /// With the default Ansi character set each char marshals to one byte, so the name takes 20
        /// bytes after the 4-byte PresetNo.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct CommPresetSaveStr
        {
			public uint PresetNo;

			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
            public char[] PresetName;
        }
        
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct CommPresetLoadStr
        {
            public uint PresetNo;
        }
        
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct CommPresetDeleteStr
        {
            public uint PresetValidBits;
        }
        
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct CommUcMemGet
        {
            public uint MemAddr;
            public uint WordsLength;
        }
        
        /// <summary>
        /// Without an explicit StructLayout a struct still defaults to sequential layout, and two
        /// ushorts give 4 bytes with or without packing.
        /// </summary>
        public struct CommDevAddrGetStr
        {
            public ushort Addr;
            public ushort Unused;
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct CommDevAddrSetStr
        {
            public ushort Addr;
            public ushort Unused;
        }
        
        /// <summary>
        /// 4-byte PresetNo plus a 32-byte name, 36 bytes; CommPresetNameRcvStr below carries only a
        /// 20-byte name.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct CommPresetNameSet
        {
			public uint PresetNo;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32, ArraySubType = UnmanagedType.U1)]
			public byte[] PresetName ;
        }
        
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct CommPresetNameGet
        {
			public uint PresetNo;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32, ArraySubType = UnmanagedType.U1)]
            public byte[] PresetName ;
		}
        
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct CommPresetNameRcvStr
        {
			public uint PresetNo;
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 20, ArraySubType= UnmanagedType.U1)]
			public byte[] PresetName ;
        }

		#endregion


		#region COMM OUTPUT PARAMS

		/// <summary>
		/// Device description exchanged as a byte stream; OnStream reads and writes the same field
		/// sequence, so any new field must go in both branches at the same position.
		/// </summary>
		public class DeviceInfo : IByteStream
		{
			/// <summary>
			/// Fixed at three words; the read loop fills this array in place, so the length sets
			/// how many serial words are consumed.
			/// </summary>
			public readonly uint[] DeviceSn = new uint[3] ;
			
			public uint ProductId = 0 ;
			
			public uint Version = 0 ;

			public ushort Year = 0 ;

			public byte Month = 0 ;

			public byte Day = 0 ;

            public string DeviceName = null;

            const int DEVICE_NAME_SZ = 20;

            const int PRESET_NAME_SZ = 32;

			/// <summary>
			/// Read-only entry point; it fills the fields from the stream by calling OnStream with
			/// write set to false.
			/// </summary>
			public void Parser(ByteStream bs)
			{
				OnStream(bs, false) ;
			}

			public void OnStream(ByteStream bs, bool write)
			{
				if (write)
				{
					bs.Put(ProductId) ;
					bs.Put(Version) ;
					bs.Put(Year) ;
					bs.Put(Month) ;
					bs.Put(Day) ;

					foreach (uint n in this.DeviceSn)
					{
						bs.Put(n);
					}

                    // The name is encoded as UTF8 and handed to Put with the fixed DEVICE_NAME_SZ
                    // field width.
                    byte[] ps = CommLib.comm.StringHelper.GetUBytes(DeviceName, "UTF8");

                    bs.Put(ps, DEVICE_NAME_SZ);
				}
				else
				{
					ProductId = bs.Get(ProductId) ;
					Version = bs.Get(Version) ;
					Year = bs.Get(Year) ;
					Month = bs.Get(Month) ;
					Day = bs.Get(Day) ;

					for (int i = 0; i < this.DeviceSn.Length; i++)
					{
						this.DeviceSn[i] = bs.Get(this.DeviceSn[i]) ;
					}

                    // Cleared first so that a reply without the name tail leaves an empty string
                    // rather than the previous value.
                    DeviceName = "";

                    // The name is read only when bytes remain after the serial words, so shorter
                    // replies without a name are still accepted.
                    if (bs.GetRemainSize() > 0)
                    {
                        byte[] pdN = bs.GetArray(DEVICE_NAME_SZ);

                        DeviceName = CommLib.comm.StringHelper.MakeStringNoZero(pdN) ;
                    }
				}
			}
		}

		/// <summary>
		/// Float level then uint status, 8 bytes with no padding.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct AmVu
		{
			public float Level;
		    public uint LimStatus;
		}
        #endregion

        /// <summary>
        /// Copies a boxed struct's marshalled form into a new byte array through a temporary
        /// unmanaged buffer sized by Marshal.SizeOf; null input returns null.
        /// </summary>
        private static byte[] RawSerialize(object obj)
        {
            if (obj == null)
            {
                return null;
            }

            int rawsize = System.Runtime.InteropServices.Marshal.SizeOf(obj);
            IntPtr buffer = System.Runtime.InteropServices.Marshal.AllocHGlobal(rawsize);

            System.Runtime.InteropServices.Marshal.StructureToPtr(obj, buffer, false);

            byte[] rawdatas = new byte[rawsize];

            System.Runtime.InteropServices.Marshal.Copy(buffer, rawdatas, 0, rawsize);
            System.Runtime.InteropServices.Marshal.FreeHGlobal(buffer);

            return rawdatas;
        }

        /// <summary>
        /// Rebuilds a struct of anyType from the first SizeOf(anyType) bytes; null input or a
        /// too-short buffer returns null, and extra bytes are ignored. For example, 10 bytes read
        /// as CommPresetInfoGetStr (8 bytes) use only the first 8, and the caller must cast the
        /// returned object.
        /// </summary>
        public static object RawDeserialize(byte[] dats, Type anyType)
        {
            if (dats == null)
            {
                return null;
            }

            int rawsize = System.Runtime.InteropServices.Marshal.SizeOf(anyType);

            if (rawsize > dats.Length)
            {
                return null;
            }

            IntPtr buffer = System.Runtime.InteropServices.Marshal.AllocHGlobal(rawsize);

            System.Runtime.InteropServices.Marshal.Copy(dats, 0, buffer, rawsize);

            object retobj = System.Runtime.InteropServices.Marshal.PtrToStructure(buffer, anyType);
            System.Runtime.InteropServices.Marshal.FreeHGlobal(buffer);

            return retobj;
        }

        /// <summary>
        /// Unboxes to CommAmRcvStr; any other boxed type throws InvalidCastException, and null
        /// throws NullReferenceException.
        /// </summary>
        public static byte[] FuncSetAm(object obj)
        {
            return FuncSetAm((CommAmRcvStr)obj) ;
        }

        /// <summary>
        /// Sends the whole current content of the stream as the payload under the given function
        /// id.
        /// </summary>
        public static byte[] MakeCmdByByteStream(ushort fid, ByteStream bs)
        {
            DataPackage pak = new DataPackage();
            byte[] pd = bs.GetData();

            pak.Create(fid, pd);

            return pak.ToArray();
        }

		/// <summary>
		/// Builds a reset command with no payload; FuncDeviceReset below builds the same frame.
		/// </summary>
		public static byte[] FuncDoTargetReset()
		{
			DataPackage pak = new DataPackage() ;

			pak.Create(FunIndex.PL_FUN_TARGET_RESET, null) ;

			return pak.ToArray() ;
		}

        public static byte[] FuncGetLinkStatus()
        {
            DataPackage pak = new DataPackage();

            pak.Create(FunIndex.PL_FUN_LINK_STATUS_GET, null);

            return pak.ToArray();
        }

        /// <summary>
        /// The payload is the 100-byte marshalled CommAmRcvStr, sent under the audio set code.
        /// </summary>
        public static byte[] FuncSetAm(CommAmRcvStr str)
        {
            DataPackage pak = new DataPackage();

            byte[] pd = RawSerialize(str);

            pak.Create(FunIndex.PL_FUN_AUDIO_SET, pd);

            return pak.ToArray();
        }

        public static byte[] FuncGetAm()
        {
            DataPackage pak = new DataPackage();

            pak.Create(FunIndex.PL_FUN_AUDIO_GET, null);

            return pak.ToArray();
        }

        public static byte[] FuncSetAudio(byte[] dat)
        {
            DataPackage pak = new DataPackage();

            pak.Create(FunIndex.PL_FUN_AUDIO_SET, dat);

            return pak.ToArray();
        }

		/// <summary>
		/// The payload starts with the channel count, followed by the audio bytes, under the
		/// multi-set code.
		/// </summary>
		public static byte[] FuncMultiSetAudio(byte[] dat, uint channels)
		{
			DataPackage pak = new DataPackage();
			ByteStream bs = new ByteStream();

			bs.Put(channels);
			bs.Put(dat);

			pak.Create(FunIndex.PL_FUN_AUDIO_MULTI_SET, bs.GetData());

			return pak.ToArray();
		}

        public static byte[] FuncGetAudio(byte[] dat)
        {
            DataPackage pak = new DataPackage();

            pak.Create(FunIndex.PL_FUN_AUDIO_GET, dat);

            return pak.ToArray();
        }

        public static byte[] FuncSetPresentInfo(CommPresetInfoSetStr str)
        {
            DataPackage pak = new DataPackage();

            byte[] pd = RawSerialize(str);

            pak.Create(FunIndex.PL_FUN_PRESET_INFO_SET, pd);

            return pak.ToArray();
        }

        public static byte[] FuncGetPresentInfo()
        {
            DataPackage pak = new DataPackage();

            pak.Create(FunIndex.PL_FUN_PRESET_INFO_GET, null);

            return pak.ToArray();
        }

		public static byte[] FuncDoPresentSave(CommPresetSaveStr str)
		{
			DataPackage pak = new DataPackage() ;

			pak.Create(FunIndex.PL_FUN_PRESET_SAVE, RawSerialize(str)) ;

			return pak.ToArray() ;
		}

        public static byte[] FuncDoPresentSave(byte[] dat)
        {
            DataPackage pak = new DataPackage();

            pak.Create(FunIndex.PL_FUN_PRESET_SAVE, dat);

            return pak.ToArray();
        }

        /// <summary>
        /// The payload is a newly built AmFramePack written into the stream through its OnStream
        /// write path.
        /// </summary>
        public static byte[] FuncDoPresentSavePage(byte[] dat, int n, int page)
        {
            DataPackage pak = new DataPackage();

            Types.AmFramePack pkT = new WpfDspMan.Types.AmFramePack();

            ByteStream bsg = new ByteStream(0);

            pkT.OnStream(bsg, true);

            pak.Create(FunIndex.PL_FUN_PRESET_SAVE, bsg.GetData());

            return pak.ToArray();
        }

        /// <summary>
        /// Cuts dat into 48-byte pages and sends page number page. With dat of 100 bytes, pages 0
        /// and 1 take 48 bytes each, and page 2 takes 100 - 96 = 4; page * 48 is expected to be
        /// below dat.Length.
        /// </summary>
        public static byte[] FuncDoUpgradeRun(byte[] dat, ushort page, ushort total)
        {
            DataPackage pak = new DataPackage();
            const int sz = 48;

            int pksz;

            if (dat.Length >= page * sz + sz)
            {
                pksz = sz;
            }
            else
            {
                pksz = dat.Length - page * sz;
            }

            // Rounds the size up to a multiple of four; a new array is zeroed, so a 14-byte tail
            // becomes 16 bytes ending in two zeros.
            byte[] pduf = new byte[(pksz + 3) / 4 * 4];

            for (int i = 0; i < pksz; i++)
            {
                pduf[i] = dat[page * sz + i];
            }

            pak.Create(FunIndex.PL_FUN_UPGRADE_PACKAGE, pduf);

            // Page index and total are set on the package after Create has built it.
            pak.SetPage(page, total);

            return pak.ToArray();
        }

        /// <summary>
        /// Same 48-byte slicing and padding as FuncDoUpgradeRun, but each page is sent under
        /// PL_FUN_AM_SYNC.
        /// </summary>
        public static byte[] FuncDoSaveAllPage(byte[] dat, ushort page, ushort total, uint checksum)
        {
            DataPackage pak = new DataPackage();
            const int sz = 48;

            int pksz;

            if (dat.Length >= page * sz + sz)
            {
                pksz = sz;
            }
            else
            {
                pksz = dat.Length - page * sz;
            }

            byte[] pduf = new byte[(pksz + 3) / 4 * 4];

            for (int i = 0; i < pksz; i++)
            {
                pduf[i] = dat[page * sz + i];
            }

            pak.Create(PL_FUN_AM_SYNC, pduf);

            pak.SetPage(page, total);

            return pak.ToArray();
        }

        /// <summary>
        /// General form of the paged builders with the chunk size given by paksz. Page and total go
        /// through the Create overload instead of SetPage. With paksz 64, dat of 200 bytes and cur
        /// 3, the last chunk is 200 - 192 = 8 bytes.
        /// </summary>
        public static byte[] FuncDoPackage(ushort fid,  byte[] dat, ushort cur, ushort tot, int paksz)
		{
			DataPackage pak = new DataPackage() ;
			int sz = paksz;

			int pksz ;

			if (dat.Length >= cur*sz + sz)
			{
				pksz = sz ;
			}
			else
			{
				pksz = dat.Length - cur*sz ;
			}

			byte[] pduf = new byte[(pksz+3)/4*4] ;

			for (int i = 0; i < pksz; i++)
			{
				pduf[i] = dat[cur*sz + i] ;
			}

			pak.Create(fid, cur, tot, pduf) ;

            return pak.ToArray();
		}

		/// <summary>
		/// Sends the whole buffer in one package, with no paging.
		/// </summary>
		public static byte[] FuncDoSaveAll(byte[] dat)
		{
			DataPackage pak = new DataPackage() ;

			pak.Create(PL_FUN_SAVE_ALL, dat) ;

			return pak.ToArray() ;
		}


        public static byte[] FuncDoPresentLoad(CommPresetLoadStr str)
		{
			DataPackage pak = new DataPackage() ;

			pak.Create(PL_FUN_PRESET_LOAD, RawSerialize(str)) ;

			return pak.ToArray() ;
		}

		/// <summary>
		/// Uses the Create overload that takes only the function id.
		/// </summary>
		public static byte[] FuncDoUpgrade()
		{
			DataPackage pak = new DataPackage() ;

			pak.Create(FunIndex.PL_FUN_DO_UPGRADE) ;

			return pak.ToArray() ;
		}

		public static byte[] FuncGetDevInfo()
		{
			DataPackage pak = new DataPackage() ;

			pak.Create(FunIndex.PL_FUN_DEVICE_INFO_GET, null) ;

			return pak.ToArray() ;
		}

        public static byte[] FuncDeviceReset()
        {
            DataPackage pak = new DataPackage();

            pak.Create(FunIndex.PL_FUN_TARGET_RESET, null);

            return pak.ToArray();
        }

		/// <summary>
		/// Asks the target to switch to its bootloader; the payload is null.
		/// </summary>
		public static byte[] FuncDoUpgradeGotoBootLoad()
		{
			DataPackage pak = new DataPackage() ;

			pak.Create(FunIndex.PL_FUN_UPGRADE_TO_BOOTLOAD, null) ;

			return pak.ToArray() ;
		}

		/// <summary>
		/// The payload is tot then cur, each cast to ushort, so values above 65535 wrap. Here
		/// SetPage is called before Create, while FuncDoUpgradeRun calls it after.
		/// </summary>
		public static byte[] FuncGetLoadPackage(int cur, int tot)
		{
			DataPackage pak = new DataPackage() ;

			ByteStream bsg = new ByteStream() ;

			bsg.Put((ushort)tot) ;
			bsg.Put((ushort)cur) ; 
	

			pak.SetPage((ushort)cur, (ushort)(tot)) ;
			pak.Create(FunIndex.PL_FUN_LOAD_PACKAGE, bsg.GetData()) ;

			return pak.ToArray() ;
		}
	}
}
