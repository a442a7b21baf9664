/*
 * Carries one parametric EQ band between the app and the byte formats: gain, Q, centre frequency,
 * filter type code and bypass flag. OnReadWrite and OnStream handle the same five fields in the
 * same order, and there are no reserved fields.
 */
using CommLib.bytes;

namespace WpfDspMan.Types
{
    public struct AmEqBase : IByteReadWrite, IByteStream, IDataCheck
    {
        public float Gain;//增益
        public float Q;     //滤波器Q 1 ~ 5
        public ushort Fc;	//滤波器中心频率 Hz
        public byte Type;//0 = Peak, 1 = Notch, 4 = LP(2 poles), 18 = LP(4 poles), 5 = HP(2 poles), 19 =HP(4 poles), 见UT_Type

        public byte Bypass; //0=>正常运行，1=>旁路

        public void OnReadWrite(ByteFile b)
        {
            Gain = b & Gain;
            Q = b & Q;
            Fc = b & Fc;
            Type = b & Type;
            Bypass = b & Bypass;
        }
        /// <summary>
        /// The field order must match between the branches, or a read would assign bytes to the
        /// wrong fields.
        /// </summary>
        public void OnStream(ByteStream bs, bool write)
        {
            if (write)
            {
                bs.Put(Gain);
                bs.Put(Q);
                bs.Put(Fc);
                bs.Put(Type);
                bs.Put(Bypass);
            }
            else
            {
                Gain = bs.Get(Gain);
                Q = bs.Get(Q);
                Fc = bs.Get(Fc);
                Type = bs.Get(Type);
                Bypass = bs.Get(Bypass);
            }
        }

        public override string ToString()
        {
            return "{Type:" + Type + ",Q:" + Q + ",Fc:" + Fc + ",Gain:" + Gain + ",Bypass:" + Bypass + ",}";
        }

        /// <summary>
        /// No range check is done here, so Q, Fc and Type are kept exactly as read.
        /// </summary>
        public void OnDataCheck()
        {
        }
    }
}
