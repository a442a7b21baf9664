/*
 * Holds one karaoke bass level as an int, followed on the stream by two reserved ints. OnReadWrite
 * moves only Bass, and OnStream moves all three in declaration order.
 */
using CommLib.bytes;

namespace WpfDspMan.Types
{
    public struct AmKaraokeBass : IByteReadWrite, IByteStream, IDataCheck
    {
        public int Bass;//0~100
        private int _unusedWord2;
        private int _unusedWord3;

        public void OnReadWrite(ByteFile b)
        {
            Bass = b & Bass;
        }
        /// <summary>
        /// The reserved ints are read and rewritten unchanged, which keeps the three-int layout.
        /// </summary>
        public void OnStream(ByteStream bs, bool write)
        {
            if (write)
            {
                bs.Put(Bass);
                bs.Put(_unusedWord2);
                bs.Put(_unusedWord3);
            }
            else
            {
                Bass = bs.Get(Bass);
                _unusedWord2 = bs.Get(_unusedWord2);
                _unusedWord3 = bs.Get(_unusedWord3);
            }
        }

        /// <summary>
        /// The 0 to 100 range noted on Bass is not enforced here.
        /// </summary>
        public void OnDataCheck()
        {
        }
        public override string ToString()
        {
            return "{Bass:" + Bass + ",}";
        }
    }
}
