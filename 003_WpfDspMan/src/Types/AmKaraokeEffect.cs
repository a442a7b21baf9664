/*
 * Selects the karaoke effect mode as an int, followed on the stream by two reserved ints.
 * OnReadWrite moves only Mode, and OnStream moves all three in order. OnDataCheck pulls
 * out-of-range modes back into the listed set.
 */
using CommLib.bytes;

namespace WpfDspMan.Types
{
    public struct AmKaraokeEffect : IByteReadWrite, IByteStream, IDataCheck
    {
        public int Mode;//0 ADT，1回声，2长混响，3短混响，28切换
        private int _unusedWord2;
        private int _unusedWord3;
        public void OnReadWrite(ByteFile b)
        {
            Mode = b & Mode;
        }
        /// <summary>
        /// The reserved ints are read and rewritten as they were, which keeps the three-int layout.
        /// </summary>
        public void OnStream(ByteStream bs, bool write)
        {
            if (write)
            {
                bs.Put(Mode);
                bs.Put(_unusedWord2);
                bs.Put(_unusedWord3);
            }
            else
            {
                Mode = bs.Get(Mode);
                _unusedWord2 = bs.Get(_unusedWord2);
                _unusedWord3 = bs.Get(_unusedWord3);
            }
        }

        public void OnDataCheck()
        {
            // Values above 3 are clamped to 3, except the switch value 28 noted above. Negative
            // values are not changed by this check.
            if (Mode > 3 && Mode != 28)
            {
                Mode = 3;
            }
        }

        public override string ToString()
        {
            // Only Mode is printed. The reserved ints are left out.
            return "{Mode:" + Mode + ",}";
        }
    }
}
