/*
 * Sixteen channel items (DspCh1 to DspCh16) are tied to the shared manager from App.GetManager().
 * Each item's link, select, gain and speaker events are applied to the manager, and the same
 * events are then raised again to outside listeners. Linking works on pairs, where channels 2k and
 * 2k+1 form one pair, and linking copies one channel's settings into its partner through
 * CopyAndPutChannel. The items' IsMarked flags and the manager's link flags are kept in step,
 * chiefly by UpdateLinkState. The _isNoChange flag is raised around code-driven changes to the
 * lock and link checkboxes so that their Checked handlers ignore those changes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using WpfDspMan.Datas;
using WpfDspMan.Dialogs;
using WpfDspMan.Types;

namespace WpfDspMan.Views
{
    public partial class DspDradetiaChannels : UserControl
    {
        /// <summary>
        /// These four events are raised only after the manager has been updated, so listeners see
        /// the state already applied.
        /// </summary>
        public event DspDradetiaChItem.ChannelChangeEvent   OnChannelChangeHandle;
        public event DspDradetiaChItem.ChannelLinkedEvent   OnChannelLinkedHandle;
        public event DspDradetiaChItem.ChannelGainEvent     OnChannelGainHandle;
        public event DspDradetiaChItem.ChannelSpeakerEvent  OnChannelSpeakerHandle;

        private const bool DEBUG = true;
        /// <summary>
        /// Array position equals each item's Index and Channel, and lookups such as
        /// _arrOneCh[mgr.CurCh] depend on that.
        /// </summary>
        private readonly DspDradetiaChItem[] _arrOneCh;
        /// <summary>
        /// While true, the lock and link checkbox handlers return at once; it is set just before
        /// code changes IsChecked and cleared right after.
        /// </summary>
        private bool _isNoChange;

        public DspDradetiaChannels()
        {
            InitializeComponent();
            // The named items exist only after InitializeComponent, so the array must be built
            // after it.
            _arrOneCh = new[] { DspCh1, DspCh2, DspCh3, DspCh4, DspCh5, DspCh6, DspCh7, DspCh8, DspCh9, DspCh10, DspCh11, DspCh12, DspCh13, DspCh14, DspCh15, DspCh16 };
            for (int i = 0; i < _arrOneCh.Length; i++)
            {
                var item = _arrOneCh[i];
                item.Index   = i;
                item.Channel = i;
                item.OnChannelLinkedHandle += Thiz_OnChannelLinkedEvent;
                item.OnChannelChangeHandle += Thiz_OnChannelChangeEvent;
                item.OnChannelGainHandle   += Thiz_OnChannelGainEvent;
                item.OnChannelSpeakerHandle += Thiz_OnChannelSpeakerEvent;
            }
            // The link box starts checked, so the first channel selection marks the selected
            // channel's pair.
            ButtonCheckLink.IsChecked = true;
        }

        public void LoadConfig(InfoTab tab, int ch, int mask)
        {
            // Items at positions from GetChsMax() upward stay loaded but are disabled. The marks and
            // the link checkbox show the manager's links for the direction in view.
            var mgr = App.GetManager();
            for (int i = 0; i < _arrOneCh.Length; i++) {
                // The mark is set before the item loads, so the item's own LoadConfig sees it.
                _arrOneCh[i].IsMarked = mgr.LinkGet(i);
                _arrOneCh[i].LoadConfig(i, tab, ch, mask, i < tab.GetChsMax());
            }
            // This writes every mark back to the manager and syncs the link checkbox to whether
            // any item is marked.
            UpdateLinkState();
        }

        /// <summary>
        /// Toggles linking for ch: if ch is already linked, every channel is unlinked; otherwise
        /// only ch's pair is linked, e.g. ch=5 gives 5/2=2, so items 4 and 5 are marked and all
        /// others unmarked.
        /// </summary>
        private void Thiz_OnChannelLinkedEvent(DspDradetiaChItem thiz, int ch, bool check)
        {
            var mgr = App.GetManager();
            if (mgr.LinkGet(ch)) {
                mgr.LinkSet(ch, false);
                foreach (var item in _arrOneCh) {
                    item.IsMarked = false;
                    mgr.LinkSet(item.Index, item.IsMarked);
                }
            } else {
                mgr.LinkSet(ch, true);
                foreach (var item in _arrOneCh) {
                    if (ch / 2 == item.Index / 2) {
                        item.IsMarked = true;
                        mgr.LinkSet(item.Index, item.IsMarked);
                        // This copies ch's settings into its partner, and the ch != item.Index
                        // test keeps a channel from being copied onto itself.
                        if (mgr.LinkGet(item.Index)) if (ch != item.Index) mgr.CopyAndPutChannel(ch, item.Index);
                    } else {
                        item.IsMarked = false;
                        mgr.LinkSet(item.Index, item.IsMarked);
                    }
                }
            }
            UpdateLinkState();
            OnChannelLinkedHandle?.Invoke(thiz, ch, check);
            _isNoChange = false;
        }

        private void Thiz_OnChannelChangeEvent(DspDradetiaChItem thiz, int ch)
        {
            var mgr = App.GetManager();
            // Selecting the current channel again does nothing, and no event is raised.
            if (mgr.CurCh == ch) return;
            mgr.CurCh = ch;
            // SelCh follows the new channel only when that channel is linked.
            if (mgr.LinkGet(mgr.CurCh)) mgr.SelCh = mgr.CurCh;
            for (int i = 0; i < _arrOneCh.Length; i++) _arrOneCh[i].IsSelected = _arrOneCh[i].Index == ch;
            OnChannelChangeHandle?.Invoke(thiz, ch);

            // Guards the lock checkbox update so its handler does not write the value back into
            // the item it was read from.
            _isNoChange               = true;
            ButtonCheckLock.IsChecked = thiz.IsLocked;
            // With the link box checked, selection moves the link to the new pair; e.g. selecting
            // 7 marks 6 and 7 and unlinks every other channel.
            if (ButtonCheckLink.IsChecked == true) {
                for (int i = 0; i < _arrOneCh.Length; i++) {
                    _arrOneCh[i].IsMarked = _arrOneCh[i].Index / 2 == ch / 2;
                    mgr.LinkSet(_arrOneCh[i].Index, _arrOneCh[i].IsMarked);
                }
            }
            _isNoChange = false;
        }

        private void Thiz_OnChannelGainEvent(DspDradetiaChItem thiz, int ch, float gain, bool mute, bool phase, bool down)
        {
            var mgr = App.GetManager();
            if (mgr != null) {
                mgr.SetGain(ch, gain, mute, phase);
                // When the current channel changes, every other marked item is reloaded from the
                // manager so its display matches the manager's state after SetGain.
                if (mgr.CurCh == ch) {
                    foreach (var item in _arrOneCh) {
                        if (item.IsMarked && item.Index != ch) item.LoadConfig(item.Index, mgr.Tab, mgr.CurCh, mgr.MskCh, item.IsEnable);
                    }
                }
            }
            // Changes reported with down set to true reach the manager but are not raised again.
            if (!down) OnChannelGainHandle?.Invoke(thiz, ch, gain, mute, phase, down);
        }

        private void Thiz_OnChannelSpeakerEvent(DspDradetiaChItem thiz, int ch, ESite site, ESide side, ESpeaker spk)
        {
            var mgr = App.GetManager();
            // Channels outside 0 to InfoTab.MAX_CHANNEL-1 are rejected before any filter or mode
            // change.
            if (ch < 0 || ch >= InfoTab.MAX_CHANNEL) return;
            // Each speaker type sets an HPF/LPF band in Hz. SPEAKER_L and SPEAKER_ML share 20–1000;
            // SPEAKER_M is 250–5000; SPEAKER_SW is 20–250. Any other type leaves the filters
            // unchanged, but SetOutMode still runs.
            if (spk == ESpeaker.SPEAKER_L || spk == ESpeaker.SPEAKER_ML) {
                mgr.SetHpf(ch, 20, 0, false);
                mgr.SetLpf(ch, 1000, 0, false);
            } else if (spk == ESpeaker.SPEAKER_H || spk == ESpeaker.SPEAKER_MH) {
                mgr.SetHpf(ch, 5000, 0, false);
                mgr.SetLpf(ch, 20000, 0, false);
            } else if (spk == ESpeaker.SPEAKER_M) {
                mgr.SetHpf(ch, 250, 0, false);
                mgr.SetLpf(ch, 5000, 0, false);
            } else if (spk == ESpeaker.SPEAKER_ALL) {
                mgr.SetHpf(ch, 20, 0, false);
                mgr.SetLpf(ch, 20000, 0, false);
            } else if (spk == ESpeaker.SPEAKER_SW) {
                mgr.SetHpf(ch, 20, 0, false);
                mgr.SetLpf(ch, 250, 0, false);
            }
            // The channel number is passed twice, once as an int and once as a byte, and the enum
            // values are cast to bytes.
            mgr.SetOutMode(ch, (byte)ch, (byte)site, (byte)side, (byte)spk);
            OnChannelSpeakerHandle?.Invoke(thiz, ch, site, side, spk);
            // The menu of every item below GetChsMax() is refreshed, not only the changed one.
            for (int i = 0; i < _arrOneCh.Length && i < mgr.Tab.GetChsMax(); i++) _arrOneCh[i].UpdateSpeakerMenu(mgr.Tab, i);
        }

        /// <summary>
        /// This changes only the manager's link flags for channels below GetChsMax(); IsMarked on
        /// the items is left as it is.
        /// </summary>
        private void SetAllLink(bool isSel)
        {
            var mgr = App.GetManager();
            for (int i = 0; i < _arrOneCh.Length && i < mgr.Tab.GetChsMax(); i++) mgr.LinkSet(i, isSel);
            _isNoChange               = true;
            ButtonCheckLink.IsChecked = isSel;
            _isNoChange               = false;
        }

        private void ButtonReset_OnClick(object sender, RoutedEventArgs e)
        {
            string szTitle = (string)Application.Current.FindResource("Tooltip");
            string szMsg   = (string)Application.Current.FindResource("Reset All Channel");
            var    dlg     = new DlgYesNoBox(EDlgMode.MODE_OK_CANCEL, szTitle, @"", szMsg);
            bool?  res     = dlg.ShowDialog();
            var    mgr     = App.GetManager();
            // The reset runs only when the dialog returns true, i.e. OK; cancelling or closing
            // changes nothing.
            if (res == true)
            {
                foreach (var item in _arrOneCh)
                {
                    item.IsLocked = false;
                    item.IsMarked = false;
                }
                // Every channel is linked in the manager around the gain reset and unlinked again
                // afterwards.
                SetAllLink(true);
                mgr.ResetChannelsGain();
                // The current channel is set to gain 0, unmuted, with phase true.
                mgr.SetGain(mgr.CurCh, 0, false, true);
                SetAllLink(false);

                _isNoChange               = true;
                ButtonCheckLock.IsChecked = false;
                _isNoChange               = false;
                mgr.UpdateAll();
                UpdateLinkState();
                // Listeners are told, through item 0, that linking is now off.
                OnChannelLinkedHandle?.Invoke(_arrOneCh[0], 0, false);
            }
        }

        private void ButtonCheckLock_OnChecked(object sender, RoutedEventArgs e)
        {
            if (_isNoChange) return;
            var mgr                = App.GetManager();
            // The lock applies to the current channel's item, found by using CurCh as the array
            // index.
            _arrOneCh[mgr.CurCh].IsLocked = ButtonCheckLock.IsChecked == true;
            _arrOneCh[mgr.CurCh].InvalidateVisual();
        }

        /// <summary>
        /// The marks are counted first, and the count picks the action: at most one mark leads to
        /// pairing the current channel, two or more lead to unlinking everything.
        /// </summary>
        private void ButtonCheckLink_OnChecked(object sender, RoutedEventArgs e)
        {
            var isChecked = 0;
            var mgr       = App.GetManager();
            if (_isNoChange) return;
            foreach (var item in _arrOneCh)
                if (item.IsMarked)
                    isChecked++;
            var sel = mgr.CurCh;
            if (isChecked == 1 || isChecked == 0)
            {
                // If nothing was marked, marking the current channel raises the count from 0 to 1;
                // if a different channel was marked, the count rises from 1 to 2 and the unlink
                // branch below runs.
                if (!_arrOneCh[sel].IsMarked)
                {
                    _arrOneCh[sel].IsMarked = true;
                    mgr.LinkSet(sel, true);
                    OnChannelLinkedHandle?.Invoke(_arrOneCh[sel], sel, true);
                    isChecked++;
                }
                mgr.SelCh = sel;
            }
            if (isChecked == 0)
            {
                _arrOneCh[0].IsMarked = true;
                _arrOneCh[1].IsMarked = true;
                mgr.CopyAndPutChannel(0, 1);
                OnChannelLinkedHandle?.Invoke(_arrOneCh[0], 0, true);

                _isNoChange               = true;
                ButtonCheckLink.IsChecked = true;
                _isNoChange               = false;
            }
            else if (isChecked == 1)
            {
                // This rounds down to the pair's even index, e.g. sel=3 gives idx=2, so channel
                // 3's settings are copied into 2; if sel=2, they are copied into 3.
                var idx = sel / 2 * 2;
                _arrOneCh[idx].IsMarked     = true;
                _arrOneCh[idx + 1].IsMarked = true;
                mgr.LinkSet(idx, true);
                mgr.LinkSet(idx + 1, true);
                if (mgr.SelCh != idx) mgr.CopyAndPutChannel(mgr.SelCh, idx);
                else mgr.CopyAndPutChannel(mgr.SelCh, idx + 1);
                OnChannelLinkedHandle?.Invoke(_arrOneCh[idx], idx, true);

                _isNoChange               = true;
                ButtonCheckLink.IsChecked = true;
                _isNoChange               = false;
            }
            else if (isChecked >= 2)
            {
                // Every marked item is unlinked and listeners are told once for each of them.
                foreach (var item in _arrOneCh)
                {
                    if (item.IsMarked) {
                        item.IsMarked = false;
                        mgr.LinkSet(item.Index, false);
                        OnChannelLinkedHandle?.Invoke(item, item.Index, false);
                    }
                }
                _isNoChange               = true;
                ButtonCheckLink.IsChecked = false;
                _isNoChange               = false;
            }
            UpdateLinkState();
        }

        /// <summary>
        /// The items' marks are treated as the source of truth: each is written to the manager, and
        /// the link box is checked only if at least one item is marked.
        /// </summary>
        private void UpdateLinkState()
        {
            var isChecked = 0;
            var mgr       = App.GetManager();
            foreach (var item in _arrOneCh) {
                if (item.IsMarked) isChecked++;
                mgr.LinkSet(item.Index, item.IsMarked);
            }
            if (isChecked > 0)
            {
                _isNoChange               = true;
                ButtonCheckLink.IsChecked = true;
                _isNoChange               = false;
            }
            else
            {
                _isNoChange               = true;
                ButtonCheckLink.IsChecked = false;
                _isNoChange               = false;
            }
        }
    }
}
