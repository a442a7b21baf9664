/*
 * Holds one karaoke treble level as an int, followed on the stream by two reserved ints.
 * OnReadWrite moves only Treble, and OnStream moves all three in declaration order.
 */
using CommLib.bytes;

namespace WpfDspMan.Types
{
    public struct AmKaraokeTreble : IByteReadWrite, IByteStream, IDataCheck
    {
        public int Treble;
        private int _unusedWord2;
        private int _unusedWord3;

        public void OnReadWrite(ByteFile b)
        {
            Treble = b & Treble;
        }
        /// <summary>
        /// The reserved ints are carried through unchanged so the record keeps its three-int shape.
        /// </summary>
        public void OnStream(ByteStream bs, bool write)
        {
            if (write)
            {
                bs.Put(Treble);
                bs.Put(_unusedWord2);
                bs.Put(_unusedWord3);
            }
            else
            {
                Treble = bs.Get(Treble);
                _unusedWord2 = bs.Get(_unusedWord2);
                _unusedWord3 = bs.Get(_unusedWord3);
            }
        }

        /// <summary>
        /// No range is checked here, so Treble is kept exactly as read.
        /// </summary>
        public void OnDataCheck()
        {
        }
        public override string ToString()
        {
            return "{Treble:" + Treble + ",}";
        }
    }
}
