/*
 * Holds one input's mixer entry: a source mode chosen from the INPUT_MODE_* codes, an input gain,
 * and mute and phase flags, with two spare bytes in the streamed record. OnReadWrite covers Mode,
 * Gain, Mute and Phase. OnStream also carries Unused1 and Unused2, which are public here.
 */
using CommLib.bytes;

namespace WpfDspMan.Types
{
    public struct AmInputMixerBase : IByteReadWrite, IByteStream, IDataCheck
    {
        /// <summary>
        /// These are the codes for Mode. OnDataCheck does not check that Mode is one of them.
        /// </summary>
        public const uint INPUT_MODE_OFF = 0;
        public const uint INPUT_MODE_SPK = 1;
        public const uint INPUT_MODE_AUX = 2;
        public const uint INPUT_MODE_SPDIF = 3;
        public const uint INPUT_MODE_BT = 4;
        //
        public uint Mode;  //输入模式
        public float Gain;	//输入增益
        public byte Mute;
        public byte Phase;
        public byte Unused1;
        public byte Unused2;
        public void OnReadWrite(ByteFile b)
        {
            Mode = b & Mode;
            Gain = b & Gain;
            Mute = b & Mute;
            Phase = b & Phase;
        }
        public void OnStream(ByteStream bs, bool write)
        {
            if (write)
            {
                bs.Put(Mode);
                bs.Put(Gain);
                bs.Put(Mute);
                bs.Put(Phase);
                // The spare bytes are streamed in both branches so the read and write layouts
                // match field for field.
                bs.Put(Unused1);
                bs.Put(Unused2);
            }
            else
            {
                Mode = bs.Get(Mode);
                Gain = bs.Get(Gain);
                Mute = bs.Get(Mute);
                Phase = bs.Get(Phase);
                Unused1 = bs.Get(Unused1);
                Unused2 = bs.Get(Unused2);
            }
        }

        public override string ToString()
        {
            return "{Mode:"+Mode+",Gain:"+Gain+",Mute:"+Mute+",Phase:"+Phase+",Unused1:"+Unused1+",Unused2:"+Unused2+",}";
        }

        /// <summary>
        /// No range check is done, so Mode, Gain and the flags are kept as read.
        /// </summary>
        public void OnDataCheck()
        {
        }
    }
}
