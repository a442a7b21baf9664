/*
 * Holds a DSP amplifier's full parameter set: layout counts and flags, per-channel gain, filter,
 * mixer, delay and peak blocks, and main, enhance and karaoke settings. OnReadWrite runs the
 * fields through a ByteFile, OnStream reads or writes a fixed-size image headed by a CRC32 and a
 * 20-byte name, and OnXmlReadWrite maps the same state onto an XmlItem tree; each keeps one field
 * order for both directions. Parser fills one block received from the device, picked by its index,
 * and GetProductId and SetProductId pack the counts and flags into one word. Two-dimensional
 * arrays use row 0 for output and row 1 for input, and InCh, OutCh, InEq and OutEq bound most
 * loops, so they must be set before the blocks they size.
 */
using CommLib.bytes;
using CommLib.comm;
using CommLib.xml;
using System;
using WpfDspMan.Types;

namespace WpfDspMan.Datas
{
    // IN Input select...
    // IN OUTPUT info...
    public class InfoTab : IByteReadWrite, IByteStream, IXmlReadWrite
    {
        const bool DEBUG = false;
        const bool DEBUG_LEN = false;

        /// <summary>
        /// Array bounds: 16 channels per row, 31 PEQ bands per channel, 15 karaoke EQ bands and two
        /// rows, where row 0 is output and row 1 is input as GetChMax reads them.
        /// </summary>
        public const int MAX_CHANNEL = 16;
        public const int MAX_EQ_FREQ = 31;
        public const int MAX_KARA_EQ = 15;
        public const int MAX_IN_OUT = 2;
        #region ALL-INFO
        /// <summary>
        /// Selects the row wherever no row is passed: 0 means output and any other value input for
        /// GetChsMax and GetEqsMax. Parser uses it directly as the row index of the PEQ, HPF and
        /// LPF arrays, so it must stay 0 or 1 there.
        /// </summary>
        public ushort Io = 0;// IN OUT tag

        /// <summary>
        /// Input channel count; it also decides whether row 1 is handled at all, since every row
        /// loop runs two rows only when InCh is above zero.
        /// </summary>
        public byte InCh = 16;
        public byte InEq = 31;
        public bool InHl = true;

        /// <summary>
        /// Output counts bound row 0 and the single-row mixer, delay, output-mode and peak loops;
        /// like the input counts they are expected to stay at or below MAX_CHANNEL and MAX_EQ_FREQ,
        /// the array sizes.
        /// </summary>
        public byte OutCh = 16;
        public byte OutEq = 31;
        public bool OutHl = true;

        /// <summary>
        /// Carried by GetProductId, SetProductId and both copy methods, but by none of the byte or
        /// XML layouts.
        /// </summary>
        public bool HasKaraoke = true;
        #endregion

        #region File
        public string DeviceName = "未知设备";
        public readonly uint[] DeviceSn = new uint[3];
        /// <summary>
        /// On write, the CRC32 of the payload computed by OnStream7735; on read, the value taken
        /// from the stream header.
        /// </summary>
        private uint _presetCrc = 0;
        /// <summary>
        /// Fixed 20-byte name stored right after the CRC in the OnStream7735 header; reading
        /// replaces the array with what Get returns.
        /// </summary>
        private byte[] _presetName = new byte[20];
        #endregion

        #region L9301,L7707,L1601
        // 0，Source
        public AmSourceMixBase l0_source = new AmSourceMixBase();
        // 1，Gain
        public AmGainBase[,] l1_gain = new AmGainBase[MAX_IN_OUT, MAX_CHANNEL];
        // 2，PEQ
        public AmEqBase[,,] l2_peq = new AmEqBase[MAX_IN_OUT, MAX_CHANNEL, MAX_EQ_FREQ];
        // 3，HPE
        public AmHpfBase[,] l3_hpf = new AmHpfBase[MAX_IN_OUT, MAX_CHANNEL];
        // 4，LPF
        public AmLpfBase[,] l4_lpf = new AmLpfBase[MAX_IN_OUT, MAX_CHANNEL];
        // 5，Mixer
        public AmMixerBase[] l5_mixer = new AmMixerBase[MAX_CHANNEL];
        // 6，Delay
        public AmDlyBase[] l6_delay = new AmDlyBase[MAX_CHANNEL];
        // 1，Mic Input Source
        public AmInputModeBase lx1_inp_src = new AmInputModeBase();
        // 2，IN Output Setting
        public AmInputMixerBase lx2_inp_mix = new AmInputMixerBase();
        // 3，Output Mode
        public AmOutputModeBase[] lx3_out_mode = new AmOutputModeBase[MAX_CHANNEL];
        // 4，Main In Gain
        public AmGainBase lx4_main_in_gain = new AmGainBase();
        // 5，Main Out Gain
        public AmGainBase lx5_main_out_gain = new AmGainBase();
        // 6，Noise Gate
        public AmNoiseGateBase lx6_noise_gate = new AmNoiseGateBase();
        // 7，High Enhance
        public AmEqBase lx7_high_enhance = new AmEqBase();
        // 8，Mid Enhance
        public AmEqBase lx8_mid_enhance = new AmEqBase();
        // 9，Low Enhance
        public AmEqBase lx9_low_enhance = new AmEqBase();
        // 10，Peak DRC
        public AmPeakDrcBase[] lx10_peak = new AmPeakDrcBase[MAX_CHANNEL];

        // 1 Karaoke Input Gain
        public AmGainBase lk1_inp_gain = new AmGainBase();
        // 2 One-Key Effect
        public AmKaraokeEffect lk2_mode = new AmKaraokeEffect();
        // 3 Karaoke Main Gain
        public AmKaraokeGain lk3_gain = new AmKaraokeGain();
        // 4 Echo
        public AmKaraokeEcho lk4_echo = new AmKaraokeEcho();
        // 5 Reverb
        public AmKaraokeRev lk5_rev = new AmKaraokeRev();
        // 6 Treb
        public AmKaraokeTreble lk6_treble = new AmKaraokeTreble();
        // 7 Bass
        public AmKaraokeBass lk7_bass = new AmKaraokeBass();
        // 8 HPF
        public AmHpfBase lk8_hpf = new AmHpfBase();
        // 9 LPF
        public AmLpfBase lk9_lpf = new AmLpfBase();
        // 10 EQ
        public AmEqBase[] lk10_eq = new AmEqBase[MAX_KARA_EQ];

        #endregion

        #region L1601(unused)
        // LX11，RMS
        public AmRmsDrcBase lx11_rms = new AmRmsDrcBase();
        #endregion

        #region INIT
        /// <summary>
        /// Numbers every output-mode slot with its channel, 0 to 15, before any data is loaded;
        /// reading a layout that includes output modes can overwrite these.
        /// </summary>
        public InfoTab()
        {
            for (int k = 0; k < MAX_CHANNEL; k++)
                lx3_out_mode[k]._chn = (byte)k;
        }
        #endregion

        #region INCH OUTCH INEQ
        /// <summary>
        /// Row 0 maps to OutCh and any other row to InCh; loops pass 0 for output and 1 for input.
        /// With InCh 8, GetChMax(1) gives 8.
        /// </summary>
        private int GetChMax(int io)
        {
            if (io == 0) return OutCh;
            else return InCh;
        }
        /// <summary>
        /// Bands per channel for a row, with the same mapping as GetChMax: row 0 gives OutEq, other
        /// rows InEq.
        /// </summary>
        private int GetEqMax(int io)
        {
            if (io == 0)
                return OutEq;
            else
                return InEq;
        }
        /// <summary>
        /// Same choice as GetChMax but driven by the Io field, so callers get the channel count of
        /// the currently selected side.
        /// </summary>
        public int GetChsMax()
        {
            if (Io == 0)
                return OutCh;
            else
                return InCh;
        }
        /// <summary>
        /// Band count of the side picked by Io, with the same 0-is-output rule.
        /// </summary>
        public int GetEqsMax()
        {
            if (Io == 0)
                return OutEq;
            else
                return InEq;
        }
        #endregion

        #region IByteReadWrite
        /// <summary>
        /// Passes every field through the ByteFile operator &amp; and stores the result back, so
        /// the statement order below is the record layout and must be the same for reading and
        /// writing. HasKaraoke, the device fields and lx11_rms are not part of it, and PEQ always
        /// covers 31 bands per channel here, unlike OnStream7707, which uses InEq and OutEq.
        /// </summary>
        public void OnReadWrite(ByteFile b)
        {
            // The seven count and flag fields come first because every loop after them takes its
            // bounds from InCh and OutCh; moving them later would size the blocks from stale
            // counts on read.
            Io = (b & Io);
            InCh = (b & InCh);
            InEq = (b & InEq);
            InHl = (b & InHl);
            OutCh = (b & OutCh);
            OutEq = (b & OutEq);
            OutHl = (b & OutHl);
            // Two rows when there are input channels, otherwise only row 0. With InCh 8 and OutCh
            // 16 the gain loop covers 16 output slots then 8 input slots, 24 records in all.
            int index = (InCh > 0) ? (MAX_IN_OUT) : (1);
            // IN OUT Source
            l0_source = (AmSourceMixBase)(b & l0_source);
            // 1 GAIN
            for (int i = 0; i < index; i++)
                for (int k = 0; k < GetChMax(i); k++)
                    l1_gain[i, k] = (AmGainBase)(b & l1_gain[i, k]);
            // 2 PEQ
            for (int i = 0; i < index; i++)
                for (int k = 0; k < GetChMax(i); k++)
                    for (int j = 0; j < MAX_EQ_FREQ; j++)
                        l2_peq[i, k, j] = (AmEqBase)(b & l2_peq[i, k, j]);
            // 3 HPF
            for (int i = 0; i < index; i++)
                for (int k = 0; k < GetChMax(i); k++)
                    l3_hpf[i, k] = (AmHpfBase)(b & l3_hpf[i, k]);
            // 4 LPF
            for (int i = 0; i < index; i++)
                for (int k = 0; k < GetChMax(i); k++)
                    l4_lpf[i, k] = (AmLpfBase)(b & l4_lpf[i, k]);
            // 5 MIXER
            for (int k = 0; k < GetChMax(0); k++)
                l5_mixer[k] = (AmMixerBase)(b & l5_mixer[k]);
            // 6 DELAY
            for (int k = 0; k < GetChMax(0); k++)
                l6_delay[k] = (AmDlyBase)(b & l6_delay[k]);
            // 1 MIC IN SEL
            lx1_inp_src = (AmInputModeBase)(b & lx1_inp_src);
            // 2 MIC IN MIXER
            lx2_inp_mix = (AmInputMixerBase)(b & lx2_inp_mix);
            // 3 OUTPUT MODE
            for (int k = 0; k < GetChMax(0); k++)
                lx3_out_mode[k] = (AmOutputModeBase)(b & lx3_out_mode[k]);
            // 4 MAIN IN
            lx4_main_in_gain = (AmGainBase)(b & lx4_main_in_gain);
            // 5 MAIN OUT
            lx5_main_out_gain = (AmGainBase)(b & lx5_main_out_gain);
            // 6 NOISE GATE
            lx6_noise_gate = (AmNoiseGateBase)(b & lx6_noise_gate);
            // 7 HIGH
            lx7_high_enhance = (AmEqBase)(b & lx7_high_enhance);
            // 8 MID
            lx8_mid_enhance = (AmEqBase)(b & lx8_mid_enhance);
            // 9 LOW
            lx9_low_enhance = (AmEqBase)(b & lx9_low_enhance);
            // 10 DRC PEAK
            for (int k = 0; k < GetChMax(0); k++)
                lx10_peak[k] = (AmPeakDrcBase)(b & lx10_peak[k]);

            // 1 KARAOKE LEVEL
            lk1_inp_gain = (AmGainBase)(b & lk1_inp_gain);
            // 2 MODE
            lk2_mode = (AmKaraokeEffect)(b & lk2_mode);
            // 3 MAIN GAIN
            lk3_gain = (AmKaraokeGain)(b & lk3_gain);
            // 4 ECHO
            lk4_echo = (AmKaraokeEcho)(b & lk4_echo);
            // 5 REVE
            lk5_rev = (AmKaraokeRev)(b & lk5_rev);
            // 6 TREB
            lk6_treble = (AmKaraokeTreble)(b & lk6_treble);
            // 7 BASS
            lk7_bass = (AmKaraokeBass)(b & lk7_bass);
            // 8 HPF
            lk8_hpf = (AmHpfBase)(b & lk8_hpf);
            // 9 LPF
            lk9_lpf = (AmLpfBase)(b & lk9_lpf);
            // 10 PEQ
            for (int i = 0; i < lk10_eq.Length; i++)
                lk10_eq[i] = (AmEqBase)(b & lk10_eq[i]);
        }//--------------------------
        #endregion

        #region L7707 L7735
        // L7735
        void OnStream7735_MakeData(ByteStream bs, bool write)
        {
            // IN OUT Source
            l0_source.OnStream(bs, write);
            // 1 GAIN
            for (int k = 0; k < MAX_CHANNEL / 2; k++) l1_gain[1, k].OnStream(bs, write);
            // Output-row gains follow the eight input-row gains, the same order Parser uses for
            // gain indices. This payload is fixed at eight channels, 31 bands and only the output
            // row for PEQ, HPF and LPF, whatever the counts say, so its size does not depend on
            // InCh, OutCh, InEq or OutEq.
            for (int k = 0; k < MAX_CHANNEL / 2; k++) l1_gain[0, k].OnStream(bs, write);
            // 2 PEQ
            for (int k = 0; k < MAX_CHANNEL / 2; k++)
                for (int j = 0; j < MAX_EQ_FREQ; j++) l2_peq[0, k, j].OnStream(bs, write);
            // 3 HPF
            for (int k = 0; k < MAX_CHANNEL / 2; k++) l3_hpf[0, k].OnStream(bs, write);
            // 4 LPF
            for (int k = 0; k < MAX_CHANNEL / 2; k++) l4_lpf[0, k].OnStream(bs, write);
            // 5 MIXER
            for (int k = 0; k < MAX_CHANNEL / 2; k++) l5_mixer[k].OnStream(bs, write);
            // 6 DELAY
            for (int k = 0; k < MAX_CHANNEL / 2; k++) l6_delay[k].OnStream(bs, write);
            // 1 MIC IN SEL
            lx1_inp_src.OnStream(bs, write);
            // 2 MIC IN MIXER
            lx2_inp_mix.OnStream(bs, write);
            // 3 OUTPUT MODE
            for (int k = 0; k < MAX_CHANNEL / 2; k++) lx3_out_mode[k].OnStream(bs, write);
            // 4 MAIN IN
            lx4_main_in_gain.OnStream(bs, write);
            // 5 MAIN OUT
            lx5_main_out_gain.OnStream(bs, write);
            // 6 NOISE GATE
            lx6_noise_gate.OnStream(bs, write);
            // 7 HIGH
            lx7_high_enhance.OnStream(bs, write);
            // 8 MID
            lx8_mid_enhance.OnStream(bs, write);
            // 9 LOW
            lx9_low_enhance.OnStream(bs, write);
            // 10 DRC PEAK
            for (int k = 0; k < MAX_CHANNEL / 2; k++) lx10_peak[k].OnStream(bs, write);

            // 1 KARAOKE LEVEL
            lk1_inp_gain.OnStream(bs, write);
            // 2 MODE
            lk2_mode.OnStream(bs, write);
            // 3 MAIN GAIN
            lk3_gain.OnStream(bs, write);
            // 4 ECHO
            lk4_echo.OnStream(bs, write);
            // 5 REVE
            lk5_rev.OnStream(bs, write);
            // 6 TREB
            lk6_treble.OnStream(bs, write);
            // 7 BASS
            lk7_bass.OnStream(bs, write);
            // 8 HPF
            lk8_hpf.OnStream(bs, write);
            // 9 LPF
            lk9_lpf.OnStream(bs, write);
            // 10 PEQ
            for (int i = 0; i < lk10_eq.Length; i++)
                lk10_eq[i].OnStream(bs, write);
        }//-----------------
        /// <summary>
        /// Wraps the fixed payload in a header of CRC then 20-byte name. On write the payload is
        /// built twice: once into a scratch stream only to compute the CRC, then again into bs, so
        /// the CRC covers the payload but not the name.
        /// </summary>
        void OnStream7735(ByteStream bs, bool write)
        {
            if (write)
            {
                ByteStream s1 = new ByteStream();
                OnStream7735_MakeData(s1, write);
                _presetCrc = DataPackage.MakeArrayCrc32(s1.GetData());
                bs.Put(_presetCrc);
                // name
                bs.Put(_presetName);
            }
            else
            {
                // The header is consumed first so the stream is positioned at the payload for the
                // shared call below.
                _presetCrc = bs.Get(_presetCrc);
                // name
                _presetName = bs.Get(_presetName, _presetName.Length/*20*/);
            }
            // Shared payload step: fills the fields from bs on read, or appends them after the
            // header on write.
            OnStream7735_MakeData(bs, write);
            if (!write)
            {
                ByteStream s1 = new ByteStream();
                OnStream7735_MakeData(s1, true);
                uint crc = DataPackage.MakeArrayCrc32(s1.GetData());
            }
        }
        // L7707
        public void OnStream7707(ByteStream bs, bool write)
        {
            // Variable-size layout with no header and no source block: it covers both rows when
            // InCh is above zero and each loop uses the live counts, including InEq and OutEq for
            // PEQ bands. With OutCh 16, OutEq 31 and InCh 0 the PEQ part holds 16 × 31 = 496
            // records.
            int index = (InCh > 0) ? (2) : (1);
            // 1 GAIN
            for (int i = 0; i < index; i++)
                for (int k = 0; k < GetChMax(i); k++)
                    l1_gain[i, k].OnStream(bs, write);
            // 2 PEQ
            for (int i = 0; i < index; i++)
                for (int k = 0; k < GetChMax(i); k++)
                    for (int j = 0; j < GetEqMax(i); j++)
                        l2_peq[i, k, j].OnStream(bs, write);
            // 3 HPF
            for (int i = 0; i < index; i++)
                for (int k = 0; k < GetChMax(i); k++)
                    l3_hpf[i, k].OnStream(bs, write);
            // 4 LPF
            for (int i = 0; i < index; i++)
                for (int k = 0; k < GetChMax(i); k++)
                    l4_lpf[i, k].OnStream(bs, write);
            // 5 MIXER
            for (int k = 0; k < GetChMax(0); k++)
                l5_mixer[k].OnStream(bs, write);
            // 6 DELAY
            for (int k = 0; k < GetChMax(0); k++)
                l6_delay[k].OnStream(bs, write);
            // 1 MIC IN SEL
            lx1_inp_src.OnStream(bs, write);
            // 2 MIC IN MIXER
            lx2_inp_mix.OnStream(bs, write);
            // 3 OUTPUT MODE
            for (int k = 0; k < GetChMax(0); k++)
                lx3_out_mode[k].OnStream(bs, write);
            // 4 MAIN IN
            lx4_main_in_gain.OnStream(bs, write);
            // 5 MAIN OUT
            lx5_main_out_gain.OnStream(bs, write);
            // 6 NOISE GATE
            lx6_noise_gate.OnStream(bs, write);
            // 7 HIGH
            lx7_high_enhance.OnStream(bs, write);
            // 8 MID
            lx8_mid_enhance.OnStream(bs, write);
            // 9 LOW
            lx9_low_enhance.OnStream(bs, write);
            // 10 DRC PEAK
            for (int k = 0; k < GetChMax(0); k++)
                lx10_peak[k].OnStream(bs, write);

            // 1 KARAOKE LEVEL
            lk1_inp_gain.OnStream(bs, write);
            // 2 MODE
            lk2_mode.OnStream(bs, write);
            // 3 MAIN GAIN
            lk3_gain.OnStream(bs, write);
            // 4 ECHO
            lk4_echo.OnStream(bs, write);
            // 5 REVE
            lk5_rev.OnStream(bs, write);
            // 6 TREB
            lk6_treble.OnStream(bs, write);
            // 7 BASS
            lk7_bass.OnStream(bs, write);
            // 8 HPF
            lk8_hpf.OnStream(bs, write);
            // 9 LPF
            lk9_lpf.OnStream(bs, write);
            // 10 PEQ
            for (int i = 0; i < lk10_eq.Length; i++)
                lk10_eq[i].OnStream(bs, write);
        }//--------------------------------

        /// <summary>
        /// The public stream entry point always uses the 7735 layout; OnStream7707 has to be called
        /// directly for the other one.
        /// </summary>
        public void OnStream(ByteStream bs, bool write)
        {
            OnStream7735(bs, write);
        }
        #endregion

        #region L7213
        const string AD_GROUP = "AUDIODSPTOOL";
        const string AD_TYPE = "DSPINFO";

        /// <summary>
        /// Maps the configuration onto an XmlItem tree in either direction. Writing with no root
        /// creates an XML element with a format parameter; reading with no root returns null.
        /// Sections that FindOrCreate does not return are skipped, so on read any missing element
        /// leaves its fields as they were. GetSet results are assigned back in both directions,
        /// which lets one body serve reading and writing.
        /// </summary>
        public XmlItem OnXmlReadWrite(XmlItem item, bool write)
        {
            if (write)
            {
                if (item == null)
                {
                    item = new XmlItem("XML");
                    item.AddParam("format", "DSP Audio Config");
                }
            }
            else
            {
                if (item == null) return null;
            }
            // Title, version, writer and timestamp entries go through FindNew; nothing read back
            // from them is stored in this object.
            item.FindNew("TITLE", "Default", "", write);
            item.FindNew("VERSION", "3.00", "", write);
            item.FindNew("WRITER", "Morgan", "", write);
            // Date and time are built from the current clock without zero padding, so single-digit
            // parts come out as one digit.
            DateTime t = DateTime.Now;
            item.FindNew("DATE", t.Year + "-" + t.Month + "-" + t.Day, "", write);
            item.FindNew("TIME", t.Hour + ":" + t.Minute + ":" + t.Second, "", write);
            // INFO is handled before the channel loops so that, on read, the counts from the file
            // decide how many INOUT rows, CH elements and PEQ elements are visited.
            XmlItem infoItem = item.FindOrCreate("INFO", write);
            if (infoItem != null)
            {
                XmlItem subItem = infoItem.FindOrCreate("IN", write);
                if (subItem != null)
                {
                    InCh = subItem.GetSet("ch", InCh, write);
                    InEq = subItem.GetSet("eq", InEq, write);
                    InHl = subItem.GetSet("hl", InHl, write);
                }
                subItem = infoItem.FindOrCreate("OUT", write);
                if (subItem != null)
                {
                    OutCh = subItem.GetSet("ch", OutCh, write);
                    OutEq = subItem.GetSet("eq", OutEq, write);
                    OutHl = subItem.GetSet("hl", OutHl, write);
                }
            }
            // INPUT
            XmlItem inp = item.FindOrCreate("INPUT", write);
            if (inp != null)
            {
                lx1_inp_src.Mode = inp.GetSet("mode", lx1_inp_src.Mode, write);
                lx1_inp_src.Gain = inp.GetSet("gain", lx1_inp_src.Gain, write);
            }
            // MIXER
            XmlItem mix = item.FindOrCreate("MIXER", write);
            if (mix != null)
            {
                lx2_inp_mix.Mode = mix.GetSet("mode", lx2_inp_mix.Mode, write);
                lx2_inp_mix.Gain = mix.GetSet("gain", lx2_inp_mix.Gain, write);
            }
            XmlItem mainIo = item.FindOrCreate("MAIN", write);
            if (mainIo != null)
            {
                XmlItem mainIn = mainIo.FindOrCreate("IN", write);
                if (mainIn != null)
                {
                    // Mute is a byte in the gain block; the DTypes helpers convert it to and from
                    // the bool held in the XML.
                    lx4_main_in_gain.Mute = DTypes.Bool2Byte(mainIn.GetSet("mute", DTypes.Byte2Bool(lx4_main_in_gain.Mute), write));
                    lx4_main_in_gain.Gain = mainIn.GetSet("gain", lx4_main_in_gain.Gain, write);
                    lx4_main_in_gain.Phase = mainIn.GetSet("phase", lx4_main_in_gain.Phase, write);
                }
                XmlItem mainOu = mainIo.FindOrCreate("OUT", write);
                if (mainOu != null)
                {
                    // Any Mute value other than 1 is written as false and read back as 0, so after
                    // a round trip the byte is always 0 or 1; the same test is used for every
                    // bypass and mute below.
                    lx5_main_out_gain.Mute = (byte)(mainOu.GetSet("mute", lx5_main_out_gain.Mute == 1, write) ? 1 : 0);
                    lx5_main_out_gain.Gain = mainOu.GetSet("gain", lx5_main_out_gain.Gain, write);
                    lx5_main_out_gain.Phase = mainOu.GetSet("phase", lx5_main_out_gain.Phase, write);
                }
                XmlItem mainNoi = mainIo.FindOrCreate("NOISE", write);
                if (mainNoi != null)
                {
                    lx6_noise_gate.NoiseGate = mainNoi.GetSet("gate", lx6_noise_gate.NoiseGate, write);
                }
            }
            // Each enhance block stores only its gain and fc; other fields of those blocks do not
            // appear in the XML.
            XmlItem mainEnh = item.FindOrCreate("ENHANCE", write);
            if (mainEnh != null)
            {
                // HIGH
                XmlItem mainHigh = mainEnh.FindOrCreate("HIGH", write);
                if (mainHigh != null)
                {
                    lx7_high_enhance.Gain = mainHigh.GetSet("gain", lx7_high_enhance.Gain, write);
                    lx7_high_enhance.Fc = mainHigh.GetSet("fc", lx7_high_enhance.Fc, write);
                }
                // MID
                XmlItem mainMid = mainEnh.FindOrCreate("MID", write);
                if (mainMid != null)
                {
                    lx8_mid_enhance.Gain = mainMid.GetSet("gain", lx8_mid_enhance.Gain, write);
                    lx8_mid_enhance.Fc = mainMid.GetSet("fc", lx8_mid_enhance.Fc, write);
                }
                // LOW
                XmlItem mainLow = mainEnh.FindOrCreate("LOW", write);
                if (mainLow != null)
                {
                    lx9_low_enhance.Gain = mainLow.GetSet("gain", lx9_low_enhance.Gain, write);
                    lx9_low_enhance.Fc = mainLow.GetSet("fc", lx9_low_enhance.Fc, write);
                }
            }
            {
                // One INOUT element per row, index 0 for output and 1 for input; the input row is
                // visited only when InCh is above zero.
                int index = (InCh > 0) ? (MAX_IN_OUT) : (1);
                for (int i = 0; i < index; i++)
                {
                    XmlItem inOut = item.FindOrCreate("INOUT", "index", "" + i, write);
                    if (inOut != null)
                    {
                        for (int k = 0; k < GetChMax(i); k++)
                        {
                            // CH and PEQ elements are numbered from 1 while the arrays start at 0,
                            // so CH index 3 is array slot 2.
                            XmlItem chIn = inOut.FindOrCreate("CH", "index", "" + (k + 1), write);
                            if (chIn != null)
                            {
                                // OUTMODE
                                if (i == 0)
                                {
                                    // Side, site and speaker exist only for output channels, hence
                                    // the row 0 test; the ref local makes each GetSet result land
                                    // in the array element itself.
                                    ref AmOutputModeBase outR = ref lx3_out_mode[k];
                                    outR.Side = chIn.GetSet("side", outR.Side, write);
                                    outR.Site = chIn.GetSet("site", outR.Site, write);
                                    outR.Speaker = chIn.GetSet("speaker", outR.Speaker, write);
                                }
                                // GAIN
                                XmlItem gain = chIn.FindOrCreate("GAIN", write);
                                if (gain != null)
                                {
                                    ref AmGainBase gainR = ref l1_gain[i, k];
                                    gainR.Mute = (byte)(gain.GetSet("mute", gainR.Mute == 1, write) ? 1 : 0);
                                    gainR.Gain = gain.GetSet("gain", gainR.Gain, write);
                                    gainR.Phase = gain.GetSet("phase", gainR.Phase, write);
                                }
                                // MIXER
                                if (i == 0)
                                {
                                    // Mixer, delay and peak are one-dimensional arrays indexed by
                                    // output channel, so they are read and written only under row
                                    // 0.
                                    XmlItem mixer = chIn.FindOrCreate("MIX", write);
                                    if (mixer != null)
                                    {
                                        ref AmMixerBase mixR = ref l5_mixer[k];
                                        // Pass and Phase are 16-bit masks expanded to MAX_CHANNEL
                                        // bools for the XML list and packed back after GetSet;
                                        // both steps run in either direction, so the field always
                                        // receives the packed result.
                                        bool[] bs1 = DTypes.Ushort2Bools(mixR.Pass, MAX_CHANNEL);
                                        bool[] bs2 = mixer.GetSet("pass", bs1, write);
                                        mixR.Pass = DTypes.Bools2Ushort(bs2);
                                        bool[] bs3 = DTypes.Ushort2Bools(mixR.Phase, MAX_CHANNEL);
                                        bool[] bs4 = mixer.GetSet("phase", bs3, write);
                                        mixR.Phase = DTypes.Bools2Ushort(bs4);
                                    }
                                    // DELAY
                                    XmlItem delay = chIn.FindOrCreate("DELAY", write);
                                    if (delay != null)
                                    {
                                        ref AmDlyBase dlyR = ref l6_delay[k];
                                        dlyR.Time = delay.GetSet("time", dlyR.Time, write);
                                        dlyR.Bypass = (byte)(delay.GetSet("bypass", dlyR.Bypass == 1, write) ? 1 : 0);
                                    }
                                    // Compress
                                    XmlItem peak = chIn.FindOrCreate("PEAK", write);
                                    if (peak != null)
                                    {
                                        ref AmPeakDrcBase peakR = ref lx10_peak[k];
                                        peakR.Thrd = peak.GetSet("thrd", peakR.Thrd, write);
                                        peakR.Ratio = peak.GetSet("ratio", peakR.Ratio, write);
                                        peakR.Hold = peak.GetSet("hold", peakR.Hold, write);
                                        peakR.Release = peak.GetSet("release", peakR.Release, write);
                                        peakR.Knee = peak.GetSet("knee", peakR.Knee, write);
                                    }
                                }
                                // HPF
                                XmlItem hpf = chIn.FindOrCreate("HI", write);
                                if (hpf != null)
                                {
                                    ref AmHpfBase hpfR = ref l3_hpf[i, k];
                                    hpfR.Fc = hpf.GetSet("fc", hpfR.Fc, write);
                                    hpfR.Type = hpf.GetSet("type", hpfR.Type, write);
                                    hpfR.Bypass = (byte)(hpf.GetSet("bypass", hpfR.Bypass == 1, write) ? 1 : 0);
                                }
                                // LPF
                                XmlItem lpf = chIn.FindOrCreate("LO", write);
                                if (lpf != null)
                                {
                                    ref AmLpfBase lpfR = ref l4_lpf[i, k];
                                    lpfR.Fc = lpf.GetSet("fc", lpfR.Fc, write);
                                    lpfR.Type = lpf.GetSet("type", lpfR.Type, write);
                                    lpfR.Bypass = (byte)(lpf.GetSet("bypass", lpfR.Bypass == 1, write) ? 1 : 0);
                                }
                                // PEQ
                                XmlItem eq = chIn.FindOrCreate("EQ", write);
                                if (eq != null)
                                {
                                    // The band loop uses the row's live count, OutEq or InEq, so a
                                    // file with fewer bands leaves the remaining slots unchanged.
                                    for (int j = 0; j < GetEqMax(i); j++)
                                    {
                                        ref AmEqBase peqR = ref l2_peq[i, k, j];
                                        XmlItem peq = eq.FindOrCreate("PEQ", "index", "" + (j + 1), write);
                                        if (peq != null)
                                        {
                                            peqR.Fc = peq.GetSet("fc", peqR.Fc, write);
                                            peqR.Q = peq.GetSet("q", peqR.Q, write);
                                            peqR.Gain = peq.GetSet("gain", peqR.Gain, write);
                                            peqR.Bypass = (byte)(peq.GetSet("bypass", peqR.Bypass == 1, write) ? 1 : 0);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Karaoke settings are handled whatever HasKaraoke holds: scalar values as attributes
            // of one element, with HI, LO and EQ children shaped like the channel blocks.
            XmlItem kara = item.FindOrCreate("KARAOKE", write);
            if (kara != null)
            {
                lk1_inp_gain.Gain = kara.GetSet("inp_gain", lk1_inp_gain.Gain, write);
                lk2_mode.Mode = kara.GetSet("mode", lk2_mode.Mode, write);
                lk3_gain.Gain = kara.GetSet("main", lk3_gain.Gain, write);
                lk4_echo.Echo = kara.GetSet("echo", lk4_echo.Echo, write);
                lk5_rev.Rev = kara.GetSet("rev", lk5_rev.Rev, write);
                lk6_treble.Treble = kara.GetSet("treble", lk6_treble.Treble, write);
                lk7_bass.Bass = kara.GetSet("bass", lk7_bass.Bass, write);
                // HPF
                XmlItem hpf = kara.FindOrCreate("HI", write);
                if (hpf != null)
                {
                    ref AmHpfBase hpfR = ref lk8_hpf;
                    hpfR.Fc = hpf.GetSet("fc", hpfR.Fc, write);
                    hpfR.Type = hpf.GetSet("type", hpfR.Type, write);
                    hpfR.Bypass = (byte)(hpf.GetSet("bypass", hpfR.Bypass == 1, write) ? 1 : 0);
                }
                // LPF
                XmlItem lpf = kara.FindOrCreate("LO", write);
                if (lpf != null)
                {
                    ref AmLpfBase lpfR = ref lk9_lpf;
                    lpfR.Fc = lpf.GetSet("fc", lpfR.Fc, write);
                    lpfR.Type = lpf.GetSet("type", lpfR.Type, write);
                    lpfR.Bypass = (byte)(lpf.GetSet("bypass", lpfR.Bypass == 1, write) ? 1 : 0);
                }
                // PEQ
                XmlItem eq = kara.FindOrCreate("EQ", write);
                if (eq != null)
                {
                    // All 15 karaoke bands are covered, numbered 1 to 15 in the XML.
                    for (int j = 0; j < lk10_eq.Length; j++)
                    {
                        ref AmEqBase peqR = ref lk10_eq[j];
                        XmlItem peq = eq.FindOrCreate("PEQ", "index", "" + (j + 1), write);
                        if (peq != null)
                        {
                            peqR.Fc = peq.GetSet("fc", peqR.Fc, write);
                            peqR.Q = peq.GetSet("q", peqR.Q, write);
                            peqR.Gain = peq.GetSet("gain", peqR.Gain, write);
                            peqR.Bypass = (byte)(peq.GetSet("bypass", peqR.Bypass == 1, write) ? 1 : 0);
                        }
                    }
                }
            }
            // Returns the root, so a caller that wrote from null receives the newly created tree.
            return item;
        }//--------------------------------
        #endregion

        #region CopyInfo CopyData
        /// <summary>
        /// Copies only the layout description, counts and flags, leaving Io and every block value
        /// untouched.
        /// </summary>
        public void CopyInfo(InfoTab t)
        {
            InHl = t.InHl;
            OutHl = t.OutHl;
            InCh = t.InCh;
            InEq = t.InEq;
            OutCh = t.OutCh;
            OutEq = t.OutEq;
            HasKaraoke = t.HasKaraoke;
        }
        /// <summary>
        /// Copies Io, counts, flags and the blocks from t into this object's existing arrays,
        /// element by element. The row loop is bounded by the InCh just taken from t, while the
        /// channel and band loops cover the whole arrays regardless of counts.
        /// </summary>
        public void Copy(InfoTab t)
        {
            Io = t.Io;
            InHl = t.InHl;
            OutHl = t.OutHl;
            HasKaraoke = t.HasKaraoke;
            InCh = t.InCh;
            InEq = t.InEq;
            OutCh = t.OutCh;
            OutEq = t.OutEq;
            // With t.InCh zero only row 0 is copied, and row 1 keeps this object's previous
            // values.
            int index = (InCh > 0) ? (MAX_IN_OUT) : (1);
            for (int i = 0; i < index; i++)
            {
                // 1 GAIN
                for (int k = 0; k < MAX_CHANNEL; k++)
                    l1_gain[i, k] = t.l1_gain[i, k];
                // 2 PEQ
                for (int k = 0; k < MAX_CHANNEL; k++)
                    for (int j = 0; j < MAX_EQ_FREQ; j++)
                        l2_peq[i, k, j] = t.l2_peq[i, k, j];
                // 3 HPF
                for (int k = 0; k < MAX_CHANNEL; k++)
                    l3_hpf[i, k] = t.l3_hpf[i, k];
                // 4 LPF
                for (int k = 0; k < MAX_CHANNEL; k++)
                    l4_lpf[i, k] = t.l4_lpf[i, k];
            }
            // 5 MIXER
            for (int k = 0; k < MAX_CHANNEL; k++)
                l5_mixer[k] = t.l5_mixer[k];
            // 6 DELAY
            for (int k = 0; k < MAX_CHANNEL; k++)
                l6_delay[k] = t.l6_delay[k];
            // 1 MIC IN SEL
            lx1_inp_src = t.lx1_inp_src;
            // 2 MIC IN MIXER
            lx2_inp_mix = t.lx2_inp_mix;
            // 3 OUTPUT MODE
            for (int k = 0; k < MAX_CHANNEL; k++)
                lx3_out_mode[k] = t.lx3_out_mode[k];
            // 4 MAIN IN
            lx4_main_in_gain = t.lx4_main_in_gain;
            // 5 MAIN OUT
            lx5_main_out_gain = t.lx5_main_out_gain;
            // 6 NOISE GATE
            lx6_noise_gate = t.lx6_noise_gate;
            // 7 HIGH
            lx7_high_enhance = t.lx7_high_enhance;
            // 8 MID
            lx8_mid_enhance = t.lx8_mid_enhance;
            // 9 LOW
            lx9_low_enhance = t.lx9_low_enhance;
            // 10 DRC PEAK
            for (int k = 0; k < MAX_CHANNEL; k++)
                lx10_peak[k] = t.lx10_peak[k];
            // 11 DRC RMS
            lx11_rms = t.lx11_rms;
            // 1 KARAOKE LEVEL
            lk1_inp_gain = t.lk1_inp_gain;
            // 2 MODE
            lk2_mode = t.lk2_mode;
            // 3 MAIN GAIN
            lk3_gain = t.lk3_gain;
            // 4 ECHO
            lk4_echo = t.lk4_echo;
            // 5 REVE
            lk5_rev = t.lk5_rev;
            // 6 TREB
            lk6_treble = t.lk6_treble;
            // 7 BASS
            lk7_bass = t.lk7_bass;
            // 8 HPF
            lk8_hpf = t.lk8_hpf;
            // 9 LPF
            lk9_lpf = t.lk9_lpf;
            // 10 PEQ
            for (int i = 0; i < lk10_eq.Length; i++)
                lk10_eq[i] = t.lk10_eq[i];
        }
        #endregion

        #region PARSER AMPLIFIER
        /// <summary>
        /// Exact match for a block that occupies a single index.
        /// </summary>
        private static bool IsLimit(uint cur, EFuncId id)
        {
            return cur == (uint)id;
        }
        /// <summary>
        /// Half-open range for a block of ch consecutive indices starting at the EFuncId value:
        /// with ch 8, the start through start + 7 match.
        /// </summary>
        private static bool IsLimit(uint cur, EFuncId id, uint ch)
        {
            return (cur >= (uint)id) && (cur < (uint)id + ch);
        }
        /// <summary>
        /// Same range test for a start given as a raw number instead of an EFuncId.
        /// </summary>
        private static bool IsLimit(uint cur, uint id, uint ch)
        {
            return (cur >= id) && (cur < id + ch);
        }
        /// <summary>
        /// Range of ch × eq indices, used for the PEQ block of 8 channels by 31 bands, 248 indices.
        /// </summary>
        private static bool IsLimit(uint cur, EFuncId id, uint ch, uint eq)
        {
            return (cur >= (uint)id) && (cur < (uint)id + ch * eq);
        }
        /// <summary>
        /// Applies one block received from the device: the message index picks the field and AMData
        /// is parsed into it. Tests run in block order and the first match returns, so an index
        /// matching none leaves everything unchanged. Multi-slot blocks turn the index into an
        /// array slot by subtracting a fixed start, which must agree with the EFuncId range start
        /// or slots shift or run past the arrays.
        /// </summary>
        public void Parser(FunIndex.CommAmRcvStr am)
        {
            // The payload gets a fresh stream per call, so each message is parsed from its first
            // byte.
            ByteStream s = new ByteStream(am.AMData);
            if (IsLimit(am.Index, EFuncId.L0_SOURCE))
            {
                l0_source.OnStream(s, false);
                return;
            }
            // Gain indices come in two runs of eight: this run fills row 1 at slot index − 1, and
            // the run starting at 9 fills row 0.
            if (IsLimit(am.Index, EFuncId.L1_GAIN, 8))
            {
                uint i = am.Index - 1;
                l1_gain[1, i].OnStream(s, false);
                return;
            }
            // Index 12 gives 12 − 1 − 8 = 3, so it lands in l1_gain[0, 3].
            if (IsLimit(am.Index, 9, 8))
            {
                uint i = am.Index - 1 - 8;
                l1_gain[0, i].OnStream(s, false);
                return;
            }
            if (IsLimit(am.Index, EFuncId.L2_PEQ, 8, 31))
            {
                // m is the offset into the PEQ block; dividing by 31 gives the channel and the
                // remainder the band. For m 40 that is channel 1, band 9.
                uint m = am.Index - 0x11;
                uint i = m / 31;
                uint k = m % 31;
                // The row comes from Io, so the same index fills output or input PEQ depending on
                // the selected side.
                l2_peq[Io, i, k].OnStream(s, false);
                return;
            }
            if (IsLimit(am.Index, EFuncId.L3_HPE, 8))
            {
                // The HPF, LPF, mixer and delay starts follow each other in steps of eight,
                // beginning right after the 248 PEQ indices that start at 0x11.
                uint i = am.Index - 0x109;
                l3_hpf[Io, i].OnStream(s, false);
                return;
            }
            if (IsLimit(am.Index, EFuncId.L4_LPF, 8))
            {
                uint i = am.Index - 0x111;
                l4_lpf[Io, i].OnStream(s, false);
                return;
            }
            if (IsLimit(am.Index, EFuncId.L5_MIXER, 8))
            {
                uint i = am.Index - 0x119;
                l5_mixer[i].OnStream(s, false);
                return;
            }
            if (IsLimit(am.Index, EFuncId.L6_DELAY, 8))
            {
                uint i = am.Index - 0x121;
                l6_delay[i].OnStream(s, false);
                return;
            }
            if (IsLimit(am.Index, EFuncId.LX1_INS_SEL))
            {
                lx1_inp_src.OnStream(s, false);
                return;
            }
            if (IsLimit(am.Index, EFuncId.LX2_HL_MODE))
            {
                lx2_inp_mix.OnStream(s, false);
                return;
            }
            if (IsLimit(am.Index, EFuncId.LX3_OUT_MODE, 8))
            {
                uint i = am.Index - 0x12B;
                lx3_out_mode[i].OnStream(s, false);
                return;
            }
            if (IsLimit(am.Index, EFuncId.LX4_MAIN_IN_GAIN))
            {
                lx4_main_in_gain.OnStream(s, false);
                return;
            }
            if (IsLimit(am.Index, EFuncId.LX5_MAIN_OUT_GAIN))
            {
                lx5_main_out_gain.OnStream(s, false);
                return;
            }
            if (IsLimit(am.Index, EFuncId.LX6_NOISE_GATE))
            {
                lx6_noise_gate.OnStream(s, false);
                return;
            }
            if (IsLimit(am.Index, EFuncId.LX7_HIGH_ENH))
            {
                lx7_high_enhance.OnStream(s, false);
                return;
            }
            if (IsLimit(am.Index, EFuncId.LX8_MID_ENH))
            {
                lx8_mid_enhance.OnStream(s, false);
                return;
            }
            if (IsLimit(am.Index, EFuncId.LX9_LOW_ENH))
            {
                lx9_low_enhance.OnStream(s, false);
                return;
            }
            // The peak block holds one slot per output channel.
            if (IsLimit(am.Index, EFuncId.LX10_PEAK, 8))
            {
                uint i = am.Index - 0x139;
                lx10_peak[i].OnStream(s, false);
                return;
            }
            if (IsLimit(am.Index, EFuncId.LX11_RMS))
            {
                lk1_inp_gain.OnStream(s, false);
                return;
            }
            if (IsLimit(am.Index, EFuncId.LK2_MODE))
            {
                lk2_mode.OnStream(s, false);
                return;
            }
            if (IsLimit(am.Index, EFuncId.LK3_MAIN))
            {
                lk3_gain.OnStream(s, false);
                return;
            }
            if (IsLimit(am.Index, EFuncId.LK4_ECHO))
            {
                lk4_echo.OnStream(s, false);
                return;
            }
            if (IsLimit(am.Index, EFuncId.LK5_REV))
            {
                lk5_rev.OnStream(s, false);
                return;
            }
            if (IsLimit(am.Index, EFuncId.LK6_TREBLE))
            {
                lk6_treble.OnStream(s, false);
                return;
            }
            if (IsLimit(am.Index, EFuncId.LK7_BASS))
            {
                lk7_bass.OnStream(s, false);
                return;
            }
            if (IsLimit(am.Index, EFuncId.LK8_HPF))
            {
                lk8_hpf.OnStream(s, false);
                return;
            }
            if (IsLimit(am.Index, EFuncId.LK9_LPF))
            {
                lk9_lpf.OnStream(s, false);
                return;
            }
            // Karaoke EQ takes MAX_KARA_EQ consecutive indices; subtracting 0x14A gives band 0 to
            // 14.
            if (IsLimit(am.Index, EFuncId.LK10_EQ, 15))
            {
                uint i = am.Index - 0x14A;
                lk10_eq[i].OnStream(s, false);
                return;
            }
        }
        #endregion

        #region L7211
        /*
         MCU_CMD:68
        {
            MCU_DEV_ID: 7211
            (K1)(PINS)MCU_VALUE: 34 
        }
        MCU_CMD:68
        {
            MCU_DEV_ID: 7211
            (K1)(CHS)(EQS)MCU_VALUE: 16 31
        }
        MCU_CMD:68
        {
            MCU_DEV_ID: 7211
            (K1)(HAL_MODE)(HAS_KARAOKE)MCU_VALUE: 2 1
        }
        */
        public uint GetProductId()// L7211
        {
            // Packs the layout into one word, one byte each from high to low: input channels with
            // bit 7 for HasKaraoke, output channels, input bands with bit 7 for InHl, and output
            // bands with bit 7 for OutHl. The defaults 16, 16, 31, 31 with every flag set give
            // 0x90109F9F.
            return (uint)(0 |
                ((HasKaraoke ? 0x80 : 0) | InCh) << 24 |
                OutCh << 16 |
                ((InHl ? 0x80 : 0) | InEq) << 8 |
                ((OutHl ? 0x80 : 0) | OutEq));
        }
        /// <summary>
        /// Reverse of GetProductId. All four bytes are decoded and checked before anything is
        /// assigned, so an out-of-range id changes nothing. Decoding 0x90109F9F gives HasKaraoke,
        /// InHl and OutHl true, 16 channels each way and 31 bands each way.
        /// </summary>
        public void SetProductId(uint pid)// L7211
        {
            byte inp = (byte)((pid >> 24) & 0xFF);
            byte outp = (byte)((pid >> 16) & 0xFF);
            byte inp_eq = (byte)((pid >> 8) & 0xFF);
            byte outp_eq = (byte)((pid >> 0) & 0xFF);
            bool inp_hl = (inp_eq & 0x80) == 0x80;
            bool outp_hl = (outp_eq & 0x80) == 0x80;
            bool hasKara = (inp & 0x80) == 0x80;
            // Flag bits are stripped only after they have been read; the output channel byte
            // carries no flag and is compared whole.
            inp_eq &= 0x7F;
            outp_eq &= 0x7F;
            inp &= (0x7F);
            // Channel counts above 16 return early; zero is allowed and makes the row loops skip
            // the input row.
            if (inp > MAX_CHANNEL) return;
            // EQ counts up to MAX_EQ_FREQ pass here, the 31 bands the arrays hold per channel.
            if (inp_eq > MAX_EQ_FREQ) return;
            if (outp > MAX_CHANNEL) return;
            if (outp_eq > MAX_EQ_FREQ) return;
            // Reached only after every check has passed, so the seven fields always change
            // together.
            InCh = inp;
            OutCh = outp;
            InEq = inp_eq;
            OutEq = outp_eq;
            InHl = inp_hl;
            OutHl = outp_hl;
            HasKaraoke = hasKara;
        }
        #endregion

        #region ToString
        /// <summary>
        /// Builds a one-value-per-line text listing: the row blocks for both rows when InCh is
        /// above zero, then the single-row blocks over OutCh channels, then the scalar and karaoke
        /// blocks. Labels carry no row number, so output and input entries share names such as
        /// gain[0].
        /// </summary>
        public override string ToString()
        {
            string strMsg = "";
            int index = (InCh > 0) ? (MAX_IN_OUT) : (1);
            strMsg += "src=" + (l0_source) + "\n";
            for (int i = 0; i < index; i++)
            {
                for (int k = 0; k < GetChMax(i); k++)
                    strMsg += "gain[" + k + "]=" + (l1_gain[i, k]) + "\n";
                // PEQ lines always cover 31 bands per channel, not InEq or OutEq.
                for (int k = 0; k < GetChMax(i); k++)
                    for (int j = 0; j < MAX_EQ_FREQ; j++)
                        strMsg += "peq[" + k + "," + j + "]=" + (l2_peq[i, k, j]) + "\n";
                for (int k = 0; k < GetChMax(i); k++)
                    strMsg += "hpf[" + k + "]=" + (l3_hpf[i, k]) + "\n";
                for (int k = 0; k < GetChMax(i); k++)
                    strMsg += "lpf[" + k + "]=" + (l4_lpf[i, k]) + "\n";
            }

            for (int k = 0; k < GetChMax(0); k++)
                strMsg += "mixer[" + k + "]=" + (l5_mixer[k]) + "\n";
            for (int k = 0; k < GetChMax(0); k++)
                strMsg += "delay[" + k + "]=" + (l6_delay[k]) + "\n";
            strMsg += "ins_sel=" + (lx1_inp_src) + "\n";
            strMsg += "hl_mode=" + (lx2_inp_mix) + "\n";
            for (int k = 0; k < GetChMax(0); k++)
                strMsg += "out_mode[" + k + "]=" + (lx3_out_mode[k]) + "\n";

            strMsg += "main_in_gain=" + (lx4_main_in_gain) + "\n";
            strMsg += "main_out_gain=" + (lx5_main_out_gain) + "\n";
            strMsg += "noise_gate=" + (lx6_noise_gate) + "\n";
            strMsg += "high_enhance=" + (lx7_high_enhance) + "\n";
            strMsg += "mid_enhance=" + (lx8_mid_enhance) + "\n";
            strMsg += "low_enhance=" + (lx9_low_enhance) + "\n";
            for (int k = 0; k < GetChMax(0); k++)
                strMsg += "peak[" + k + "]=" + (lx10_peak[k]) + "\n";
            // lx11_rms is listed here although neither byte layout nor the XML carries it.
            strMsg += "rms=" + (lx11_rms) + "\n";
            strMsg += "lk1_inp_gain=" + (lk1_inp_gain) + "\n";
            strMsg += "lk2_mode=" + (lk2_mode) + "\n";
            strMsg += "lk3_gain=" + (lk3_gain) + "\n";
            strMsg += "lk4_echo=" + (lk4_echo) + "\n";
            strMsg += "lk5_rev=" + (lk5_rev) + "\n";
            strMsg += "lk6_treble=" + (lk6_treble) + "\n";
            strMsg += "lk7_bass=" + (lk7_bass) + "\n";
            strMsg += "lk8_hpf=" + (lk8_hpf) + "\n";
            strMsg += "lk9_lpf=" + (lk9_lpf) + "\n";
            // All 15 karaoke bands are listed regardless of HasKaraoke.
            for (int i = 0; i < lk10_eq.Length; i++)
                strMsg += $"lk10_eq[{i}]=" + (lk10_eq[i]) + "\n";
            return strMsg;
        }
        #endregion
    }//------------------------
}
