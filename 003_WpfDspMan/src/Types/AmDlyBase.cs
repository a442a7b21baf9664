/*
 * Holds one delay channel's setting, a ushort step count and a bypass flag, and moves it to and
 * from the byte formats. OnReadWrite passes only Time and Bypass through the ByteFile. OnStream
 * also carries the three reserved fields, so the streamed record keeps its full layout. GetTime
 * and SetTime convert between steps and a real-valued delay, and OnDataCheck limits Bypass to 0 or
 * 1.
 */
using CommLib.bytes;

namespace WpfDspMan.Types
{
    public struct AmDlyBase : IByteReadWrite, IByteStream, IDataCheck
    {
        public ushort Time;   //延时等级（4ms间隔）
        public byte Bypass; //0=>正常运行，1=>旁路

        private byte _unusedByte; //预留
        private uint _unusedWord1;
        private uint _unusedWord2;

        public void OnReadWrite(ByteFile b)
        {
            Time = b & Time;
            Bypass = b & Bypass;
        }

        /// <summary>
        /// m单位
        /// </summary>
        /// <returns></returns>
        public double GetTime()
        {
            // Each step is worth 0.02, so a Time of 50 gives 1.0.
            return Time * 0.02f;
        }
        /// <summary>
        /// 设置m单位
        /// </summary>
        /// <param name="delay"></param>
        public void SetTime(double delay)
        {
            // The cast truncates toward zero, so 0.039 (0.039 / 0.02 ≈ 1.95) stores 1.
            Time = (ushort)(delay / 0.02f);
        }
        public void OnStream(ByteStream bs, bool write)
        {
            // Both branches use one field order, because a read consumes the stream in exactly the
            // sequence a write produced.
            if (write)
            {
                bs.Put(Time);
                bs.Put(Bypass);

                bs.Put(_unusedByte);
                bs.Put(_unusedWord1);
                bs.Put(_unusedWord2);
            }
            else
            {
                Time = bs.Get(Time);
                Bypass = bs.Get(Bypass);

                _unusedByte = bs.Get(_unusedByte);
                _unusedWord1 = bs.Get(_unusedWord1);
                _unusedWord2 = bs.Get(_unusedWord2);
            }
        }
        public override string ToString()
        {
            return "{Time:" + Time + ",Bypass:" + Bypass + ",}";
        }

        public void OnDataCheck()
        {
            if (Bypass > 1)
            {
                Bypass = 1;
            }
        }
    }
}
