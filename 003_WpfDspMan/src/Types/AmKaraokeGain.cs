/*
 * Holds one karaoke gain level as an int, followed on the stream by two reserved ints. OnReadWrite
 * moves only Gain, and OnStream moves all three in declaration order.
 */
using CommLib.bytes;

namespace WpfDspMan.Types
{
    public struct AmKaraokeGain : IByteReadWrite, IByteStream, IDataCheck
    {
        public int Gain;//0~100
        private int _unusedWord2;
        private int _unusedWord3;

        public void OnReadWrite(ByteFile b)
        {
            Gain = b & Gain;
        }
        /// <summary>
        /// The reserved ints are carried through unchanged so the record keeps its three-int shape.
        /// </summary>
        public void OnStream(ByteStream bs, bool write)
        {
            if (write)
            {
                bs.Put(Gain);
                bs.Put(_unusedWord2);
                bs.Put(_unusedWord3);
            }
            else
            {
                Gain = bs.Get(Gain);
                _unusedWord2 = bs.Get(_unusedWord2);
                _unusedWord3 = bs.Get(_unusedWord3);
            }
        }

        /// <summary>
        /// The 0 to 100 range noted on Gain is not enforced here.
        /// </summary>
        public void OnDataCheck()
        {
        }
        public override string ToString()
        {
            return "{Gain:" + Gain + ",}";
        }
    }
}
