/*
 * Holds one packet of a chunked file transfer. Each frame repeats the whole file's size and CRC
 * and the packet count, then gives this packet's index and a data slice. The ByteFile path covers
 * only the four header fields, while OnStream also moves Data.
 */
using CommLib.bytes;

namespace WpfDspMan.Types
{
    public class AmFramePack : IByteReadWrite, IByteStream
    {
        public const int FRAME_SIZE = 48;//帧数据

        public uint FileSize;
        public uint FileCrc;
        public ushort PackTot = 0;
        public ushort PackCur;//由0开始
        public byte[] Data;

        public void OnReadWrite(ByteFile b)
        {
            FileSize = b & FileSize;
            FileCrc = b & FileCrc;
            PackTot = b & PackTot;
            PackCur = b & PackCur;
        }
        public void OnStream(ByteStream bs, bool write)
        {
            if (write)
            {
                bs.Put(FileSize);
                bs.Put(FileCrc);
                bs.Put(PackTot);
                bs.Put(PackCur);
                // Nothing here sizes Data before writing, so the frame carries FRAME_SIZE bytes
                // only if the caller filled Data to that length.
                bs.Put(Data);
            }
            else
            {
                FileSize = bs.Get(FileSize);
                FileCrc = bs.Get(FileCrc);
                PackTot = bs.Get(PackTot);
                PackCur = bs.Get(PackCur);
                // On read, the stream is asked for FRAME_SIZE (48) bytes for Data.
                Data = bs.Get(Data, FRAME_SIZE);
            }
        }
    }
}
