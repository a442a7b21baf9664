/*
 * Has the same record shape as the input mixer entry (Mode, Gain, Mute, Phase and two spare bytes)
 * but its own mode codes: off, ADC, BT and EXT. OnReadWrite skips the spare bytes. OnStream reads
 * and writes them in the same position, after Phase.
 */
using CommLib.bytes;

namespace WpfDspMan.Types
{
    public struct AmInputModeBase : IByteReadWrite, IByteStream, IDataCheck
    {
        /// <summary>
        /// These codes differ from the INPUT_MODE_* set in AmInputMixerBase, where 2 and 3 mean AUX
        /// and SPDIF, so values cannot be moved between the two structs unchanged.
        /// </summary>
        public const uint INPUT_MODE_OFF = 0;	//Moed0
        public const uint INPUT_MODE_ADC = 1;	//Moed1
        public const uint INPUT_MODE_BT = 2;    //Moed2
        public const uint INPUT_MODE_EXT = 3;	//Moed3

        public uint Mode;
        public float Gain;	//输入增益
        public byte Mute;
        public byte Phase;
        /// <summary>
        /// These private spare bytes are kept only so the streamed layout matches on read and
        /// write.
        /// </summary>
        private byte Unused1;
        private byte Unused2;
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
            // Mode is printed under the label InputMode.
            return "{InputMode:" + Mode + ",Gain:" + Gain + ",Mute:" + Mute + ",Phase:" + Phase + ",Unused1:" + Unused1 + ",Unused2:" + Unused2 + ",}";
        }

        public void OnDataCheck()
        {
        }
    }
}
