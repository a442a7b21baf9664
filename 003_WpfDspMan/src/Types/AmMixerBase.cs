/*
 * Holds one mixer cell: a float gain plus two 16-bit masks, Pass and Phase, followed on the stream
 * by a reserved word. OnReadWrite moves the three live fields and OnStream adds the reserved word.
 * ToString prints the masks in hex.
 */
using CommLib.bytes;

namespace WpfDspMan.Types
{
    public struct AmMixerBase : IByteReadWrite, IByteStream, IDataCheck
    {
        public float Gain;//增益
        public ushort Pass; //低16位有效，逻辑上Mute的关系
        public ushort Phase;//低16位有效，0位0表示正相，1表示反相
        private uint _unusedWord;

        public void OnReadWrite(ByteFile b)
        {
            Gain = b & Gain;
            Pass = b & Pass;
            Phase = b & Phase;
        }
        public void OnStream(ByteStream bs, bool write)
        {
            if (write)
            {
                bs.Put(Gain);
                bs.Put(Pass);
                bs.Put(Phase);
                // The reserved word is written back as last read, keeping the layout identical on
                // both paths.
                bs.Put(_unusedWord);
            }
            else
            {
                Gain = bs.Get(Gain);
                Pass = bs.Get(Pass);
                Phase = bs.Get(Phase);
                _unusedWord = bs.Get(_unusedWord);
            }
        }

        public override string ToString()
        {
            string str = "";
            str += "[";
            str += Gain;
            str += "]";
            // The x8 format pads to eight hex digits, so a Pass of 3 prints as 00000003. Gain is
            // wrapped in square brackets.
            return "{Gain:" + str + ",Pass:" + string.Format("{0:x8}", Pass) + ",Phase:" + string.Format("{0:x8}", Phase) + "}";
        }

        public void OnDataCheck()
        {
        }
    }
}
