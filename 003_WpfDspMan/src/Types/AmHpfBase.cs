/*
 * Holds high-pass filter settings for one channel: a uint cutoff frequency, a filter type code and
 * a bypass flag. On the stream these are followed by two reserved bytes and a reserved word.
 * OnReadWrite handles only the three live fields, and OnStream moves all six so the record layout
 * stays fixed.
 */
using CommLib.bytes;

namespace WpfDspMan.Types
{
    public struct AmHpfBase : IByteReadWrite, IByteStream, IDataCheck
    {
        public uint Fc;
        public byte Type;  //0 = Peak, 1 = Notch, 4 = LP(2 poles), 18 = LP(4 poles), 5 = HP(2 poles), 19 =HP(4 poles), 见UT_Type
        public byte Bypass; //0=>正常运行，1=>旁路

        private byte _unusedByte1;
        private byte _unusedByte2;
        private uint _unusedWord3;

        public void OnReadWrite(ByteFile b)
        {
            Fc = b & Fc;
            Type = b & Type;
            Bypass = b & Bypass;
        }
        public void OnStream(ByteStream bs, bool write)
        {
            if (write)
            {
                bs.Put(Fc);
                bs.Put(Type);
                bs.Put(Bypass);

                // The reserved fields are written back as they were last read, so a
                // read-then-write round trip keeps them.
                bs.Put(_unusedByte1);
                bs.Put(_unusedByte2);
                bs.Put(_unusedWord3);
            }
            else
            {
                Fc = bs.Get(Fc);
                Type = bs.Get(Type);
                Bypass = bs.Get(Bypass);

                _unusedByte1 = bs.Get(_unusedByte1);
                _unusedByte2 = bs.Get(_unusedByte2);
                _unusedWord3 = bs.Get(_unusedWord3);
            }
        }

        public override string ToString()
        {
            return "{Fc:" + Fc + ",Type:" + Type + ",Bypass:" + Bypass + ",}";
        }

        /// <summary>
        /// No validation is done, so Fc, Type and Bypass pass through unchanged.
        /// </summary>
        public void OnDataCheck()
        {
        }
    }
}
