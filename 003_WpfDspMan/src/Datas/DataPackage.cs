/*
 * Builds, serializes and parses the device's framed packets. Each packet holds a 32-bit header
 * mark, a function code, the payload length in 4-byte words, the total and current packet numbers,
 * the payload and a 32-bit checksum, so there are 16 bytes of framing around the payload. Outgoing
 * packets go through Create and then ToArray. Incoming bytes go through FromArray, then IsDone,
 * CheckCrc and GetData. Header id, product id and the multi-packet buffer are static, so every
 * instance shares them; the buffer is emptied only by ResetPacks or by a packet that announces a
 * different total.
 */
using System.Collections.Generic;

using CommLib.bytes;

using PortLib;
using PortLib.Port.Usb;

namespace WpfDspMan.Datas
{
    public class DataPackage
    {
        private const bool DEBUG = false;

        /// <summary>
        /// 包头标记（包标识）
        /// </summary>
        public const uint FRAME_HEADER_ID = 0x12167707;

        /// <summary>
        /// 硬件机器参数
        /// </summary>
        public static uint HeaderId;
        /// <summary>
        /// Static, and used as the product id by the Create overloads that take no pid; the
        /// parameterless constructor sets it back to 0 for all instances.
        /// </summary>
        public static uint ProductId = 0;

        /// <summary>
        /// 数据
        /// </summary>
        public ushort FunIndex = 0;
        /// <summary>
        /// Zero-based slot in ListPak where FromArray stores this packet's payload.
        /// </summary>
        private ushort _pakCur = 0; // 第几包
        /// <summary>
        /// 0 marks a single packet; any value above 0 turns on the multi-packet buffer.
        /// </summary>
        private ushort _pakTot = 0; // 总几包
        /// <summary>
        /// Payload size in bytes; on the wire it is sent divided by 4.
        /// </summary>
        private ushort _dataLen = 0;
        public byte[] Datas = null;
        private uint _crc = 0;

        // 多包数据用
        private static readonly List<byte[]> ListPak = new List<byte[]>();

        /// <summary>
        /// Besides clearing this instance, it resets the static header and product ids. Packets
        /// later built with the stored ProductId then go out with 0 until a Create call passes a
        /// pid.
        /// </summary>
        public DataPackage()
        {
            HeaderId = FRAME_HEADER_ID;
            ProductId = 0;

            FunIndex = 0;
            _pakCur = 0;
            _pakTot = 0;
            _dataLen = 0;
            Datas = null;
            _crc = 0;
        }

        public DataPackage(uint pid
                    , ushort addr    // 机器地址，
                    , ushort fid    // 操作码
                    , byte[] array   // 数据
                    )
        {
            Create(pid, addr, fid, array);
        }

        public DataPackage(ushort addr // 机器地址，
                          , ushort fid // 操作码
                          , byte[] array // 数据
                          )
        {
            Create(ProductId, addr, fid, array);
        }


        public static void ResetPacks()
        {
            ListPak.Clear();
        }

        /// <summary>
        /// Clones the array so later changes by the caller cannot alter the payload, and computes
        /// the checksum at once. Packet numbers are not touched, so a reused instance keeps its old
        /// ones unless SetPage is called.
        /// </summary>
        private void Create(uint pid
            , ushort addr // 机器地址，
            , ushort fid // 操作码
            , byte[] array// 数据
            )
        {
            HeaderId = FRAME_HEADER_ID;

            ProductId = pid;
            FunIndex = fid;
            if (array != null)
            {
                _dataLen = (ushort) array.Length;
                Datas = (byte[]) array.Clone();
            }
            else
            {
                _dataLen = 0;
                Datas = null;
            }
            _crc = MakeArrayCrc32(Datas,_dataLen);
        }

        public void Create(ushort fid, byte[] array)// 数据
        {
            Create(ProductId, 0, fid, array);
        }

        public void Create(ushort fid)// 数据
        {
            Create(ProductId, 0, fid, null);
        }

        // 为扩展字段增加
        public void Create(ushort fid, ushort cur, ushort tot, byte[] array)// 数据
        {
            // Create runs first and computes the checksum; SetPage then sets only the packet
            // numbers and leaves the checksum as it is.
            Create(ProductId, 0, fid, array);
            SetPage(cur, tot);
        }

        public int GetCur()
        {
            return _pakCur;
        }

        public int GetTot()
        {
            return _pakTot;
        }

        public void SetPage(ushort cur, ushort tot)
        {
            _pakCur = cur;
            _pakTot = tot;
        }

        /// <summary>
        /// Starts from the word count, adds each full 4-byte group read little-endian, and returns
        /// the two's complement of the sum; bytes after the last full group are not counted.
        /// Example: size 8 with bytes 01 00 00 00 02 00 00 00 gives 2 + 1 + 2 = 5, and ~5 + 1 =
        /// 0xFFFFFFFB. A size of 0 or a null list gives 0.
        /// </summary>
        private static uint MakeArrayCrc32(IReadOnlyList<byte> a, uint size)
        {
            uint crc = size/4; // 取值总数，也是循环次数
            if (size == 0)
            {
                return 0;
            }
            if (a != null)
            {
                for (int i = 0; i < size; i = i + 4)
                {
                    if (i + 3 < size) // 防止越界
                    {
                        //每四个字节顺序递增8的位移，加起来为双字
                        uint v = ((uint) (a[i + 3]&0xFF) << 24) +((uint) (a[i + 2]&0xFF) << 16) +
                                 ((uint) (a[i + 1]&0xFF) << 8) +(uint) (a[i]&0xFF);
                        crc += v;
                    }
                }
                crc = (~crc) + 1;
            }
            else
            {
                return 0;
            }
            return crc;
        }

        /// <summary>
        /// Same sum as the private overload, taken over the whole list; Count is read before any
        /// check, so a null list throws.
        /// </summary>
        public static uint MakeArrayCrc32(IReadOnlyList<byte> a)
        {
            uint size = (uint) a.Count;
            uint crc = size/4; // 取值总数，也是循环次数
            if (size == 0)
            {
                return 0;
            }

            for (int i = 0; i < size; i = i + 4)
            {
                if (i + 3 < size) // 防止越界
                {
                    //每四个字节顺序递增8的位移，加起来为双字
                    uint v = ((uint) (a[i + 3] & 0xFF) << 24) + ((uint) (a[i + 2] & 0xFF) << 16) +
                             ((uint) (a[i + 1] & 0xFF) << 8) + (uint) (a[i] & 0xFF);
                    crc += v;
                }
            }
            crc = (~crc) + 1;
            return crc;
        }

        /// <summary>
        /// Same checksum read straight from the receive pipe starting at begin, so a packet can be
        /// checked before it is copied out of the pipe.
        /// </summary>
        public static uint MakePipeCrc32(DataPipe pipe,int begin, int size)
        {
            uint crc = (uint)size / 4; // 取值总数，也是循环次数
            if (size == 0)
            {
                return 0;
            }
            if (pipe != null)
            {
                for (int i = 0; i < size; i = i + 4)
                {
                    if (i + 3 < size && i+3 < pipe.Count) // 防止越界
                    {
                        //每四个字节顺序递增8的位移，加起来为双字
                        uint v = ((uint)(pipe[begin + i + 3] & 0xFF) << 24) + ((uint)(pipe[begin + i + 2] & 0xFF) << 16) +
                                 ((uint)(pipe[begin + i + 1] & 0xFF) << 8) + (uint)(pipe[begin + i] & 0xFF);
                        crc += v;
                    }
                }
                crc = (~crc) + 1;
            }
            else
            {
                return 0;
            }
            return crc;
        }

        /// <summary>
        /// Reads the fields in the order ToStream writes them and turns the word count back into
        /// bytes. Unlike FromArray, it does not fill ListPak, and it returns true in every case.
        /// </summary>
        private bool FromStream(ByteStream bs)
        {
            var list = new List<byte>();

            HeaderId = bs.Get(HeaderId);
            FunIndex = bs.Get(FunIndex);
            _dataLen = bs.Get(_dataLen);
            _dataLen = (ushort)(_dataLen*4);
            _pakTot = bs.Get(_pakTot);
            _pakCur = bs.Get(_pakCur);
            for (int i = 0; i < (int) _dataLen; i++)
            {
                var v = bs.Get((byte) 0);
                list.Add(v);
            }
            Datas = list.ToArray();
            _crc = bs.Get(_crc);

            return true;
        }


        /// <summary>
        /// True once the number of filled slots reaches the announced total; with a total of 0 this
        /// holds at once, so single packets pass straight through.
        /// </summary>
        public bool IsDone()
        {
            return GetPackTotal() >= _pakTot;
        }

        /// <summary>
        /// For a multi-packet transfer, joins the slots in packet order; empty slots add nothing.
        /// </summary>
        public byte[] GetData()
        {
            if (_pakTot < 1)    // 单包时不会被存表
            {
                return Datas;
            }

            var array = new List<byte>();
            foreach (var item in ListPak)
            {
                array.AddRange(item);
            }

            return array.ToArray();
        }

        /// <summary>
        /// 组成多包从1算起
        /// </summary>
        /// <returns></returns>
        public static int GetNeedPackage()
        {
            // Returns the 1-based number of the first missing slot, or 0 when every slot is filled
            // or the buffer is empty. Example: with a total of 3 and slots 0 and 2 filled, it
            // returns 2.
            for (int i = 0; i < ListPak.Count; i++)
            {
                if (ListPak[i] == null)
                {
                    return i+1;
                }
                if (ListPak[i].Length == 0)
                {
                    return i+1;
                }
            }
            return 0;
        }

        private static int GetPackTotal()
        {
            int n = 0;
            for (int i = 0; i < ListPak.Count; i++)
            {
                if (ListPak[i] != null)
                {
                    if (ListPak[i].Length > 0)
                    {
                        n++;
                    }
                }
            }
            return n;
        }

        /// <summary>
        /// Parses one packet starting at pos and returns the offset just after its checksum. It
        /// returns 0 when the array is null or fewer than 16 bytes remain from pos.
        /// </summary>
        public int FromArray(byte[] array, int pos)
        {
            var list = new List<byte>();
            if (array == null)
            {
                return 0;
            }
            if (pos + 16 > array.Length)// 不够量
            {
                return 0;
            }

            HeaderId = ByteHelper.ArrayGetU32(array, pos);
            pos += 4;

            FunIndex = ByteHelper.ArrayGetU16(array, pos);
            pos += 2; // 注意不要加4非2

            _dataLen = ByteHelper.ArrayGetU16(array, pos);
            // The field counts 4-byte words, so a value of 3 means 12 payload bytes.
            _dataLen = (ushort)(_dataLen*4);
            pos += 2; // 注意不要加4非2

            // As in FromStream, the total comes before the current index, matching ToStream's
            // write order.
            _pakTot = ByteHelper.ArrayGetU16(array, pos);
            pos += 2; // 注意不要加4非2

            _pakCur = ByteHelper.ArrayGetU16(array, pos);
            pos += 2; // 注意不要加4非2

            // 为应付非满包的情况
            for (int i = 0; i < (int) _dataLen && i + pos < array.Length; i++)
            {
                list.Add(array[pos + i]);
            }

            Datas = (byte[]) list.ToArray().Clone();
            // Advances by the announced length even when fewer bytes were copied, so the checksum
            // is read from where a full packet would put it.
            pos += (int) _dataLen;

            _crc = ByteHelper.ArrayGetU32(array, pos);
            pos += 4;

            // A packet announcing a different total from the number of slots in the buffer starts
            // a new transfer: the buffer is cleared and refilled with empty slots. Packets with an
            // empty payload, or with a number at or beyond the total, are not stored.
            if (_pakTot > 0)
            {
                if (ListPak.Count != _pakTot)
                {
                    ListPak.Clear();
                    for (int i = 0; i < (int) _pakTot; i++)
                    {
                        ListPak.Add(new byte[0]);
                    }
                }
                if (Datas.Length != 0 && _pakCur < ListPak.Count)
                {
                    ListPak[_pakCur] = Datas;
                }
            }

            return pos;
        }

        /// <summary>
        /// The recomputed value covers Datas, which in a multi-packet transfer is only the latest
        /// packet's payload.
        /// </summary>
        public bool CheckCrc()
        {
            uint crc = MakeArrayCrc32(Datas, _dataLen);
            if (crc == _crc)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Recomputes the checksum from the current payload before writing it, so the sent value
        /// matches Datas. Example: an 8-byte payload writes a length field of 2.
        /// </summary>
        private bool ToStream(ByteStream bs)
        {
            bs.Put(HeaderId);
            bs.Put(FunIndex);
            bs.Put((ushort) (_dataLen/4));
            bs.Put(_pakTot);
            bs.Put(_pakCur);
            if (Datas != null)
            {
                foreach (var v in Datas)
                {
                    bs.Put(v);
                }
            }
            _crc = MakeArrayCrc32(Datas, _dataLen);
            bs.Put(_crc);

            return true;
        }

        public byte[] ToArray()
        {
            var bs = new ByteStream(0); // 写，可以识别所有端
            if (!ToStream(bs))
            {
                return null;
            }
            else
            {
                return bs.GetData();
            }
        }


        public bool FromArray(byte[] array)
        {
            var bs = new ByteStream(array);

            return FromStream(bs);
        }


        /// <summary>
        /// Len shows the byte count, not the word count sent on the wire.
        /// </summary>
        public override string ToString()
        {
            string s = "{";

            s += string.Format("Hid:{0:X},", HeaderId);
            s += string.Format("Fid:{0:X},", FunIndex);
            s += string.Format("Len:{0:X},", _dataLen);
            s += string.Format("Cur:{0:X},", _pakCur);
            s += string.Format("Tot:{0:X},", _pakTot);
            s += ("Dat:" + SDK.DumpArray(Datas) + ",");
            s += string.Format("Crc:{0:X},", _crc);
            s += ("}");

            return s;
        }
    }
}
