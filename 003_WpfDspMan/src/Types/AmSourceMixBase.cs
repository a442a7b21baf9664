/*
 * Picks a main audio source and a source mixed into it, each by a TYPE_* code, with a float gain
 * for each. OnReadWrite and OnStream both move the four fields in the same order. OnDataCheck
 * clamps the two type codes into the defined range.
 */
using CommLib.bytes;

namespace WpfDspMan.Types
{
    public struct AmSourceMixBase : IByteReadWrite, IByteStream, IDataCheck
    {
        public const ushort TYPE_NONE = 0;
        public const ushort TYPE_HIGH = 1;
        public const ushort TYPE_LOW = 2;
        public const ushort TYPE_DIGIT = 3;
        public const ushort TYPE_BLE = 4;
        /// <summary>
        /// TYPE_MAX is an upper bound, not a selectable type. The highest accepted code is TYPE_MAX
        /// - 1.
        /// </summary>
        public const ushort TYPE_MAX = 5; //枚举最大 TYPE_MICPHONE
        //
        public ushort MainType;
        public ushort MixType;
        public float MainGain;
        public float MixGain;
        public void OnReadWrite(ByteFile b)
        {
            MainType = b & MainType;
            MixType = b & MixType;
            MainGain = b & MainGain;
            MixGain = b & MixGain;
        }
        public void OnStream(ByteStream bs, bool write)
        {
            if (write)
            {
                bs.Put(MainType);
                bs.Put(MixType);
                bs.Put(MainGain);
                bs.Put(MixGain);
            }
            else
            {
                MainType = bs.Get(MainType);
                MixType = bs.Get(MixType);
                MainGain = bs.Get(MainGain);
                MixGain = bs.Get(MixGain);
            }
        }
        public void OnDataCheck()
        {
            if (MainType < 0)
                MainType = 0;
            // Codes at or above 5 become 4, so a MainType of 7 is stored as TYPE_BLE. MainGain and
            // MixGain are not checked.
            if (MainType >= TYPE_MAX)
                MainType = TYPE_MAX - 1;
            if (MixType < 0)
                MixType = 0;
            if (MixType >= TYPE_MAX)
                MixType = TYPE_MAX - 1;
        }
        public override string ToString()
        {
            return "{MainType:" + MainType + ",MixType:" + MixType + ",MainGain:" + MainGain + ",MixGain:" + MixGain + ",}";
        }

    }
}
