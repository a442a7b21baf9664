/*
 * Holds a karaoke reverb amount and a bypass flag as ints, plus one reserved int on the stream.
 * OnReadWrite handles Rev and Bypass, and OnStream also carries the reserved word after them.
 */
using CommLib.bytes;

namespace WpfDspMan.Types
{
    public struct AmKaraokeRev : IByteReadWrite, IByteStream, IDataCheck
    {
        public int Rev;//0~100
        public int Bypass; //0=>正常加工，1=>旁路，默认1(旁路) 逐渐变大时混响感变强，感觉信号回荡延长了
        private int _unusedWord3;

        public void OnReadWrite(ByteFile b)
        {
            Rev = b & Rev;
            Bypass = b & Bypass;
        }
        /// <summary>
        /// The reserved int comes last in both branches, so the layout is Rev, Bypass, reserved.
        /// </summary>
        public void OnStream(ByteStream bs, bool write)
        {
            if (write)
            {
                bs.Put(Rev);
                bs.Put(Bypass);
                bs.Put(_unusedWord3);
            }
            else
            {
                Rev = bs.Get(Rev);
                Bypass = bs.Get(Bypass);
                _unusedWord3 = bs.Get(_unusedWord3);
            }
        }

        /// <summary>
        /// Neither the 0 to 100 range of Rev nor the 0/1 values of Bypass is checked.
        /// </summary>
        public void OnDataCheck()
        {
        }
        public override string ToString()
        {
            return "{Rev:"+Rev+",Bypass:"+Bypass+",}";
        }
    }
}
