/*
 * Holds a channel's gain stage: gain, mute, phase invert, command source and EQ bypass, plus one
 * reserved word that only OnStream carries. OnDataCheck keeps values in range before use by
 * clamping Gain and limiting the mute and phase flags.
 */
using CommLib.bytes;

namespace WpfDspMan.Types
{
    public struct AmGainBase : IByteReadWrite, IByteStream, IDataCheck
    {
        public float Gain;//增益
        public byte Mute;  //强制mute
        public byte Phase; //反相
        public byte CmdType;//来源类型 0/1:用户
        public byte EqByPass;//参数均衡旁路，0正常EQ ， 1旁路

        private uint _unusedWord3;

        public void OnReadWrite(ByteFile b)
        {
            Gain = b & Gain;
            Mute = b & Mute;
            Phase = b & Phase;
            CmdType = b & CmdType;
            EqByPass = b & EqByPass;
        }
        public void OnStream(ByteStream bs, bool write)
        {
            if (write)
            {
                bs.Put(Gain);
                bs.Put(Mute);
                bs.Put(Phase);
                bs.Put(CmdType);
                bs.Put(EqByPass);
                // The reserved word is written back with whatever value was last read, so a
                // read-then-write round trip keeps it.
                bs.Put(_unusedWord3);
            }
            else
            {
                Gain = bs.Get(Gain);
                Mute = bs.Get(Mute);
                Phase = bs.Get(Phase);
                CmdType = bs.Get(CmdType);
                EqByPass = bs.Get(EqByPass);
                _unusedWord3 = bs.Get(_unusedWord3);
            }
        }

        public override string ToString()
        {
            // Mute is printed under the label Pass.
            return "{Gain:" + Gain + ",Pass:" + Mute + ",Phase:" + Phase + ",CmdType:" + CmdType + ",EqByPass:" + EqByPass + ",_unusedWord3:" + _unusedWord3 + ",}";
        }

        public void OnDataCheck()
        {

            // Gain is clamped to -60..15, so 20 becomes 15 and -80 becomes -60. CmdType and
            // EqByPass are not checked.
            if (Gain < -60.0f)
                Gain = -60.0f;
            else if (Gain > 15.0f)
                Gain = 15.0f;

            // Any Mute or Phase above 1, for example 5, becomes 1.
            if (Mute < 0)
                Mute = 0;
            else if (Mute > 1)
                Mute = 1;
            if (Phase < 0)
                Phase = 0;
            else if (Phase > 1)
                Phase = 1;
        }
    }
}
