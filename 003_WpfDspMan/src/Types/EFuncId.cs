/*
 * Function ids laid out as consecutive blocks, where each block starts at the previous start plus
 * that block's entry count.
 */
namespace WpfDspMan.Types
{
    public enum EFuncId
    {
        MAX_CH = 8,
        MAX_EQ = 31,

        L0_SOURCE = 0,
        L1_GAIN = 1,
        /// <summary>
        /// The PEQ block spans MAX_CH * MAX_EQ = 8 * 31 = 248 ids, so L3_HPE starts at 17 + 248 =
        /// 265.
        /// </summary>
        L2_PEQ = 17,
        L3_HPE = 265,
        /// <summary>
        /// Each of these blocks spans MAX_CH = 8 ids, for example 265 + 8 = 273.
        /// </summary>
        L4_LPF = 273,
        L5_MIXER = 281,
        L6_DELAY = 289,

        /* 2ways */
        LX1_INS_SEL = 297,
        LX2_HL_MODE = 298,
        LX3_OUT_MODE = 299,
        LX4_MAIN_IN_GAIN = 307,
        LX5_MAIN_OUT_GAIN = 308,
        LX6_NOISE_GATE = 309,
        LX7_HIGH_ENH = 310,
        LX8_MID_ENH = 311,
        LX9_LOW_ENH = 312,
        LX10_PEAK = 313,
        LX11_RMS = 321,

        /* karaoke */
        LK1_INP_GAIN = 321,
        LK2_MODE = 322,
        LK3_MAIN = 323,
        LK4_ECHO = 324,
        LK5_REV = 325,
        LK6_TREBLE = 326,
        LK7_BASS = 327,
        LK8_HPF = 328,
        LK9_LPF = 329,
        LK10_EQ = 330,

        LX_MAX = 345,
    }
}
