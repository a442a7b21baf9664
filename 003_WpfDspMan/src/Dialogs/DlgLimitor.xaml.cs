/*
 * Builds a maximized dialog of sixteen limiter panels, loads each panel from the manager's table
 * by its position, and sends any panel change to the manager as a peak setting. LoadConfig runs
 * before the handlers are attached, so loading does not reach the manager through
 * Thiz_OnLimitorEvent.
 */
using System.Windows;
using WpfDspMan.Datas;
using WpfDspMan.Views;

namespace WpfDspMan.Dialogs
{
    /// <summary>
    /// DlgLimitor.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class DlgLimitor : Window
    {
        bool _notChange;

        readonly DspLimitor[] _arrLimits;

        public DlgLimitor()
        {
            InitializeComponent();

            // The array order fixes each panel's index: Limit1 loads index 0 and Limit16 loads
            // index 15.
            _arrLimits = new[]
            { Limit1, Limit2,  Limit3,  Limit4,  Limit5,  Limit6,  Limit7,  Limit8, 
              Limit9, Limit10, Limit11, Limit12, Limit13, Limit14, Limit15, Limit16, 
            };

            DspManager man = App.GetManager();

            _notChange = true;

            LoadConfig(man.Tab, man.CurCh, man.MskCh);

            foreach(DspLimitor lim in _arrLimits)
                lim.OnLimitorHandler += Thiz_OnLimitorEvent;

            WindowState = WindowState.Maximized;

            _notChange = false;
        }

        public void LoadConfig(InfoTab tab, int cur, int msk)
        {
            _notChange = true;


            for(int i = 0; i < _arrLimits.Length; i++)
            {
                _arrLimits[i].LoadConfig(tab, i);
            }

            _notChange = false;
        }

        private void Thiz_OnLimitorEvent(DspLimitor thiz, int ch, float threshold, float ratio, int attach, int release, int keen, bool bypass)
        {
            DspManager man = App.GetManager();

            // The channel comes from the panel's event, not from the manager's current channel,
            // and the timing values are cast to uint for SetPeak.
            man.SetPeak(ch, threshold, ratio, (uint)attach, (uint)release, (uint)keen, bypass);
        }



    }
}
