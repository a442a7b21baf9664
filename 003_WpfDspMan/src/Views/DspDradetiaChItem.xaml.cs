/*
 * Implements one channel strip of a DSP mixer view: a channel select button, link, mute and phase
 * toggles, a gain slider and edit box, and a speaker-assignment button with a popup menu.
 * LoadConfig fills the strip from an InfoTab for one channel index and disables menu entries for
 * positions that other output channels already hold. Every registered dependency property shares
 * OnValuesChanged, so any property change redraws the child controls and reruns UpdateAll, which
 * rebuilds button states, the title and the subtitle. User actions leave through four events: gain
 * with mute and phase, speaker assignment, channel select, and link. The _notChange flag stops
 * LoadConfig from raising the speaker event while it loads.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using WpfDspMan.Datas;
using WpfDspMan.Types;

namespace WpfDspMan.Views
{
    public partial class DspDradetiaChItem
    {
        #region 字典

        /// <summary>
        /// Raised by ButtonLink_Click after IsMarked is toggled; check carries the new IsMarked
        /// value.
        /// </summary>
        public delegate void ChannelLinkedEvent(DspDradetiaChItem thiz, int ch, bool check);

        /// <summary>
        /// Raised by ButtonChannel_Click with this strip's Channel; the strip does not change
        /// IsSelected itself.
        /// </summary>
        public delegate void ChannelChangeEvent(DspDradetiaChItem thiz, int ch);

        /// <summary>
        /// Carries the current gain, mute and phase together, so a listener always gets the full
        /// state whichever control changed. down is true only while the slider is being dragged.
        /// </summary>
        public delegate void ChannelGainEvent(
            DspDradetiaChItem thiz, int ch, float gain, bool mute, bool phase, bool down);

        /// <summary>
        /// Raised by UpdateSpeaker with work set, which happens after a speaker menu pick, unless
        /// _notChange is set.
        /// </summary>
        public delegate void ChannelSpeakerEvent(
            DspDradetiaChItem thiz, int ch, ESite site, ESide side, ESpeaker spk);

        #endregion 字典

        /// <summary>
        /// Listeners receive the strip itself as the first argument, so one handler can serve
        /// several strips.
        /// </summary>
        public event ChannelLinkedEvent OnChannelLinkedHandle;

        public event ChannelChangeEvent OnChannelChangeHandle;

        public event ChannelGainEvent OnChannelGainHandle;

        public event ChannelSpeakerEvent OnChannelSpeakerHandle;

        #region 属性

        /// <summary>
        /// Every property below uses OnValuesChanged, so setting any of them to a new value
        /// rebuilds the whole strip.
        /// </summary>
        public static readonly DependencyProperty ChannelProperty =
            DependencyProperty.Register("Channel", typeof(int), typeof(DspDradetiaChItem)
                , new PropertyMetadata(0, OnValuesChanged));

        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register("Title", typeof(string), typeof(DspDradetiaChItem)
                , new PropertyMetadata("", OnValuesChanged));

        public static readonly DependencyProperty SubTitleProperty =
            DependencyProperty.Register("SubTitle", typeof(string), typeof(DspDradetiaChItem)
                , new PropertyMetadata("", OnValuesChanged));

        /// <summary>
        /// Registered under the name "Gain", matching the CLR property Gain rather than the field
        /// name.
        /// </summary>
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Gain", typeof(double), typeof(DspDradetiaChItem)
                , new PropertyMetadata(0.0, OnValuesChanged));

        /// <summary>
        /// Default true shows 0°; false means inverted and shows 180° with ButtonPhase checked.
        /// </summary>
        public static readonly DependencyProperty PhaseProperty =
            DependencyProperty.Register("Phase", typeof(bool), typeof(DspDradetiaChItem)
                , new PropertyMetadata(true, OnValuesChanged));

        public static readonly DependencyProperty MuteProperty =
            DependencyProperty.Register("Mute", typeof(bool), typeof(DspDradetiaChItem)
                , new PropertyMetadata(false, OnValuesChanged));

        public static readonly DependencyProperty IndexProperty =
            DependencyProperty.Register("Index", typeof(int), typeof(DspDradetiaChItem)
                , new PropertyMetadata(0, OnValuesChanged));

        public static readonly DependencyProperty IsSelectedProperty =
            DependencyProperty.Register("IsSelected", typeof(bool), typeof(DspDradetiaChItem)
                , new PropertyMetadata(false, OnValuesChanged));

        /// <summary>
        /// When false, UpdateSpeaker greys the group, shows the "Empty" resource as subtitle and
        /// stops before anything else is updated.
        /// </summary>
        public static readonly DependencyProperty IsEnableProperty =
            DependencyProperty.Register("IsEnable", typeof(bool), typeof(DspDradetiaChItem)
                , new PropertyMetadata(true, OnValuesChanged));

        public static readonly DependencyProperty IsMarkedProperty =
            DependencyProperty.Register("IsMarked", typeof(bool), typeof(DspDradetiaChItem)
                , new PropertyMetadata(false, OnValuesChanged));

        /// <summary>
        /// Shared change callback: it invalidates the child buttons and slider, then reapplies all
        /// state through UpdateAll with work false, so property changes never raise the gain or
        /// speaker events.
        /// </summary>
        private static void OnValuesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is DspDradetiaChItem v)) return;
            v.ButtonChannel.InvalidateVisual();
            v.ButtonLink.InvalidateVisual();
            v.ButtonMute.InvalidateVisual();
            v.ButtonPhase.InvalidateVisual();
            v.SliderGain.InvalidateVisual();
            v.ButtonSpeaker.InvalidateVisual();
            v.UpdateAll();
        }

        /// <summary>
        /// When true and a speaker is assigned, only the channel button stays enabled and it shows
        /// the "Unlock Item" tooltip.
        /// </summary>
        public static readonly DependencyProperty IsLockedProperty =
            DependencyProperty.Register("IsLocked", typeof(bool), typeof(DspDradetiaChItem)
                , new PropertyMetadata(false, OnValuesChanged));

        public bool Mute
        {
            get => (bool)GetValue(MuteProperty);
            set => SetValue(MuteProperty, value);
        }

        public int Channel
        {
            get => (int)GetValue(ChannelProperty);
            set => SetValue(ChannelProperty, value);
        }

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public string SubTitle
        {
            get => (string)GetValue(SubTitleProperty);
            set => SetValue(SubTitleProperty, value);
        }

        public double Gain
        {
            get => (double)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        public bool Phase
        {
            get => (bool)GetValue(PhaseProperty);
            set => SetValue(PhaseProperty, value);
        }

        public int Index
        {
            get => (int)GetValue(IndexProperty);
            set => SetValue(IndexProperty, value);
        }

        public bool IsSelected
        {
            get => (bool)GetValue(IsSelectedProperty);
            set => SetValue(IsSelectedProperty, value);
        }

        public bool IsEnable
        {
            get => (bool)GetValue(IsEnableProperty);
            set => SetValue(IsEnableProperty, value);
        }

        public bool IsMarked
        {
            get => (bool)GetValue(IsMarkedProperty);
            set => SetValue(IsMarkedProperty, value);
        }

        public bool IsLocked
        {
            get => (bool)GetValue(IsLockedProperty);
            set => SetValue(IsLockedProperty, value);
        }

        #endregion 属性

        #region 变量

        private const bool DEBUG = false;

        /// <summary>
        /// Set only for the span of LoadConfig. While true, UpdateSpeaker returns before raising
        /// OnChannelSpeakerHandle, so loading a configuration is not echoed back as a user change.
        /// </summary>
        private bool _notChange;

        /// <summary>
        /// Copied from InfoTab.Io. Zero titles the strip "OUT", any other value "IN". It is also
        /// passed to the subtitle builder.
        /// </summary>
        private int _ioMode;

        /// <summary>
        /// Site, Side and Speaker are plain properties, not dependency properties, so assigning
        /// them triggers no refresh. Callers must run UpdateAll or UpdateSpeaker afterwards.
        /// </summary>
        private ESite Site { get; set; }

        private ESide Side { get; set; }

        private ESpeaker Speaker { get; set; }

        /// <summary>
        /// Pairs each speaker menu item with the site, side and speaker it selects. The "off" entry
        /// has null site and side, so selecting it keeps the previous Site and Side.
        /// </summary>
        private readonly SmItem[] _arrayMenus;

        #endregion 变量

        /// <summary>
        /// 构建
        /// </summary>
        public DspDradetiaChItem()
        {
            // Must run first: the array below stores the named MenuItem fields, which are null
            // until the XAML is loaded.
            InitializeComponent();

            _arrayMenus = new[]
            {
                new SmItem(MenuItemSpkNull, null, null, ESpeaker.SPEAKER_OFF)
                , new SmItem(MenuItemSpkLSw, ESite.SITE_SW, ESide.SIDE_L, ESpeaker.SPEAKER_SW)
                , new SmItem(MenuItemSpkRSw, ESite.SITE_SW, ESide.SIDE_R, ESpeaker.SPEAKER_SW)
                , new SmItem(MenuItemSpkFlH, ESite.SITE_F, ESide.SIDE_L, ESpeaker.SPEAKER_H)
                , new SmItem(MenuItemSpkFlM, ESite.SITE_F, ESide.SIDE_L, ESpeaker.SPEAKER_M)
                , new SmItem(MenuItemSpkFlL, ESite.SITE_F, ESide.SIDE_L, ESpeaker.SPEAKER_L)
                , new SmItem(MenuItemSpkFlMh, ESite.SITE_F, ESide.SIDE_L, ESpeaker.SPEAKER_MH)
                , new SmItem(MenuItemSpkFlMl, ESite.SITE_F, ESide.SIDE_L, ESpeaker.SPEAKER_ML)
                , new SmItem(MenuItemSpkFlA, ESite.SITE_F, ESide.SIDE_L, ESpeaker.SPEAKER_ALL)
                , new SmItem(MenuItemSpkFrH, ESite.SITE_F, ESide.SIDE_R, ESpeaker.SPEAKER_H)
                , new SmItem(MenuItemSpkFrM, ESite.SITE_F, ESide.SIDE_R, ESpeaker.SPEAKER_M)
                , new SmItem(MenuItemSpkFrL, ESite.SITE_F, ESide.SIDE_R, ESpeaker.SPEAKER_L)
                , new SmItem(MenuItemSpkFrMh, ESite.SITE_F, ESide.SIDE_R, ESpeaker.SPEAKER_MH)
                , new SmItem(MenuItemSpkFrMl, ESite.SITE_F, ESide.SIDE_R, ESpeaker.SPEAKER_ML)
                , new SmItem(MenuItemSpkFrA, ESite.SITE_F, ESide.SIDE_R, ESpeaker.SPEAKER_ALL)
                , new SmItem(MenuItemSpkSlH, ESite.SITE_R, ESide.SIDE_L, ESpeaker.SPEAKER_H)
                , new SmItem(MenuItemSpkSlM, ESite.SITE_R, ESide.SIDE_L, ESpeaker.SPEAKER_M)
                , new SmItem(MenuItemSpkSlL, ESite.SITE_R, ESide.SIDE_L, ESpeaker.SPEAKER_L)
                , new SmItem(MenuItemSpkSlMh, ESite.SITE_R, ESide.SIDE_L, ESpeaker.SPEAKER_MH)
                , new SmItem(MenuItemSpkSlMl, ESite.SITE_R, ESide.SIDE_L, ESpeaker.SPEAKER_ML)
                , new SmItem(MenuItemSpkSlA, ESite.SITE_R, ESide.SIDE_L, ESpeaker.SPEAKER_ALL)
                , new SmItem(MenuItemSpkSrH, ESite.SITE_R, ESide.SIDE_R, ESpeaker.SPEAKER_H)
                , new SmItem(MenuItemSpkSrM, ESite.SITE_R, ESide.SIDE_R, ESpeaker.SPEAKER_M)
                , new SmItem(MenuItemSpkSrL, ESite.SITE_R, ESide.SIDE_R, ESpeaker.SPEAKER_L)
                , new SmItem(MenuItemSpkSrMh, ESite.SITE_R, ESide.SIDE_R, ESpeaker.SPEAKER_MH)
                , new SmItem(MenuItemSpkSrMl, ESite.SITE_R, ESide.SIDE_R, ESpeaker.SPEAKER_ML)
                , new SmItem(MenuItemSpkSrA, ESite.SITE_R, ESide.SIDE_R, ESpeaker.SPEAKER_ALL)
                , new SmItem(MenuItemSpkCh, ESite.SITE_C, ESide.SIDE_S, ESpeaker.SPEAKER_H)
                , new SmItem(MenuItemSpkCm, ESite.SITE_C, ESide.SIDE_S, ESpeaker.SPEAKER_M)
                , new SmItem(MenuItemSpkCl, ESite.SITE_C, ESide.SIDE_S, ESpeaker.SPEAKER_L)
                , new SmItem(MenuItemSpkCMh, ESite.SITE_C, ESide.SIDE_S, ESpeaker.SPEAKER_MH)
                , new SmItem(MenuItemSpkCMl, ESite.SITE_C, ESide.SIDE_S, ESpeaker.SPEAKER_ML)
                , new SmItem(MenuItemSpkCa, ESite.SITE_C, ESide.SIDE_S, ESpeaker.SPEAKER_ALL)
            };

            // Mouse-up is wired here so the final slider value is reported once the drag ends. See
            // SliderGain_OnMouseUp.
            SliderGain.MouseUp += SliderGain_OnMouseUp;
            // Initial render with default property values. Default properties never fire
            // OnValuesChanged, so nothing else would draw the strip.
            UpdateButtons(Index, Channel, (float)Gain, Mute, Phase, false);
            UpdateSpeaker(Channel, Site, Side, Speaker, false);

            MenuSpeaker.PlacementTarget = ButtonSpeaker;
        }

        /// <summary>
        /// 更新组(互斥)按钮
        /// </summary>
        public void UpdateSpeakerMenu(InfoTab tab, int ch)
        {
            // Starts from all entries enabled, because the loop below only disables entries.
            // Without this reset, entries freed by other channels would stay greyed out.
            UpdateSpeakerMenuAll(true);
            if (!IsEnable)
            {
                return;
            }
            // Skips the strip's own channel, so its current assignment stays selectable. For
            // example, if channel 2 holds a site and side with speaker code 2, this strip loses
            // every entry at that site and side except the MH one.
            for (var i = 0; i < tab.OutCh; i++)
            {
                if (ch != i)
                {
                    var val = tab.lx3_out_mode[i];
                    UpdateSpeakerMenuItem(val.Site, val.Side, val.Speaker, false);
                }
            }
        }

        /// <summary>
        /// Disables the entries at the given site and side that conflict with another channel's
        /// speaker code. Codes 5 and 6 block every band there, while codes 0 to 4 leave one or two
        /// bands free as listed in the switch. Code 7 and codes above 7 block nothing.
        /// </summary>
        private void UpdateSpeakerMenuItem(uint site, uint side, uint speaker, bool enable)
        {
            if (speaker == 7)
            {
                return;
            }
            foreach (var val in _arrayMenus)
            {
                // The "off" entry has no site, side or speaker, so it is never disabled and can
                // always be chosen.
                if (!val.Site.HasValue || !val.Side.HasValue || !val.Speaker.HasValue)
                {
                    continue;
                }
                if ((uint)val.Site != site || (uint)val.Side != side)
                {
                    continue;
                }
                switch (speaker)
                {
                    case 5:
                        val.Item.IsEnabled = enable;
                        break;

                    case 2:
                        if (val.Speaker != ESpeaker.SPEAKER_MH)
                        {
                            val.Item.IsEnabled = enable;
                        }
                        break;

                    case 4:
                        if (val.Speaker != ESpeaker.SPEAKER_ML)
                        {
                            val.Item.IsEnabled = enable;
                        }
                        break;

                    case 0:
                        if (val.Speaker != ESpeaker.SPEAKER_H && val.Speaker != ESpeaker.SPEAKER_M)
                        {
                            val.Item.IsEnabled = enable;
                        }
                        break;

                    case 1:
                        if (val.Speaker != ESpeaker.SPEAKER_H && val.Speaker != ESpeaker.SPEAKER_L)
                        {
                            val.Item.IsEnabled = enable;
                        }
                        break;

                    case 3:
                        if (val.Speaker != ESpeaker.SPEAKER_M && val.Speaker != ESpeaker.SPEAKER_L)
                        {
                            val.Item.IsEnabled = enable;
                        }
                        break;

                    case 6:
                        val.Item.IsEnabled = enable;
                        break;
                }
            }
        }

        private void UpdateSpeakerMenuAll(bool enable)
        {
            foreach (var val in _arrayMenus)
            {
                val.Item.IsEnabled = enable;
            }
        }

        /// <summary>
        /// 加载界面
        /// </summary>
        public void LoadConfig(int index, InfoTab info, int ch, int msk, bool enable)
        {
            // Only indexes 0 to 15 are accepted. Any other index leaves the strip unchanged.
            if (index < 0 || index >= 16)
            {
                return;
            }

            // Each property set below triggers OnValuesChanged and UpdateAll. The flag keeps those
            // passes, and the final one, from raising the speaker event.
            _notChange = true;
            IsSelected = index == ch;
            _ioMode = info.Io;
            // The gain table is indexed by I/O direction first, then by channel.
            var val = info.l1_gain[info.Io, index];
            Gain = val.Gain;
            Mute = val.Mute != 0;
            Phase = val.Phase != 0;
            var iom = info.lx3_out_mode[index];
            Site = (ESite)iom.Site;
            Side = (ESide)iom.Side;
            Speaker = (ESpeaker)iom.Speaker;
            // Temporary subtitle. UpdateAll below replaces it with AmOutputModeBase.GetMakeName
            // when the strip is enabled, or with "Empty" when it is not.
            SubTitle = iom.GetMakeName(info.Io);
            // Set before UpdateSpeakerMenu, which reads IsEnable to decide whether to apply the
            // exclusions.
            IsEnable = enable;
            UpdateSpeakerMenu(info, index);
            // Needed because Site, Side and Speaker are plain properties, and their new values
            // reach the menu and subtitle only through this call.
            UpdateAll();
            _notChange = false;
        }

        private void UpdateAll()
        {
            UpdateButtons(Index, Channel, (float)Gain, Mute, Phase, false);
            UpdateSpeaker(Channel, Site, Side, Speaker, false);
        }

        /// <summary>
        /// The null checks cover calls made before the named child controls exist. The gain event
        /// is raised only when work is true, which the phase and mute click handlers pass.
        /// </summary>
        private void UpdateButtons(int index, int ch, float gain, bool mute, bool phase, bool work)
        {
            if (ButtonChannel != null)
            {
                // The title is 1-based: index 0 in mode 0 gives "OUT1", and in any other mode
                // "IN1".
                Title = (_ioMode == 0 ? "OUT" : "IN") + (index + 1);
                ButtonChannel.IsChecked = IsSelected;
                ButtonChannel.IsCheckable = true;
            }

            if (LabelPhase != null)
            {
                // Phase true gives 0°, false gives 180°. Both fit in a byte.
                var val = (byte)(phase ? 0 : 180);
                LabelPhase.Content = val + "°";
            }

            if (ButtonPhase != null)
            {
                ButtonPhase.IsChecked = !phase;
                ButtonPhase.IsCheckable = true;
            }

            if (ButtonMute != null)
            {
                ButtonMute.IsCheckable = true;
                ButtonMute.IsChecked = mute;
            }

            if (ButtonLink != null)
            {
                ButtonLink.IsCheckable = true;
                ButtonLink.IsChecked = IsMarked;
            }
            if (!work)
            {
                return;
            }
            OnChannelGainHandle?.Invoke(this, ch, gain, mute, phase, false);
        }

        /// <summary>
        /// Applies enable and lock state to the group, then refreshes the speaker tooltip, subtitle
        /// and menu check marks. It raises the speaker event only when work is true and no load is
        /// in progress.
        /// </summary>
        private void UpdateSpeaker(
            int ch, ESite site, ESide side, ESpeaker speaker, bool work)
        {
            if (GroupChannel != null)
            {
                if (!IsEnable)
                {
                    GroupChannel.IsEnabled = false;
                    GroupChannel.Opacity = 0.5;
                    SubTitle = (string)FindResource("Empty");
                    return;
                }
                // With no speaker assigned, every control except the speaker button is disabled,
                // so the user can only pick an assignment.
                if (speaker == ESpeaker.SPEAKER_OFF)
                {
                    GroupChannel.IsEnabled = true;
                    GroupChannel.Opacity = 0.7;
                    SliderGain.IsEnable = false;
                    ButtonChannel.IsEnabled = false;
                    ButtonPhase.IsEnabled = false;
                    ButtonSpeaker.IsEnabled = true;
                    ButtonLink.IsEnabled = false;
                    ButtonMute.IsEnabled = false;
                    EditGain.IsEnabled = false;
                }
                else
                {
                    // The locked path returns early: the subtitle, menu check marks and speaker
                    // event are not updated while locked.
                    if (IsLocked)
                    {
                        GroupChannel.Opacity = 0.8;
                        SliderGain.IsEnable = false;
                        ButtonChannel.IsEnabled = true;
                        ButtonChannel.ToolTip = new ToolTip { Content = new Label { Content = (string)FindResource("Unlock Item") } };
                        ButtonPhase.IsEnabled = false;
                        ButtonSpeaker.IsEnabled = false;
                        ButtonLink.IsEnabled = false;
                        ButtonMute.IsEnabled = false;
                        EditGain.IsEnabled = false;
                        return;
                    }
                    else
                    {
                        GroupChannel.IsEnabled = true;
                        GroupChannel.Opacity = 1.0;
                        SliderGain.IsEnable = true;
                        ButtonChannel.IsEnabled = true;
                        ButtonChannel.ToolTip = null; //未加锁时清除
                        ButtonPhase.IsEnabled = true;
                        ButtonSpeaker.IsEnabled = true;
                        ButtonLink.IsEnabled = true;
                        ButtonMute.IsEnabled = true;
                        EditGain.IsEnabled = true;
                    }
                }
            }
            // Reached when the group is unlocked, has no speaker assigned, or GroupChannel is not
            // yet available. In practice the tooltip is set only in the no-speaker case while
            // locked.
            var p = new ToolTip();
            p.Content = "请解锁当前通道";
            if (IsLocked)
                ButtonSpeaker.ToolTip = p; //加锁时设置
            else
                ButtonSpeaker.ToolTip = null;//未加锁时清除
            SubTitle = AmOutputModeBase.GetMakeName(_ioMode, ch, site, side, speaker);
            // Keeps the menu check marks in step with Site, Side and Speaker, including after
            // LoadConfig.
            CheckMenuSpeaker(site, side, speaker);
            if (_notChange)
            {
                return;
            }
            if (work)
            {
                OnChannelSpeakerHandle?.Invoke(this, ch, site, side, speaker);
            }
        }

        private void ButtonPhase_Click(object sender, RoutedEventArgs e)
        {
            // Setting Phase already refreshes the buttons through OnValuesChanged without raising
            // events. The call below repeats the refresh with work true so the gain event fires,
            // keyed by Channel.
            Phase = !Phase;
            UpdateButtons(Index, Channel, (float)Gain, Mute, Phase, true);
        }

        private void ButtonMute_Click(object sender, RoutedEventArgs e)
        {
            Mute = !Mute;
            UpdateButtons(Index, Channel, (float)Gain, Mute, Phase, true);
        }

        private void ButtonChannel_Click(object sender, RoutedEventArgs e)
        {
            OnChannelChangeHandle?.Invoke(this, Channel);
        }

        private void ButtonLink_Click(object sender, RoutedEventArgs e)
        {
            // The toggled value is stored before the event, so listeners see the new IsMarked.
            IsMarked = !IsMarked;
            OnChannelLinkedHandle?.Invoke(this, Channel, IsMarked);
        }

        /// <summary>
        /// While dragging, ValueChanged reports down as true. Once the mouse is no longer down,
        /// this sends one more gain event with down false, so listeners can treat it as the final
        /// value.
        /// </summary>
        private void SliderGain_OnMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (!(sender is XSlider slider))
            {
                return;
            }
            // NotChange on the slider suppresses both slider handlers, so value changes it flags
            // are not reported.
            if (slider.NotChange)
            {
                return;
            }
            if (!slider.IsMouseDown())
            {
                OnChannelGainHandle?.Invoke(this, Index, (float)Gain, Mute, Phase, false);
            }
        }

        private void SliderGain_OnValueChanged(
            object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (!(sender is XSlider slider))
            {
                return;
            }
            if (slider.NotChange)
            {
                return;
            }
            // Reports the Gain property, not e.NewValue, and passes whether the mouse is down so
            // listeners can tell drag updates from the final value.
            OnChannelGainHandle?.Invoke(this, Index, (float)Gain, Mute, Phase, slider.IsMouseDown());
        }

        private void EditGain_OnEditUpdate(
            XEdit thiz, double val, double min, double max, object msg)
        {
            // The edited value arguments are ignored. The event reports the current Gain property.
            OnChannelGainHandle?.Invoke(this, Index, (float)Gain, Mute, Phase, false);
        }

        private void ButtonSpeaker_OnClick(object sender, RoutedEventArgs e)
        {
            // Re-sets the anchor on each click before toggling, so the popup opens next to the
            // speaker button.
            MenuSpeaker.PlacementTarget = ButtonSpeaker;
            MenuSpeaker.IsOpen = !MenuSpeaker.IsOpen;
        }

        private void MenuItemSpeaker_OnClick(object sender, RoutedEventArgs e)
        {
            if (!(sender is MenuItem item))
            {
                return;
            }
            // No break after the match: the loop keeps going so every other item is unchecked.
            for (var i = 0; i < _arrayMenus.Length; i++)
            {
                if (_arrayMenus[i].Item != item)
                {
                    _arrayMenus[i].Item.IsChecked = false;
                    continue;
                }
                // Only non-null fields are copied. For the "off" entry only Speaker changes, to
                // SPEAKER_OFF, while Site and Side keep their previous values.
                if (_arrayMenus[i].Site.HasValue)
                {
                    Site = (ESite)_arrayMenus[i].Site;
                }
                if (_arrayMenus[i].Side.HasValue)
                {
                    Side = (ESide)_arrayMenus[i].Side;
                }
                if (_arrayMenus[i].Speaker.HasValue)
                {
                    Speaker = (ESpeaker)_arrayMenus[i].Speaker;
                }
                _arrayMenus[i].Item.IsChecked = true;
                // work is true, so a menu pick raises OnChannelSpeakerHandle unless a load is in
                // progress.
                UpdateSpeaker(Channel, Site, Side, Speaker, true);
            }
        }

        /// <summary>
        /// Checks only the entry whose site, side and speaker all equal the given values and
        /// unchecks every other entry. It also makes each entry checkable.
        /// </summary>
        private void CheckMenuSpeaker(ESite site, ESide side, ESpeaker sp)
        {
            for (var i = 0; i < _arrayMenus.Length; i++)
            {
                var s = _arrayMenus[i].Site;
                var d = _arrayMenus[i].Side;
                var p = _arrayMenus[i].Speaker;
                if (s == site && d == side && p == sp)
                {
                    _arrayMenus[i].Item.IsChecked = true;
                }
                else
                {
                    _arrayMenus[i].Item.IsChecked = false;
                }
                _arrayMenus[i].Item.IsCheckable = true;
            }
        }
    }
}
