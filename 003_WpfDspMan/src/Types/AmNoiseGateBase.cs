/*
 * Holds one noise-gate setting as a float, followed on the stream by two reserved words.
 * OnReadWrite moves only NoiseGate, OnStream moves all three, and no range check is applied.
 */
using CommLib.bytes;

namespace WpfDspMan.Types
{
    public struct AmNoiseGateBase : IByteReadWrite, IByteStream, IDataCheck
    {
        public float NoiseGate;//增益
        private uint _unusedWord1;
        private uint _unusedWord2;

        public void OnReadWrite(ByteFile b)
        {
            NoiseGate = b & NoiseGate;
        }
        /// <summary>
        /// The reserved words are read and rewritten unchanged so the streamed layout matches on
        /// both paths.
        /// </summary>
        public void OnStream(ByteStream bs, bool write)
        {
            if (write)
            {
                bs.Put(NoiseGate);
                bs.Put(_unusedWord1);
                bs.Put(_unusedWord2);
            }
            else
            {
                NoiseGate = bs.Get(NoiseGate);
                _unusedWord1 = bs.Get(_unusedWord1);
                _unusedWord2 = bs.Get(_unusedWord2);
            }
        }

        public override string ToString()
        {
            return "{NoiseGate:" + NoiseGate + "}";
        }

        public void OnDataCheck()
        {
        }
    }
}
