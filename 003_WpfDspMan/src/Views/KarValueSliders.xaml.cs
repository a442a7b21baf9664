/*
 * Hosts five KarValueItem rows for main gain, echo, reverb, treble and bass. Each row gets a title
 * from a resource string and a 0..20 or -12..12 range, and each row's OnKaraokeGain goes to the
 * matching setter on App.GetManager() as an int. The _isNoChange flag is raised during constructor
 * setup and while LoadKaraokeConfig copies values from an InfoTab, and any gain notification
 * arriving while it is raised is dropped.
 */
using System.Windows;
using System.Windows.Controls;

using WpfDspMan.Datas;
using CommLib;


namespace WpfDspMan.Views
{
    /// <summary>
    /// KarValueSliders.xaml 的交互逻辑
    /// </summary>

    public partial class KarValueSliders : UserControl
    {
        private const bool DEBUG = true; // 调试标志

        // 控件
        private readonly KarValueItem[] _arrOneCh;

        private bool _isNoChange;

        public event DspDradetiaChItem.ChannelGainEvent? OnChannelGain;

        public KarValueSliders()
        {
            InitializeComponent();

            // Raised before any handler is attached so setup cannot reach the manager.
            _isNoChange = true;
            // Array order matches the five rows configured below.
            _arrOneCh = [SliderMain, SliderEcho, SliderRev, SliderTreble, SliderBass];

            // FindResource throws when a key is absent, so each of these resource keys must exist.
            string main = ((string)FindResource("Main Gain"));
            string echo = ((string)FindResource("Echo"));
            string revert = ((string)FindResource("Reverb"));
            string treble = ((string)FindResource("Treble"));
            string bass = ((string)FindResource("Bass"));

            SliderMain.SetKarValue(main, 0, 20);
            SliderEcho.SetKarValue(echo, 0, 20);
            SliderRev.SetKarValue(revert, 0, 20);
            // Treble and bass are signed around zero, while the first three rows run 0..20.
            SliderTreble.SetKarValue(treble, -12, 12);
            SliderBass.SetKarValue(bass, -12, 12);
            
            // 增益通知
            SliderMain.OnKaraokeGain += (thiz, gain, down) =>
            {
                if (_isNoChange) return;
                // The down flag is ignored, so every drag step is sent to the manager, truncated
                // to an int.
                App.GetManager().SetKaraokeMainGain((int)gain);
            };

 
            SliderEcho.OnKaraokeGain += (thiz, gain, down) =>
            {
                if (_isNoChange) return;
                App.GetManager().SetKaraokeEcho((int)gain);
            };

            SliderRev.OnKaraokeGain += (thiz, gain, down) =>
            {
                if (_isNoChange) return;
                App.GetManager().SetKaraokeRev((int)gain);
            };

            SliderTreble.OnKaraokeGain += (thiz, gain, down) =>
            {
                if (_isNoChange) return;
                App.GetManager().SetKaraokeTreble((int)gain);
            };

            SliderBass.OnKaraokeGain += (thiz, gain, down) =>
            {
                if (_isNoChange) return;
                App.GetManager().SetKaraokeBass((int)gain);
            };

            // Lowered only after all five subscriptions exist.
            _isNoChange = false;
        }

        // 加载
        public void LoadKaraokeConfig(InfoTab tab)
        {
            // Raised so any notification raised while values are written is dropped.
            _isNoChange = true;

            // Assigns each row's Value property rather than calling SetKarValue(int), which would
            // also push the number into the row's slider.
            SliderMain.Value = tab.lk3_gain.Gain;
            SliderEcho.Value = tab.lk4_echo.Echo;
            SliderRev.Value = tab.lk5_rev.Rev;
            SliderTreble.Value = tab.lk6_treble.Treble;
            SliderBass.Value = tab.lk7_bass.Bass;

            // Lowered after all five rows are written, re-enabling forwarding to the manager.
            _isNoChange = false;
        }
    }
}
