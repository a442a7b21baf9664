/*
 * Holds a karaoke echo amount and a bypass flag as ints, plus one reserved int on the stream.
 * OnReadWrite handles Echo and Bypass, and OnStream also carries the reserved word after them.
 */
using CommLib.bytes;

namespace WpfDspMan.Types
{
    public struct AmKaraokeEcho : IByteReadWrite, IByteStream, IDataCheck
    {
        public int Echo;//0~100
        public int Bypass; //0=>正常加工，1=>旁路(保留为空)，默认1(旁路) 最大为1秒左右的延时
        private int _unusedWord3;

        public void OnReadWrite(ByteFile b)
        {
            Echo = b & Echo;
            Bypass = b & Bypass;
        }
        /// <summary>
        /// The reserved int comes last in both branches, so the layout is Echo, Bypass, reserved.
        /// </summary>
        public void OnStream(ByteStream bs, bool write)
        {
            if (write)
            {
                bs.Put(Echo);
                bs.Put(Bypass);
                bs.Put(_unusedWord3);
            }
            else
            {
                Echo = bs.Get(Echo);
                Bypass = bs.Get(Bypass);
                _unusedWord3 = bs.Get(_unusedWord3);
            }
        }

        /// <summary>
        /// Neither the 0 to 100 range of Echo nor the 0/1 values of Bypass is checked.
        /// </summary>
        public void OnDataCheck()
        {
        }
        public override string ToString()
        {
            return "{Echo:"+Echo+",Bypass:"+Bypass+",}";
        }
    }
}
