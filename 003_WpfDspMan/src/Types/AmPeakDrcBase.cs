/*
 * Holds peak limiter settings: threshold, ratio, hold, release, knee and bypass. OnReadWrite
 * passes all six through the ByteFile, taking Knee before Release. OnStream moves only Thrd,
 * Release and Bypass, so after a stream read Ratio, Hold and Knee keep whatever values they had
 * before.
 */
using CommLib.bytes;

namespace WpfDspMan.Types
{
    public struct AmPeakDrcBase : IByteReadWrite, IByteStream, IDataCheck
    {
        public float Thrd;//阈值+28---00
        public float Ratio;//比例，默认值4。用于计算压缩比,
        public uint Hold;//保持
        public uint Release;	//延冻(g_MaxRelease,  0.14)
        public uint Knee;	//拐点:default 2, "0=Hard Knee 1=medium knee 2=soft knee"
        public uint Bypass;	//0=>正常运行，1=>旁路, 默认1 ，0是正常模式
        public void OnReadWrite(ByteFile b)
        {
            Thrd = b & Thrd;
            Ratio = b & Ratio;
            Hold = b & Hold;
            Knee = b & Knee;
            Release = b & Release;
            Bypass = b & Bypass;
        }
        /// <summary>
        /// The stream order is Thrd, Release, Bypass in both branches.
        /// </summary>
        public void OnStream(ByteStream bs, bool write)
        {
            if (write)
            {
                bs.Put(Thrd);
                bs.Put(Release);
                bs.Put(Bypass);
            }
            else
            {
                Thrd = bs.Get(Thrd);
                Release = bs.Get(Release);
                Bypass = bs.Get(Bypass);
            }
        }

        public override string ToString()
        {
            return "{Thrd:"+Thrd+",Ratio:"+Ratio+",Hold:"+Hold+",Release:"+Release+",Knee:"+Knee+",Bypass:"+Bypass+",}";
        }

        /// <summary>
        /// No range check is done, so all six fields are kept as given.
        /// </summary>
        public void OnDataCheck()
        {
        }
    }
}
