/*
 * Holds one RMS compressor's settings and moves them through a ByteStream. OnStream writes or
 * reads the two floats and four uints in one fixed order, so a record read back fills the same
 * fields it was written from.
 */
using CommLib.bytes;

namespace WpfDspMan.Types
{
    /// <summary>
    /// RMS compressor record, streamed in field order.
    /// </summary>
    public struct AmRmsDrcBase : IByteStream
    {
        public float Thrd;//阈值
        public float Ratio;//比例
        public uint Hold;//保持
        public uint Attack;//启动
        public uint Release;//释放
        public uint Knee;//拐点
        public void OnStream(ByteStream bs, bool write)
        {
            if (write)
            {
                bs.Put(Thrd);
                bs.Put(Ratio);
                bs.Put(Hold);
                bs.Put(Attack);
                bs.Put(Release);
                bs.Put(Knee);
            }
            else
            {
                // Reads must follow the same order as the writes above. Each Get takes the field
                // only to pick which type to read.
                Thrd = bs.Get(Thrd);
                Ratio = bs.Get(Ratio);
                Hold = bs.Get(Hold);
                Attack = bs.Get(Attack);
                Release = bs.Get(Release);
                Knee = bs.Get(Knee);
            }
        }

        public override string ToString()
        {
            return "{Thrd:"+Thrd+",Ratio:"+Ratio+",Hold:"+Hold+",Attack:"+Attack+",Release:"+Release+",Knee:"+Knee+",}";
        }
    }
}
