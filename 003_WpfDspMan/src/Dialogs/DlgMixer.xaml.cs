/*
 * Shows a mixer grid of inputs by outputs. The row labels name each input and four mix sources,
 * and the column labels name each output by its configured output mode. A cell change is written
 * back to the manager as that output's pass and phase bit masks. LoadConfig sizes the label grids,
 * then loads the mixer from the table.
 */
using System.Collections.Generic;
using System.Windows;
using WpfDspMan.Datas;
using WpfDspMan.Types;
using WpfDspMan.Views;

namespace WpfDspMan.Dialogs
{
    /// <summary>
    /// DlgMixer.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class DlgMixer : Window
    {
        public DlgMixer()
        {
            InitializeComponent();

            DspManager man = App.GetManager();

            LoadConfig(man.Tab, man.CurCh);

            string main = (string)FindResource("Main Source");
            string mxl  = (string)FindResource("Bt L");
            string mxr  = (string)FindResource("Bt R");
            string mdl  = (string)FindResource("Digit L");
            string mdm  = (string)FindResource("Digit R");

            for(int i = 0; i < 16; i++)
            {
                LabelsInp.SetValue(i, 0, "IN" + (i + 1) + "\n(" + main + ")");
            }

            // The four MIX rows follow the last input row. With InCh 14, bx is capped to 12 and
            // MIX1..MIX4 overwrite rows 12..15, which keeps bx+3 within the sixteen labelled rows.
            byte bx = man.Tab.InCh;
            if(bx > 12) bx = 12;

            LabelsInp.SetValue(bx, 0, "MIX1" + "\n(" + mxl + ")");
            LabelsInp.SetValue(bx + 1, 0, "MIX2" + "\n(" + mxr + ")");
            LabelsInp.SetValue(bx + 2, 0, "MIX3" + "\n(" + mdl + ")");
            LabelsInp.SetValue(bx + 3, 0, "MIX4" + "\n(" + mdm + ")");

            // Labels are written for all sixteen outputs, while LoadConfig sets the visible column
            // count from OutCh.
            for(int i = 0; i < 16; i++)
            {
                AmOutputModeBase om = man.Tab.lx3_out_mode[i];

                string name = AmOutputModeBase.MakeName((ESite)om.Site, (ESide)om.Side, (ESpeaker)om.Speaker);
                LabelsOut.SetValue(0, i, "OUT" + (i + 1) + "\n" + name);
            }
        }


        private void LoadConfig(InfoTab info, int ch)
        {
            // The four extra rows hold the MIX sources; RowMax is capped at 16 below, but Rows is
            // not.
            LabelsInp.Rows = info.InCh + 4;
            LabelsOut.Cols = info.OutCh;

            LabelsInp.RowMax = info.InCh + 4;
            LabelsOut.ColMax = info.OutCh;

            if(LabelsInp.RowMax > 16)
                LabelsInp.RowMax = 16;

            Mixer.LoadConfig(info, ch);


        }

        private void OneMixer_OnChange(OneMixer mix, List<MixItem[]> list, int row, int col, MixItem it)
        {
            DspManager man = App.GetManager();

            if(man == null) return;

            // The output column picks its mixer entry, and its stored masks are the base, so only
            // the edited row's bit can differ.
            AmMixerBase mix2 = man.Tab.l5_mixer[col];

            float gain = mix2.Gain;
            // Bit n of the pass mask routes input row n to this output, e.g. row 3 sets 0x0008;
            // the phase mask has the same one bit per input row.
            ushort pass = SetRowBit(mix2.Pass, row, it.Pass);
            ushort phase = SetRowBit(mix2.Phase, row, it.Phase);
            // Gain is resent unchanged from the table; only the pass and phase masks change here.
            man.SetMixer(col, gain, pass, phase);

        }

        /// <summary>
        /// Sets or clears one bit. For example, mask 0x000F with row 2 turned off gives 0x000B.
        /// When clearing, the inverted bit is first trimmed to 16 bits.
        /// </summary>
        private static ushort SetRowBit(ushort mask, int row, bool on)
        {
            if(on)
            {
                return (ushort)(mask | (1 << row));
            }
            return (ushort)(mask & (0xFFFF & ~(1 << row)));
        }
    }
}
