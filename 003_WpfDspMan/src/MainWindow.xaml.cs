/*
 * Main window of a WPF editor for a DSP device. It wires the panel controls' change events to
 * DspManager setters, and it receives command acknowledgements (IAckEvent) and port status
 * (IPortEvent) from the communication layer. After a port connects, the acknowledgement handler
 * chains requests in this order: device info, the names of presets 0 to 7, the current preset
 * info, and then the load package, whose InfoTab is stored in the manager and pushed to every
 * panel. Shared state lives in App.GetManager(): Tab, CurCh, MskCh and the IsLoaded, IsInit and
 * IsBusy flags, which decide whether the connect page, the setup page or the editing panels are
 * shown. Language and style are resource dictionaries chosen from the stored setup, and they are
 * merged before InitializeComponent runs.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.Threading;

using CommLib.comm;
using PortLib.Port;

using Microsoft.Win32;

using WpfDspMan.Datas;
using WpfDspMan.Types;
using WpfDspMan.Views;
using WpfDspMan.Dialogs;
using WpfDspMan.Views.Equalizer;

using static WpfDspMan.Datas.FunIndex;

namespace WpfDspMan
{
    public partial class MainWindow : Window, IAckEvent, IPortEvent
    {
        #region 常数,变量

        private const bool DEBUG = false;

        /// <summary>
        /// Language keys are stored under "Language" in the "System" setup and compared when
        /// dictionaries are loaded and menus are checked. Any other stored value loads the Chinese
        /// dictionary.
        /// </summary>
        private const string LANG_EN = "EN";
        private const string LANG_ZH = "ZH";
        /// <summary>
        /// Style keys are stored under "style". StyleLanguage_Switch matches the same letters as
        /// literals, and an unknown value loads the black style.
        /// </summary>
        private const string STYLE_B = "B";     // 黑色风格
        private const string STYLE_W = "W";     // 白色风格
        private const string STYLE_G = "G";     // 自定义风格

        #endregion


        #region 程序主体

        /// <summary>
        /// 主程序树立构造函数
        /// </summary>
        public MainWindow()
        {
            // Both values come from the stored setup. The defaults are LANG_ZH and STYLE_B when
            // nothing has been written yet.
            string lang = Language_GetItemLanguage();
            string style = Style_GetItemStyle();

            // App.Lang gets the stored language here, the same way Language_SetAndSave sets it
            // when the menu changes.
            App.Lang = lang;                                    // 语言

            // 先行 设置 Language,Style
            StyleLanguage_Switch(style, lang);

            // InitializeComponent runs after StyleLanguage_Switch, so the merged dictionaries
            // already hold the keys that the XAML and the later FindResource calls look up.
            InitializeComponent();

            // 设置界面 菜单选中
            Style_SetItemCheck(style);
            // Check marks can only be set once InitializeComponent has created the menu items. An
            // unknown stored value leaves every item unchecked.
            Language_SetItemCheck(lang);

            // 注册主要监听事件

            // DSP Top bar
            BarDspTopbar.BarMode.OnUpdateHandle += new DspTopMode.DspUpdateEvent(Main_OnModeUpdate);

            // DSP Equalizer
            BarDspEqualizer.OnFreqEvent += new EqUser.EqFreqEvent(Main_OnEqFreqChange);             // 注册参数改变事件
            // Each equalizer handler below either forwards the edited value to the manager or
            // reloads the panels that show the same channel. All four are routed through this
            // window rather than between the panels themselves.
            BarDspEqualizer.OnHiloEvent += new EqUser.EqHiLowEvent(Main_OnEqHiLoChange);            // 注册参数改变事件
            BarDspEqualizer.OnClickEvent += new EqUser.EqClickEvent(Main_OnEqClickEvent);           // 注册参数改变事件
            BarDspEqualizer.OnBypassEvent += new EqUser.EqBypassEvent(Main_OnEqBypassEvent);        // 注册参数改变事件

            // Sliders
            BarDspSliders.OnSlidersEvent += new DspVSlider.EqChangeEvent(Main_OnEqSlider);          // 注册参数改变事件

            // HiLow(now HiShef LowShep)
            BarDspHiLo.OnHiLoHandle += new DspDradetiaHiLow.HiLoEvent(Main_OnHiLoEvent);                 // 注册参数改变事件

            // Delays
            BarDspDelays.OnDelayBarHandle += new DspDradetiaDelays.DelayBarEvent(Main_OnDelayEvent);     // 注册DelayBar设置改变事件

            // Channels
            BarDspChannels.OnChannelChangeHandle += new DspDradetiaChItem.ChannelChangeEvent(Main_OnChannelChange);                 // 注册参数改变事件
            // Gain, speaker and link changes from the channel bar go to the handlers further down.
            // Of these, only the speaker and link handlers reload other panels.
            BarDspChannels.OnChannelGainHandle += new DspDradetiaChItem.ChannelGainEvent(Main_OnChannelGain);                       // 注册参数改变事件
            BarDspChannels.OnChannelSpeakerHandle += new DspDradetiaChItem.ChannelSpeakerEvent(Main_OnChannelSpeaker);              // 注册参数改变事件
            BarDspChannels.OnChannelLinkedHandle += new DspDradetiaChItem.ChannelLinkedEvent(Main_OnChannelLinkedHandle);           // 注册参数改变事件

            // Login / Setup
            BarPageConnect.OnLoginHandle += Main_LoginHandle;

            // The setup page reports a selection through Main_OnSelectHandle, which marks the
            // manager initialised and shows the editing panels.
            BarPageConnected.OnSelectHandle += Main_OnSelectHandle;

            // ------------------------------------------------------------------

            DspManager mgn = App.GetManager();
            // The panels are filled from the manager's current table before any device is
            // connected, so they show whatever table the manager starts with. Out-of-range
            // channels are reset inside LoadAllConfig.
            LoadAllConfig(mgn.Tab,mgn.CurCh,mgn.MskCh);

            // 数据处理
            mgn.SetAckEvent(this);
            // 端口相关
            mgn.GetPortManager().SetPortEvent(this);
            // DSP在线
            mgn.OnLineState += new DspManager.LineStateEvent(Main_OnLineState);

            // 通道数据或Mixer数据更新
            mgn.OnUpdateHandle += Main_OnUpdate;
            // 更新进度
            mgn.OnProgressHandle += new DspManager.DoProgressEvent(Main_OnProgress);

            string strConnected = FindResource("Connected") as string;
            // The top bar starts in state 0. Main_OnLineState and Main_OnConnectClose later switch
            // it to state 1 or 0 with the localized Connected or Disconnected text.
            BarDspTopbar.ShowState(0, strConnected);

            // The window starts with the editing panels hidden and the connect page shown, because
            // both flags passed here are false.
            GuiSwitch(false, false);

            // The window is first sized to the primary screen's full working area and then
            // maximised. UpdateMinMaxState then sets the maximise button content to match the
            // maximised state.
            Height = SystemParameters.FullPrimaryScreenHeight;

            Width = SystemParameters.FullPrimaryScreenWidth;

            WindowState = WindowState.Maximized;

            UpdateMinMaxState();
        }

        /// <summary>
        /// 登录处理
        /// </summary>
        /// <param name="thiz"></param>
        private void Main_LoginHandle(DspPageConnect thiz)
        {
            // Marking the manager loaded means a later disconnect no longer hides the panels,
            // since Main_OnLineState hides them only while IsLoaded is false. GuiSwitch(true, ...)
            // shows the editing panels at once.
            App.GetManager().IsLoaded = true;

            GuiSwitch(true,App.GetManager().IsInit);
        }


        /// <summary>
        /// 更新进度
        /// </summary>
        /// <param name="per"></param>
        /// <param name="title"></param>
        /// <param name="msg"></param>
        private void Main_OnProgress(int per, string title, string msg)
        {
            // A percentage of 0 leaves the panels' enabled state unchanged. Any value from 1 to 99
            // disables them, and 100 or more enables them. For example, the connect sequence 10,
            // 3, 5, 90, 95 keeps them disabled until 100 arrives.
            if(per > 0)
            {
                Main_LockGui(per >= 100);
            }

            // The connect page and the top bar both show the same progress, so it is visible
            // whether or not the editing panels are shown.
            BarPageConnect.ShowProgress(per, title, msg);

            BarDspTopbar.ShowProgress(per, title, msg);

        }

        /// <summary>
        /// 通道数据 或 Mixer数据 更新通知
        /// </summary>
        private void Main_OnUpdate()
        {
            // The manager calls this when channel or mixer data changes. The reload is queued
            // through UpdateAllGui rather than done inline.
            UpdateAllGui();
        }


        /// <summary>
        /// 用 server 需要锁定屏幕
        /// </summary>
        /// <param name="isLock"></param>
        private void Main_LockGui(bool isLock)
        {
            // The change is queued with BeginInvoke, so this method can be called from any thread
            // and the property changes run later on the UI thread.
            Application.Current.Dispatcher.BeginInvoke(new Action(() => {

                // The parameter is assigned straight to IsEnabled: true enables all six panels,
                // and false disables them.
                BarDspTopbar.IsEnabled = isLock;
                BarDspChannels.IsEnabled = isLock;
                BarDspEqualizer.IsEnabled = isLock;
                BarDspSliders.IsEnabled = isLock;
                BarDspHiLo.IsEnabled = isLock;
                BarDspDelays.IsEnabled = isLock;

            }));
        }



        /// <summary>
        /// 主窗体关闭前处理
        /// </summary>
        /// <param name="e"></param>
        protected override void OnClosed(EventArgs e)
        {
            // The handlers are detached first, so panel events raised while the window shuts down
            // no longer reach this window's methods.
            BarDspTopbar.BarMode.OnUpdateHandle -= Main_OnModeUpdate;   // Mode
            BarDspEqualizer.OnFreqEvent -= Main_OnEqFreqChange;         // Eq Freq bar
            BarDspEqualizer.OnHiloEvent -= Main_OnEqHiLoChange;         // HiLow Freq bar
            BarDspEqualizer.OnClickEvent -= Main_OnEqClickEvent;        // Volume bar
            BarDspSliders.OnSlidersEvent -= Main_OnEqSlider;            // EQ SliDer
            BarDspHiLo.OnHiLoHandle -= Main_OnHiLoEvent;                // HiShef LowShef
            BarDspDelays.OnDelayBarHandle -= Main_OnDelayEvent;         // Delay Bar
            BarDspChannels.OnChannelChangeHandle -= Main_OnChannelChange;           // Channel Change
            BarDspChannels.OnChannelGainHandle -= Main_OnChannelGain;               // Channel Gain
            BarDspChannels.OnChannelSpeakerHandle -= Main_OnChannelSpeaker;         // Channel Speaker


            // Preferences are written out first, then App.Release runs, and only after both is the
            // application shut down.
            Preferences.Flush();

            App.Release();

            // 退出程序（只能关闭一个窗口）
            Application.Current.Shutdown(0);

            // base.OnClosed runs last, after Shutdown has been requested with exit code 0.
            base.OnClosed(e);
        }


        /// <summary>
        /// 更新所有UI
        /// </summary>
        /// <param name="tab"></param>
        /// <param name="ch"></param>
        /// <param name="msk"></param>
        private void LoadAllConfig(InfoTab tab, int ch, int msk)
        {
            // A stored current channel can lie beyond the channel count of the loaded table (for
            // instance after a preset with fewer channels); it is reset to channel 0 with mask -1
            // rather than letting every bar index past its channel arrays. The manager keeps the
            // reset too, so the channel shown is the channel edited.
            if (ch >= tab.GetChsMax())
            {
                ch = 0;
                msk = -1;
                App.GetManager().CurCh = ch;
                App.GetManager().MskCh = msk;
            }

            // The title is refreshed first from Tab.DeviceName, so loading a new table also
            // renames the window.
            UpdateTitlebar();

            // Every panel receives the same table, channel and mask, which keeps all of them
            // showing one channel.
            BarDspTopbar.LoadConfig(tab, ch, msk);      // 顶部栏
            BarDspChannels.LoadConfig(tab, ch, msk);    // 通道栏
            BarDspEqualizer.LoadConfig(tab, ch, msk);   // EQ LP HP 参数栏
            BarDspSliders.LoadConfig(tab,ch,msk);       // EQ滑竿
            BarDspDelays.LoadConfig(tab, ch, msk);      // Delay栏
            BarDspHiLo.LoadConfig(tab, ch, msk);        // HiLow栏

            // The group menu (Output, Input, Karaoke) is shown only when the loaded table reports
            // HasKaraoke.
            MenuItemGroup.Visibility = tab.HasKaraoke ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Reloads every panel from the manager's current state on the UI thread. A new thread
        /// calls the blocking Dispatcher.Invoke, so the caller returns at once whether it is on the
        /// UI thread or not, and the reload runs later through the dispatcher. Manager state is
        /// read inside the delegate, so the reload sees values set up to the moment it actually
        /// runs.
        /// </summary>
        private void UpdateAllGui()
        {
            // use new thread, because no.383 problem
            new Thread(delegate ()
            {
                Dispatcher.Invoke(new Action(() =>
                {
                    DspManager mgn = App.GetManager();
                    LoadAllConfig(mgn.Tab, mgn.CurCh, mgn.MskCh);
                }));
            }).Start();
        }

        private void UpdateTitlebar()
        {
            // The "Version" resource must exist in the current language dictionary; it is looked
            // up again on every call, so a language switch is picked up.
            string strVer = this.FindResource("Version") as string;
            var versio = System.Reflection.Assembly.GetEntryAssembly()?.GetName();
            Title = App.GetManager().Tab.DeviceName + " , " + strVer + " : " + versio.Version?.ToString();

            // The window draws its own title bar, with minimise, maximise and close buttons and
            // DragMove, so this label must be kept equal to Title by hand.
            LabelTitleBar.Content = Title;
        }

        /// <summary>
        /// 界面 开/关
        /// </summary>
        /// <param name="onOff"></param>
        private void GuiSwitch(bool onOff,bool isInit)
        {
            // The work is queued on the dispatcher so the port and acknowledgement handlers can
            // call it. The title here is rebuilt with a single space after the device name rather
            // than the " , " that UpdateTitlebar uses.
            Application.Current.Dispatcher.BeginInvoke(new Action(() => {

                string strVer = this.FindResource("Version") as string;
                var versio = System.Reflection.Assembly.GetEntryAssembly()?.GetName();
                Title = App.GetManager().Tab.DeviceName + " " + strVer + " : " + versio.Version?.ToString();

                LabelTitleBar.Content = Title;

                // When onOff is true, the six panels, menu, rectangles, background and title bar
                // are shown. When it is false, the panels become Hidden and keep their layout
                // space, while the menu and decorations are Collapsed.
                if (onOff)
                {   // open
                    BarDspTopbar.Visibility = Visibility.Visible;
                    BarDspEqualizer.Visibility = Visibility.Visible;
                    BarDspSliders.Visibility = Visibility.Visible;
                    BarDspHiLo.Visibility = Visibility.Visible;
                    BarDspDelays.Visibility = Visibility.Visible;
                    BarDspChannels.Visibility = Visibility.Visible;

                    MainManu.Visibility = Visibility.Visible;
                    Rectangle1.Visibility = Visibility.Visible;
                    Rectangle2.Visibility = Visibility.Visible;
                    Rectangle3.Visibility = Visibility.Visible;
                    Rectangle4.Visibility = Visibility.Visible;
                    Rectangle5.Visibility = Visibility.Visible;
                    Rectangle6.Visibility = Visibility.Visible;
                    BarGroundPicture.Visibility = Visibility.Visible;

                    ImageTitleBar.Visibility = Visibility.Visible;
                    LabelTitleBar.Visibility = Visibility.Visible;
                }
                else
                {   // close
                    BarDspTopbar.Visibility = Visibility.Hidden;
                    BarDspEqualizer.Visibility = Visibility.Hidden;
                    BarDspSliders.Visibility = Visibility.Hidden;
                    BarDspHiLo.Visibility = Visibility.Hidden;
                    BarDspDelays.Visibility = Visibility.Hidden;
                    BarDspChannels.Visibility = Visibility.Hidden;

                    MainManu.Visibility = Visibility.Collapsed;
                    Rectangle1.Visibility = Visibility.Collapsed;
                    Rectangle2.Visibility = Visibility.Collapsed;
                    Rectangle3.Visibility = Visibility.Collapsed;
                    Rectangle4.Visibility = Visibility.Collapsed;
                    Rectangle5.Visibility = Visibility.Collapsed;
                    Rectangle6.Visibility = Visibility.Collapsed;
                    BarGroundPicture.Visibility = Visibility.Collapsed;

                    ImageTitleBar.Visibility = Visibility.Collapsed;
                    LabelTitleBar.Visibility = Visibility.Hidden;
                }

                // The unlinked title bar is the inverse of the normal one: it is visible only
                // while the editing panels are switched off.
                if (onOff)
                {
                    ImageTitleBarUnLink.Visibility = Visibility.Collapsed;
                    LabelTitleBarUnLink.Visibility = Visibility.Collapsed;
                }
                else
                {
                    ImageTitleBarUnLink.Visibility = Visibility.Visible;
                    LabelTitleBarUnLink.Visibility = Visibility.Visible;
                }

                // When the panels are off, isInit picks the page: true shows the connected setup
                // page and false shows the connect page. When the panels are on, both pages
                // collapse. For example, the first load package leads to GuiSwitch(false, true),
                // which shows the setup page.
                if (onOff)
                {
                    BarPageConnected.Visibility = Visibility.Collapsed;
                    BarPageConnect.Visibility = Visibility.Collapsed;
                }
                else
                {
                    if (isInit)
                    {
                        BarPageConnected.Visibility = Visibility.Visible;
                        BarPageConnect.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        BarPageConnected.Visibility = Visibility.Collapsed;
                        BarPageConnect.Visibility = Visibility.Visible;
                    }
                }

            }), null);
        }

        /// <summary>
        ///  仅Window图像/界面 开/关
        /// </summary>
        /// <param name="onOff"></param>
        private void GuiShowAll(bool onOff)
        {
            // Unlike GuiSwitch, this method leaves the menu and both title bars alone. Only the
            // false branch collapses the two connect pages; the true branch does not change them.
            Application.Current.Dispatcher.BeginInvoke(new Action(() => {

                if (onOff)
                {   // open
                    BarDspTopbar.Visibility = Visibility.Visible;
                    BarDspEqualizer.Visibility = Visibility.Visible;
                    BarDspSliders.Visibility = Visibility.Visible;
                    BarDspHiLo.Visibility = Visibility.Visible;
                    BarDspDelays.Visibility = Visibility.Visible;
                    BarDspChannels.Visibility = Visibility.Visible;

                    Rectangle1.Visibility = Visibility.Visible;
                    Rectangle2.Visibility = Visibility.Visible;
                    Rectangle3.Visibility = Visibility.Visible;
                    Rectangle4.Visibility = Visibility.Visible;
                    Rectangle5.Visibility = Visibility.Visible;
                    Rectangle6.Visibility = Visibility.Visible;
                    BarGroundPicture.Visibility = Visibility.Visible;

                }
                else
                {   // close
                    BarDspTopbar.Visibility = Visibility.Hidden;
                    BarDspEqualizer.Visibility = Visibility.Hidden;
                    BarDspSliders.Visibility = Visibility.Hidden;
                    BarDspHiLo.Visibility = Visibility.Hidden;
                    BarDspDelays.Visibility = Visibility.Hidden;
                    BarDspChannels.Visibility = Visibility.Hidden;

                    Rectangle1.Visibility = Visibility.Collapsed;
                    Rectangle2.Visibility = Visibility.Collapsed;
                    Rectangle3.Visibility = Visibility.Collapsed;
                    Rectangle4.Visibility = Visibility.Collapsed;
                    Rectangle5.Visibility = Visibility.Collapsed;
                    Rectangle6.Visibility = Visibility.Collapsed;
                    BarGroundPicture.Visibility = Visibility.Collapsed;

                    BarPageConnected.Visibility = Visibility.Collapsed;
                    BarPageConnect.Visibility = Visibility.Collapsed;
                }

            }), null);
        }



        /// <summary>
        /// Port通讯状态
        /// </summary>
        /// <param name="on"></param>
        private void Main_OnLineState(bool on)
        {
            PortManager pm = App.GetPortManager() as PortManager;
            // Notes: lazy set for no-init bug
            pm.SetPortEvent(this);

            // Everything after re-registering the port event runs on the dispatcher. Localized
            // strings are fetched there because FindResource belongs to the window.
            Application.Current.Dispatcher.BeginInvoke(new Action(()=> {
                try
                {
                    DspManager mgn = App.GetManager();

                    if (mgn != null)
                    {
                        string strConnected = this.FindResource("Connected") as string;
                        string strDisconnected = this.FindResource("Disconnected") as string;

                        // If the link drops and the port is not connected, a retry starts straight
                        // away. It reconnects when the last scan found devices, and otherwise,
                        // with a null or empty device list, it starts a new scan.
                        if (!on)
                        {
                            if (pm.IsConnected() == false)
                            {
                                if(pm.GetDevices() != null)
                                {
                                    if (pm.GetDevices().Length > 0)
                                    {
                                        pm.Connect();
                                    }
                                    else
                                    {
                                        pm.Scan(true);
                                    }
                                }
                                else
                                {
                                    pm.Scan(true);
                                }

                            }
                        }

                        // On a new connection the info request goes out at most once: IsBusy
                        // blocks repeats, and an already initialised manager skips DoGetInfo but
                        // still becomes busy. IsBusy is cleared again when the load package
                        // arrives, when the setup page is chosen, or on disconnect.
                        if (on)
                        {
                            if (!mgn.IsBusy)
                            {
                                if(!mgn.IsInit)
                                {
                                    mgn.DoGetInfo();
                                }
                                mgn.IsBusy = true;
                            }

                            UpdateTitlebar();

                            BarDspTopbar.ShowState(1, strConnected);
                        }
                        else
                        {
                            // Progress 0 clears the progress display without changing whether the
                            // panels are enabled.
                            Main_OnProgress(0, "", "");

                            // The panels are hidden on disconnect only before the first load.
                            // After IsLoaded is set they stay visible with the last table.
                            if (!mgn.IsLoaded)
                            {
                                GuiSwitch(false, false);
                            }

                            mgn.IsBusy = false;
                            // The device name is replaced with the localized "Unknown Device"
                            // text, and UpdateTitlebar then shows it in the title.
                            mgn.Tab.DeviceName = this.FindResource("Unknown Device") as string;       // "Unknown Device"

                            UpdateTitlebar();

                            BarDspTopbar.ShowState(0, strDisconnected);
                        }
                    }
                }
                catch (Exception ex)
                {
                }
            }), null);
        }

        private void Main_OnConnectClose(object sender, EventArgs e)
        {
            // Runs when the connect dialog closes. The port event is registered again here as well
            // as in Main_OnLineState.
            PortManager pm = App.GetPortManager();
            pm.SetPortEvent(this);      //关闭Dialog 重新再注册一次（防止初始化的时候注册失败）

            string strConnected = this.FindResource("Connected") as string;
            string strDisconnected = this.FindResource("Disconnected") as string;

            // 只有正确连接才重新get
            if (pm.IsConnected())
            {
                BarDspTopbar.ShowState(1, strConnected);

                // 找到设备并且点击了连接 在重新刷新一次
                if (DlgConnect.IsConnectPressed)
                {
                    // DoGetInfo restarts the chain in OnAckEvent that ends with the load package.
                    // The chain starts only if the dialog's connect button was pressed and the
                    // port is connected.
                    App.GetManager().DoGetInfo();
                }
            }
            else
            {
                BarDspTopbar.ShowState(0, strDisconnected);
            }
        }


        /// <summary>
        /// 更新模式
        /// </summary>
        /// <param name="thiz">主控件</param>
        /// <param name="inf"></param>
        /// <param name="msg"></param>
        /// <param name="obj"></param>
        private void Main_OnModeUpdate(UserControl thiz, InfoTab inf, int msg, object obj)
        {
            // A null table from the mode bar leaves both the manager and the panels untouched.
            if(inf == null)
            {
                return;
            }

            DspManager mgn = App.GetManager();

            // The new table is stored, then the whole configuration is saved, and only after that
            // is the GUI reloaded from the stored table. As with a preset read, a mode file must
            // not change the device's product id.
            inf.SetProductId(mgn.Tab.GetProductId());
            mgn.SetInfo(inf);

            mgn.DoSaveAll();

            UpdateAllGui();
        }


        /// <summary>
        /// 改变通道 Link
        /// </summary>
        /// <param name="thiz"></param>
        /// <param name="ch"></param>
        /// <param name="check"></param>
        private void Main_OnChannelLinkedHandle(DspDradetiaChItem thiz, int ch, bool check)
        {
            DspManager mgn = App.GetManager();
            // Channels outside 0 to InfoTab.MAX_CHANNEL - 1 are ignored. Valid ones reload every
            // panel, including the channel bar itself.
            if (ch < 0 || ch >= InfoTab.MAX_CHANNEL) return;

            // A link copies one channel onto its partner, so every panel shows the table again.
            LoadAllConfig(mgn.Tab, mgn.CurCh, mgn.MskCh);
        }

        /// <summary>
        /// 改变通道
        /// </summary>
        /// <param name="thiz"></param>
        /// <param name="ch"></param>
        private void Main_OnChannelChange(DspDradetiaChItem thiz, int ch)
        {
            DspManager mgn = App.GetManager();
            if(ch < 0 || ch >= InfoTab.MAX_CHANNEL) return;

            // The top bar and channel bar are not reloaded here. The four parameter panels read
            // the manager's CurCh and MskCh, not the ch argument, which is only range-checked.
            BarDspEqualizer.LoadConfig(mgn.Tab, mgn.CurCh, mgn.MskCh);
            BarDspSliders.LoadConfig(mgn.Tab, mgn.CurCh, mgn.MskCh);
            BarDspDelays.LoadConfig(mgn.Tab, mgn.CurCh, mgn.MskCh);
            BarDspHiLo.LoadConfig(mgn.Tab, mgn.CurCh, mgn.MskCh);
        }


        /// <summary>
        /// 改变通道Gain muteLevel
        /// </summary>
        /// <param name="thiz"></param>
        /// <param name="ch"></param>
        /// <param name="gain"></param>
        /// <param name="mute"></param>
        /// <param name="phase"></param>
        /// <param name="down"></param>
        private void Main_OnChannelGain(DspDradetiaChItem thiz, int ch, float gain, bool mute, bool phase, bool down)
        {
        }

        /// <summary>
        /// 改变喇叭
        /// </summary>
        /// <param name="thiz"></param>
        /// <param name="ch"></param>
        /// <param name="site"></param>
        /// <param name="side"></param>
        /// <param name="spk"></param>
        private void Main_OnChannelSpeaker(DspDradetiaChItem thiz, int ch, ESite site, ESide side, ESpeaker spk)
        {
            DspManager mgn = App.GetManager();
            if (ch < 0 || ch >= InfoTab.MAX_CHANNEL) return;

            // A speaker change reloads the equalizer, delay and hi/low panels. The sliders are not
            // reloaded.
            BarDspEqualizer.LoadConfig(mgn.Tab, mgn.CurCh, mgn.MskCh);
            BarDspDelays.LoadConfig(mgn.Tab, mgn.CurCh, mgn.MskCh);
            BarDspHiLo.LoadConfig(mgn.Tab, mgn.CurCh, mgn.MskCh);
        }

        /// <summary>
        /// Enhance事件
        /// </summary>
        private static void Main_OnEnhanceEvent(DlgEnhance thiz, int type, int fc, double gain)
        {
            DspManager mgn = App.GetManager();
            if(mgn == null) return;

            // Frequencies outside 20 to 20000 send nothing; for example, fc 15 or 22000 is
            // dropped. Type 0, 1 and 2 select high, mid and low enhance, and any other type is
            // ignored.
            if (fc >= 20 && fc <= 20000)
            {
                switch (type)
                {
                    case 0:
                        mgn?.SetHighEnhance((uint)fc, (float)gain); break;
                    case 1:
                        mgn?.SetMidEnhance((uint)fc, (float)gain); break;
                    case 2:
                        mgn?.SetLowEnhance((uint)fc, (float)gain); break;
                }
            }
        }

        /// <summary>
        /// Noise事件
        /// </summary>
        /// <param name="thiz"></param>
        /// <param name="gain"></param>
        private static void Main_OnNoiseEvent(DlgNoise thiz, double gain)
        {
            // The null-conditional call skips the write when no manager exists.
            App.GetManager()?.SetNoiseGate((float)gain);
        }

        /// <summary>
        /// HiLow 事件
        /// </summary>
        /// <param name="thiz"></param>
        /// <param name="ch"></param>
        /// <param name="hilo">true/HPF false/LPF</param>
        /// <param name="fc"></param>
        /// <param name="type"></param>
        /// <param name="bypass"></param>
        private void Main_OnHiLoEvent(DspDradetiaHiLow thiz, int ch, bool hilo, int fc, int type, bool bypass)
        {
            DspManager mgn = App.GetManager();
            if (mgn == null) return;

            // When hilo is false the low-pass filter is set, and when it is true the high-pass
            // filter is set. fc is masked to its low 16 bits before the UInt16 cast, so 70000
            // becomes 4464, and type is truncated to a byte.
            if (!hilo)
            {
                mgn.SetLpf(ch, (UInt16)(fc & 0xFFFF), (Byte)type, bypass);
            }
            else
            {
                mgn.SetHpf(ch, (UInt16)(fc & 0xFFFF), (Byte)type, bypass);
            }

            // Only the equalizer panel is reloaded, and it uses the manager's current channel
            // rather than ch.
            BarDspEqualizer.LoadConfig(mgn.Tab, mgn.CurCh, mgn.MskCh);
        }

        /// <summary>
        /// Delay事件
        /// </summary>
        /// <param name="thiz"></param>
        /// <param name="ch"></param>
        /// <param name="delay"></param>
        private static void Main_OnDelayEvent(DspDradetiaDelays thiz, DspDelayItem item, int ch, double delay)
        {
            // The delay goes to the manager for the channel chosen in the delay bar, with the
            // third argument fixed to false.
            App.GetManager().SetDelay(ch, delay, false);
        }


        /// <summary>
        /// Eq事件
        /// </summary>
        /// <param name="thiz"></param>
        /// <param name="ch"></param>
        /// <param name="eq"></param>
        /// <param name="fc"></param>
        /// <param name="gain"></param>
        /// <param name="q"></param>
        /// <param name="type"></param>
        /// <param name="bypass"></param>
        private void Main_OnEqSlider(DspVSlider thiz, int ch, int eq, int fc, float gain, float q, Byte type, bool bypass)
        {
            DspManager mgn = App.GetManager();

            // Slider events for any channel other than the current one are ignored. Matching
            // events are written to the manager and the equalizer panel is reloaded to follow.
            if (ch == mgn.CurCh)
            {
                mgn.SetEq(mgn.CurCh, eq, (UInt16)fc, gain, q, type, bypass);
                BarDspEqualizer.LoadConfig(mgn.Tab, mgn.CurCh, mgn.MskCh);
            }
        }


        /// <summary>
        /// The slider follows every event, but the value reaches the manager only when down is
        /// true. A nonzero Bypass is passed on as true.
        /// </summary>
        private void Main_OnEqFreqChange(bool down, int index, Peq eq)
        {
            // 设置滑块，更新数据
            BarDspSliders.SetSlider(index, eq);
            if (!down)
                return;

            DspManager mgn = App.GetManager();

            mgn.SetEq(mgn.CurCh,index,eq.Fc,eq.Gain,eq.Q,eq.Type,eq.Bypass == 0 ? false : true);
        }

        /// <summary>
        /// As in the frequency handler, nothing is written unless down is true.
        /// </summary>
        private void Main_OnEqHiLoChange(bool down, int index, Phl hl)
        {
            DspManager mgn = App.GetManager();

            if (!down)
                return;

            // Type 0 is the high-pass filter and 1 is the low-pass filter. Any other type returns
            // without reloading BarDspHiLo.
            if (hl.Type == 0)
            {
                mgn.SetHpf(mgn.CurCh, (UInt16)hl.Fc, hl.Slope, hl.Bypass == 0 ? false : true);
            }
            else if(hl.Type == 1)
            {
                mgn.SetLpf(mgn.CurCh, (UInt16)hl.Fc, hl.Slope, hl.Bypass == 0 ? false : true);
            }
            else
            {
                return;
            }
            BarDspHiLo.LoadConfig(mgn.Tab, mgn.CurCh, mgn.MskCh);
        }

        private void Main_OnEqBypassEvent(int ch, bool bypass, bool reset)
        {
            DspManager mgn = App.GetManager();

            // reset takes precedence: when it is true the bypass flag is not used at all.
            if (reset)
            {
                mgn.SetEqReset(ch);
            }
            else
            {
                mgn.SetEqBypass(ch, bypass);
            }
        }

        /// <summary>
        /// 单击EQ Button
        /// </summary>
        /// <param name="eq"></param>
        /// <param name="btn"></param>
        private void Main_OnEqClickEvent(EqUser eq, EqButton btn)
        {
            // 动作同步
            DspManager mgn = App.GetManager();

            // The button's Key selects the action. An unknown key only reaches the repaint at the
            // end.
            switch (btn.Key)
            {
                case "SYNC":
                    {
                        // Sync happens only when the current channel is linked. The current
                        // channel is sent first, then copied to every other linked channel within
                        // the table's channel count, and each copy is sent. For example, with
                        // channels 0 and 2 linked and CurCh 0, the calls are PutChannel(0),
                        // CopyChannel(0, 2), PutChannel(2).
                        if (mgn.LinkGet(mgn.CurCh))
                        {
                            mgn.PutChannel(mgn.CurCh);

                            // sync mask channel
                            for (int ch = 0; ch < mgn.Tab.GetChsMax(); ch++)
                            {
                                if (!mgn.LinkGet(ch))
                                    continue;

                                if (ch == mgn.CurCh)
                                    continue;

                                mgn.CopyChannel(mgn.CurCh, ch);
                                mgn.PutChannel(ch);
                            }
                        }
                    }
                    break;
                case "RESET":
                    {
                        string strTip = this.FindResource("Tooltip") as string;
                        string strResetEq = this.FindResource("Message Reset Eq") as string;
                        var dlg = new DlgYesNoBox(EDlgMode.MODE_YES_NO, strTip, "", strResetEq);

                        // After confirmation the command queue is cleared before DoCmdResetEqs and
                        // ResetChannel issue new commands, so the reset is not queued behind
                        // earlier edits.
                        if (dlg.ShowDialog() == true)
                        {
                            // 清空队列
                            mgn.CleanCmd();

                            BarDspEqualizer.DoCmdResetEqs(mgn.CurCh);
                            mgn.ResetChannel(mgn.CurCh);

                            // Linked partners are reset as well, but only through ResetChannel;
                            // the equalizer's DoCmdResetEqs runs for the current channel alone.
                            if (mgn.LinkGet(mgn.CurCh))
                            {
                                for (int ch = 0; ch < mgn.Tab.GetChsMax(); ch++)
                                {
                                    if (!mgn.LinkGet(ch))
                                        continue;

                                    if (ch == mgn.CurCh)
                                        continue;

                                    mgn.ResetChannel(ch);
                                }
                            }
                            // The sliders, hi/low and equalizer panels are reloaded from the reset
                            // table, and the equalizer is repainted.
                            BarDspSliders.LoadConfig(mgn.Tab, mgn.CurCh, mgn.MskCh);
                            BarDspHiLo.LoadConfig(mgn.Tab, mgn.CurCh, mgn.MskCh);
                            BarDspEqualizer.LoadConfig(mgn.Tab, mgn.CurCh, mgn.MskCh);
                            BarDspEqualizer.InvalidateVisual();
                        }
                    }
                    break;
                case "BYPASS":
                    {
                        // When GetAllBypass is false, switching asks for confirmation and then
                        // reloads three panels. When it is true, DoCmdBypass runs without asking
                        // and only the sliders are reloaded.
                        if (!BarDspEqualizer.GetAllBypass())
                        {
                            string strTip = this.FindResource("Tooltip") as string;
                            string strBypassEq = this.FindResource("Message Bypass Eq") as string;
                            var dlg = new DlgYesNoBox(EDlgMode.MODE_YES_NO, strTip, "", strBypassEq);

                            if (dlg.ShowDialog() == true)
                            {   
                                BarDspEqualizer.DoCmdBypass(mgn.CurCh);
                                BarDspSliders.LoadConfig(mgn.Tab, mgn.CurCh, mgn.MskCh);
                                BarDspEqualizer.LoadConfig(mgn.Tab, mgn.CurCh, mgn.MskCh);
                                BarDspHiLo.LoadConfig(mgn.Tab, mgn.CurCh, mgn.MskCh);
                            }
                        }
                        else
                        {
                            BarDspEqualizer.DoCmdBypass(mgn.CurCh);
                            BarDspSliders.LoadConfig(mgn.Tab, mgn.CurCh, mgn.MskCh);
                        }
                    }
                    break;
                case "VLOCK":
                    {
                        // VLOCK is handled entirely by the equalizer control; the manager is not
                        // called.
                        BarDspEqualizer.DoCmdVLock();
                        BarDspEqualizer.InvalidateVisual();
                    }
                    break;
            }

            // The whole window is repainted after any button, including unknown keys.
            this.InvalidateVisual();
        }


        /// <summary>
        /// 设置Rms
        /// </summary>
        /// <param name="thrd"></param>
        /// <param name="ratio"></param>
        /// <param name="hold"></param>
        /// <param name="attack"></param>
        /// <param name="release"></param>
        /// <param name="knee"></param>
        private static void Main_OnRmsEvent(float thrd, float ratio, uint hold, uint attack, uint release, uint knee)
        {
            // The dialog's values are forwarded to SetRms in the order shown here, which is not
            // the order of this handler's parameters.
            App.GetManager().SetRms(thrd, ratio, attack, hold, release, knee);
        }

        /// <summary>
        /// 设置Peak
        /// </summary>
        /// <param name="thrd"></param>
        /// <param name="ratio"></param>
        /// <param name="hold"></param>
        /// <param name="release"></param>
        /// <param name="knee"></param>
        /// <param name="bypass"></param>
        private static void Main_OnPeakEvent(int ch, float thrd, float ratio, uint hold, uint release, uint knee, bool bypass)
        {
            // The channel comes from the peak dialog, not from CurCh.
            App.GetManager().SetPeak(ch, thrd, ratio, hold, release, knee, bypass);
        }

        /// <summary>
        /// 选择了Connect/Setup界面回调
        /// </summary>
        private void Main_OnSelectHandle()
        {
            // Choosing on the setup page ends start-up. IsInit stops later connections from
            // requesting device info in Main_OnLineState and from requesting preset info after the
            // name chain. Clearing IsBusy lets the next connection pass the busy check.
            App.GetManager().IsInit = true;
            App.GetManager().IsBusy = false;
            GuiSwitch(true, true);
            UpdateAllGui();
        }

        #endregion


        #region IAckEvent 通讯管理 命令应答处理

        /// <summary>
        /// 命令应答处理
        /// </summary>
        /// <param name="type">包类型</param>
        /// <param name="pid">协议ID</param>
        /// <param name="addr">地址</param>
        /// <param name="fid">功能ID</param>
        /// <param name="obj">返回对象数据</param>
        public void OnAckEvent(uint type, uint pid, uint addr, ushort fid, object obj)
        {
            // Called for each acknowledged command, and the case is chosen by fid. All localized
            // strings are looked up first, whichever case runs.
            DspManager mgn = App.GetManager();
            string strConnecting = this.FindResource("Connecting") as string;
            string strConnected = this.FindResource("Connected") as string;
            string strInitDone = this.FindResource("Init Done") as string;
            string strReadPreset = this.FindResource("Read Preset") as string;
            string strTip = this.FindResource("Tooltip") as string;
            string strSaveSuccess = this.FindResource("Save Successes") as string;
            string strSaveFailed = this.FindResource("Save Failed") as string;

            switch (fid)
            {
                case FunIndex.PL_FUN_DEVICE_INFO_GET:
                    {
                        // A device info reply copies the name, the first three DeviceSn entries
                        // and the product id into the table. The chain continues to preset names
                        // even when obj is not a DeviceInfo.
                        DeviceInfo info = obj as DeviceInfo;
                        if (info != null)
                        {
                            mgn.Tab.DeviceName = info.DeviceName;
                            mgn.Tab.DeviceSn[0] = info.DeviceSn[0];
                            mgn.Tab.DeviceSn[1] = info.DeviceSn[1];
                            mgn.Tab.DeviceSn[2] = info.DeviceSn[2];
                            mgn.SetProductId(info.ProductId);
                        }
                        Main_OnProgress(3, strConnecting, strInitDone);
                        // Starts the preset name chain at preset 0; each PRESET_NAME_GET reply
                        // requests the next preset.
                        mgn.DoGetPresentName(0);
                    }
                    break;
                case FunIndex.PL_FUN_PRESET_INFO_GET:
                    {
                        if (obj is CommPresetInfoGetStr)
                        {
                            CommPresetInfoGetStr str = (CommPresetInfoGetStr)obj;

                            CommPresetLoadStr load = new CommPresetLoadStr();
                            load.PresetNo = str.presetCurrentNo;

                            // SenceIndex records the device's current preset number from the
                            // reply.
                            mgn.SenceIndex = str.presetCurrentNo;

                            Main_OnProgress(5, strConnecting, strReadPreset);

                            // 读取最新的配置，再更新数据
                            load.PresetNo = 0xFF;           // 读取 Current
                            // Packet state is reset before the load package is requested, as in
                            // the other two places below that request it.
                            DataPackage.ResetPacks();
                            mgn.PortWrite(FunIndex.FuncGetLoadPackage(0, 0));
                            // The mode bar returns to its default display because the table is
                            // about to be replaced by the load package.
                            BarDspTopbar.BarMode.ShowDefault();
                        }
                    }
                    break;
                case FunIndex.PL_FUN_PRESET_SAVE:
                    {
                        // A save acknowledgement shows a success box.
                        DlgMsgBox.ShowBox(strTip,strSaveSuccess);
                    }
                    break;
                case FunIndex.PL_FUN_PRESET_LOAD:
                    {
                        // 读取最新的配置，再更新数据
                        DataPackage.ResetPacks();
                        mgn.PortWrite(FunIndex.FuncGetLoadPackage(0, 0));
                        BarDspTopbar.BarMode.ShowDefault();
                    }
                    break;
                case FunIndex.PL_FUN_PRESET_NAME_GET:
                    {
                        if (obj is CommPresetNameGet)
                        {
                            CommPresetNameGet load = (CommPresetNameGet)obj;
                            string name = StringHelper.MakeStringNoZero(load.PresetName);

                            // Names are stored by preset number. Replies for presets 0 to 6
                            // request the next one, so the chain covers 0 through 7. After preset
                            // 7, the current preset info is requested only while the manager is
                            // not yet initialised. For example, the reply for 3 requests 4, and
                            // the reply for 7 ends the chain.
                            mgn.SenceName[load.PresetNo] = name;

                            if (load.PresetNo < 7)
                            {
                                mgn.DoGetPresentName(load.PresetNo + 1);
                            }
                            else
                            {
                                if (!mgn.IsInit)
                                {
                                    mgn.PortWrite(FunIndex.FuncGetPresentInfo());
                                }
                            }
                        }

                    }
                    break;
                case FunIndex.PL_FUN_PRESET_NAME_SET:
                    {
                        if (obj is CommPresetNameSet)
                        {
                            CommPresetNameSet load = (CommPresetNameSet)obj;
                            string name = StringHelper.MakeStringNoZero(load.PresetName);
                            // A name-set reply updates the cached name for that preset without
                            // sending anything further.
                            mgn.SenceName[load.PresetNo] = name;
                        }
                    }
                    break;

                case FunIndex.PL_FUN_LOAD_PACKAGE:        // READ ALL(SCENCE)
                    {
                        var info = obj as InfoTab;
                        if (info != null)
                        {
                            // Progress runs 90, 95 and 100 while the table is stored and the
                            // panels are reloaded. The product id from the existing table replaces
                            // the one read from the preset.
                            Main_OnProgress(90, strConnecting, strReadPreset);
                            // Preset 读取时 不应该返回 ProductId
                            info.SetProductId(mgn.Tab.GetProductId());

                            mgn.SetInfo(info);

                            Main_OnProgress(95, strConnecting, strReadPreset);

                            UpdateAllGui();

                            Main_OnProgress(100, strConnected, strReadPreset);

                            // On the first load the setup page is shown (panels off, isInit true)
                            // and the manager is marked loaded. Later loads only mark the manager
                            // initialised. Busy is cleared in both cases, so a new connection may
                            // request info again.
                            if (!mgn.IsLoaded)
                            {
                                GuiSwitch(false, true);
                                BarPageConnected.OnInitPage();
                                mgn.IsLoaded = true;
                            }
                            else
                            {
                                mgn.IsInit = true;
                            }
                            mgn.IsBusy = false;
                        }
                        else
                        {
                            // A reply that is not an InfoTab sends the same load request again, so
                            // the request repeats until a table arrives.
                            DataPackage.ResetPacks();
                            mgn.PortWrite(FunIndex.FuncGetLoadPackage(0, 0));
                        }
                    }
                    break;
                case 6:         // READ AM(CHANNEL)
                    {
                        if (obj is CommAmRcvStr)
                        {
                            CommAmRcvStr io = (CommAmRcvStr)obj;

                            // Channel data is parsed into the manager, and then every panel is
                            // reloaded.
                            mgn.Parser(io);

                            UpdateAllGui();
                        }
                    }
                    break;
                case 21:        // PRESET LOAD (SCENCE)
                    {
                        // Only the reply for the last page finishes the load. For example, with
                        // MaxPage 4 it finishes when CurPage is 3, since 3 + 1 >= 4. The
                        // first-load and later-load handling then matches the load package case.
                        if (mgn.CurPage + 1 >= mgn.MaxPage)
                        {
                            Main_OnProgress(90, strConnecting, strReadPreset);

                            Main_OnProgress(100, strConnecting, strReadPreset);

                            if (!mgn.IsLoaded)
                            {
                                GuiSwitch(false, true);
                                BarPageConnected.OnInitPage();
                                mgn.IsLoaded = true;
                            }
                            else
                            {
                                mgn.IsInit = true;
                            }
                            mgn.IsBusy = false;
                        }
                    }
                    break;
                case 1:         // ERROR CODE
                    {
                            if (obj is CommErrRcvStr)
                            {
                                CommErrRcvStr err = (CommErrRcvStr)obj;

                                // Result dialogs are created on the UI thread, so they are queued.
                                // ErrType 8 shows the save-success result and 9 shows the
                                // save-failed one; other error types show nothing.
                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    // 返回值 
                                    if (err.ErrType == 8)
                                    {
                                        DlgResult dlg = new DlgResult();
                                        dlg.SetParament(0, strTip, strSaveSuccess);
                                        dlg.ShowDialog();
                                        return;
                                    }
                                    if (err.ErrType == 9)
                                    {
                                        DlgResult dlg = new DlgResult();
                                        dlg.SetParament(1, strTip, strSaveFailed);
                                        dlg.ShowDialog();
                                        return;
                                    }
                                }), null);
                            }
                    }
                    break;
            }
        }

        #endregion


        #region IPortEvent 通讯端口状态处理

        /// <summary>
        /// 通讯端口状态处理
        /// </summary>
        /// <param name="type"></param>
        /// <param name="param"></param>
        /// <param name="device"></param>
        /// <param name="message"></param>
        public void OnPortEvent(EPortType type, PortEvenType param, object device, string message)
        {
            try
            {
                string strPortType = "";
                DspManager mgn = App.GetManager();
                string strConnecting = this.FindResource("Connecting") as string;
                string strInitDone = this.FindResource("Init Done") as string;

                // The port type and event are combined into one text; for example, BLE scanning
                // gives "蓝牙扫描中...". UDP and TCP share the same word.
                switch (type)
                {
                    case EPortType.PORT_TYPE_UART: strPortType = "串口"; break;
                    case EPortType.PORT_TYPE_BLE: strPortType = "蓝牙"; break;
                    case EPortType.PORT_TYPE_USB: strPortType = "USB"; break;
                    case EPortType.PORT_TYPE_UDP: strPortType = "网络"; break;
                    case EPortType.PORT_TYPE_TCP: strPortType = "网络"; break;
                }

                switch (param)
                {
                    case PortEvenType.PORT_EVENT_SCANNING: strPortType += "扫描中..."; break;
                    case PortEvenType.PORT_EVENT_SCAN_DONE: strPortType += "扫描完成"; break;
                    case PortEvenType.PORT_EVENT_SCAN_FAILED: strPortType += "扫描失败"; break;

                    case PortEvenType.PORT_EVENT_CONNECTING: strPortType += "连接中..."; break;
                    // A completed connection starts the initial read: progress 10, then DoGetInfo,
                    // whose reply arrives in OnAckEvent as PL_FUN_DEVICE_INFO_GET.
                    case PortEvenType.PORT_EVENT_CONNECTED:
                        strPortType += "已连接";
                        Main_OnProgress(10,strConnecting, strInitDone);
                        mgn.DoGetInfo();
                        break;
                    case PortEvenType.PORT_EVENT_CONNECT_FAILED: strPortType += "连接失败"; break;

                    case PortEvenType.PORT_EVENT_DISCONNECTING: strPortType += "断开中..."; break;
                    case PortEvenType.PORT_EVENT_DISCONNECTED: strPortType += "已断开"; break;
                    case PortEvenType.PORT_EVENT_DISCONNECT_FAILED: strPortType += "断开失败"; break;

                    // Events not listed append their enum name instead.
                    default: strPortType += param.ToString(); break;
                }

            }
            catch (Exception ex)
            {

            }
        }
        #endregion


        #region UI 相关操作处理

        /// <summary>
        /// 切换输入/输出
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonInOut_Click(object sender, RoutedEventArgs e)
        {
            DspManager mgn = App.GetManager();

            // Io flips between 0 and 1, and any nonzero value becomes 0. The panels are then
            // reloaded for the new side.
            mgn.Tab.Io = (UInt16)(mgn.Tab.Io == (UInt16)0 ? 1 : 0);

            LoadAllConfig(mgn.Tab, mgn.CurCh, mgn.MskCh);
        }
        #endregion

        #region 切换主题

        #region 切换语言和风格

        /// <summary>
        /// Style 风格选择菜单
        /// </summary>
        /// <param name="style"></param>
        static void StyleLanguage_Switch(string styleId, string langId)
        {
            // Builds three dictionaries for the chosen style, the chosen language and the icon
            // set, then replaces every merged application dictionary with them.
            var styleXaml = new ResourceDictionary();

            switch(styleId)
            {
                case "B":
                    styleXaml.Source = new Uri("Resources\\Style\\Style_Black.xaml", UriKind.Relative);
                    break;
                case "W":
                    styleXaml.Source = new Uri("Resources\\Style\\Style_White.xaml", UriKind.Relative);
                    break;
                case "G":               
                    styleXaml.Source = new Uri("Resources\\Style\\Style_User.xaml", UriKind.Relative);
                    break;
                default:
                    styleXaml.Source = new Uri("Resources\\Style\\Style_Black.xaml", UriKind.Relative);
                    break;
            }

            var langXaml = new ResourceDictionary();
            switch (langId)
            {
                case LANG_ZH:
                    langXaml.Source = new Uri("Resources\\Language\\Chinese.xaml", UriKind.Relative);
                    break;
                case LANG_EN:
                    langXaml.Source = new Uri("Resources\\Language\\English.xaml", UriKind.Relative);
                    break;
                default:
                    langXaml.Source = new Uri("Resources\\Language\\Chinese.xaml", UriKind.Relative);
                    break;
            }

            var icon = new ResourceDictionary(); icon.Source = new Uri("Resources\\Style\\User_Icons.xaml", UriKind.Relative);

            // Clearing first keeps repeated switches from stacking dictionaries. Anything else
            // merged into the application resources is removed too.
            Application.Current.Resources.MergedDictionaries.Clear();

            // Order matters where keys repeat: WPF searches merged dictionaries from the last one
            // added, so icon keys override style keys and style keys override language keys.
            Application.Current.Resources.MergedDictionaries.Add(langXaml);
            Application.Current.Resources.MergedDictionaries.Add(styleXaml);
            Application.Current.Resources.MergedDictionaries.Add(icon);
        }

        /// <summary>
        /// Style 风格选择菜单
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Style_SetItemCheck(string style)
        {
            // Exactly one item is checked for a known style; an unknown value leaves all three
            // unchecked.
            MenuItemStyleBlack.IsChecked = (style == STYLE_B);
            MenuItemStyleWhite.IsChecked = (style == STYLE_W);
            MenuItemStyleUser.IsChecked = (style == STYLE_G);
        }

        /// <summary>
        /// 保存系统风格 @"Style"
        /// </summary>
        static string Style_GetItemStyle()
        {
            // Reads key "style" from the "System" setup, with STYLE_B as the default when nothing
            // is stored.
            return new SetupReadWrite(false, "System").ReadWrite<string>("style", STYLE_B);
        }

        /// <summary>
        /// 保存系统风格 @"Style"
        /// </summary>
        /// <param name="style"></param>
        static void Style_SetItemStyle(string style)
        {
            // Writes the chosen style under the same "style" key that Style_GetItemStyle reads.
            new SetupReadWrite(true, "System").ReadWrite("style", style);
        }

        /// <summary>
        /// SetStyleAndSave
        /// </summary>
        /// <param name="style"></param>
        static void Style_SetAndSave(string style)
        {
            // The stored language is read again because the switch rebuilds both dictionaries. The
            // style is applied before it is stored.
            string lang = Language_GetItemLanguage();

            StyleLanguage_Switch(style,lang);

            Style_SetItemStyle(style);
        }


        #endregion

        #region 语言选择菜单

        /// <summary>
        /// 保存系统语言 @"Language"
        /// </summary>
        static string Language_GetItemLanguage()
        {
            // The default is LANG_ZH. The key is "Language", capitalised, while the style key is
            // "style".
            return new SetupReadWrite(false, "System").ReadWrite<string>("Language", LANG_ZH);
        }

        /// <summary>
        /// 保存系统语言 @"Language"
        /// </summary>
        static void Language_SetItemLanguage(string lang)
        {
            new SetupReadWrite(true, "System").ReadWrite("Language", lang);
        }

        /// <summary>
        /// SetLanguageAndSave
        /// </summary>
        /// <param name="lang"></param>
        static void Language_SetAndSave(string lang)
        {
            // App.Lang is updated before the dictionaries are swapped, and the stored style is
            // kept.
            App.Lang = lang;

            string style = Style_GetItemStyle();

            StyleLanguage_Switch(style, lang);
            Language_SetItemLanguage(lang);
        }


        /// <summary>
        /// Language 语言菜单
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Language_SetItemCheck(string lang)
        {
            // English and Chinese are the only menu items, so any other value unchecks both.
            MenuItemLanguageEnglish.IsChecked = (lang == LANG_EN);
            MenuItemLanguageChinese.IsChecked = (lang == LANG_ZH);
        }

        /// <summary>
        /// 菜单 中文
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuItemLanguageChinese_OnClick(object sender, RoutedEventArgs e)
        {
            // After the dictionaries are swapped, every panel is reloaded through UpdateAllGui.
            // The style handlers below do not reload the panels.
            Language_SetAndSave(LANG_ZH);
            Language_SetItemCheck(LANG_ZH);
            UpdateAllGui();
        }

        /// <summary>
        /// 菜单 英语
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuItemLanguageEnglish_OnClick(object sender, RoutedEventArgs e)
        {
            Language_SetAndSave(LANG_EN);
            Language_SetItemCheck(LANG_EN);
            UpdateAllGui();
        }

        /// <summary>
        /// 子菜单 黑色风格
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuItemStyleBlack_Click(object sender, RoutedEventArgs e)
        {
            Style_SetAndSave(STYLE_B);
            Style_SetItemCheck(STYLE_B);
        }

        /// <summary>
        /// 子菜单 白色风格
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuItemStyleWhite_Click(object sender, RoutedEventArgs e)
        {
            Style_SetAndSave(STYLE_W);
            Style_SetItemCheck(STYLE_W);
        }

        /// <summary>
        /// 子菜单 自定义风格
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuItemStyleUser_Click(object sender, RoutedEventArgs e)
        {
            Style_SetAndSave(STYLE_G);
            Style_SetItemCheck(STYLE_G);
        }

        #endregion

        #endregion

        #region 菜单事件

        /// <summary>
        /// 事件Command命令绑定 文件打开
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CommandBinding_Open(object sender, ExecutedRoutedEventArgs e)
        {
            OpenFileDialog file = new OpenFileDialog();
            // The default file name and filter restrict the dialog to .dspcfg binaries first.
            file.FileName = "mod01.dspcfg";
            file.Filter = "DSP Config|*.dspcfg|All|*.*";
            file.DefaultExt = "dspcfg";

            bool? result = file.ShowDialog();

            if (result != true)
                return;

            DspManager mgn = App.GetManager();

            // The path is stored before reading, and Save later writes back to it without asking.
            mgn.CurrFilePath = file.FileName;

            try
            {
                // FileBinUpdate with false here reads the file into the table; the save handlers
                // pass true.
                mgn.FileBinUpdate(mgn.CurrFilePath,false);
            }
            catch (System.IO.IOException ex)
            {
                // The file could not be opened: the table and the device stay as they are.
                DlgMsgBox.ShowBox(this.FindResource("Tooltip") as string, ex.Message);
                return;
            }

            // The panels are reloaded only after a successful read.
            UpdateAllGui();
        }

        /// <summary>
        /// 事件Command命令绑定 文件保存
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CommandBinding_Save(object sender, ExecutedRoutedEventArgs e)
        {
            DspManager mgn = App.GetManager();

            // Save asks for a path only when none is stored; after an Open or Save As, the stored
            // path is reused silently.
            if(mgn.CurrFilePath == "")
            {
                SaveFileDialog file = new SaveFileDialog();
                // 设置新路径
                DateTime now = DateTime.Now;
                // The timestamp fields are not zero-padded, so a single-digit month or minute
                // gives one digit. The name is "mod" plus the timestamp plus ".dspcfg".
                string strNow = now.Year.ToString() + "-" + now.Month.ToString() + "-" + now.Day.ToString();
                strNow += "_" + now.Hour.ToString() + "_" + now.Minute.ToString() + "_" + now.Second.ToString();
                file.FileName = "mod" + strNow + ".dspcfg";

                file.Filter = "DSP Config|*.dspcfg|All|*.*";

                bool? result = file.ShowDialog();

                if (result != true)
                    return;
                mgn.CurrFilePath = file.FileName;
            }

            try
            {
                mgn.FileBinUpdate(mgn.CurrFilePath, true);
            }
            catch (System.IO.IOException)
            {
                // Only an IOException is reported, as the localized save-failed message.
                DlgMsgBox.ShowBox(this.FindResource("Tooltip") as string, this.FindResource("Save Failed") as string);
            }
        }

        /// <summary>
        /// 事件Command命令绑定 文件另存为
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CommandBinding_SaveAs(object sender, ExecutedRoutedEventArgs e)
        {
            // Save As always asks for a new timestamped path, and that path becomes the one Save
            // uses afterwards.
            SaveFileDialog file = new SaveFileDialog();

            // 另存为总是 new
            // 设置新路径
            DateTime now = DateTime.Now;
            string strNow = now.Year.ToString() + "-" + now.Month.ToString() + "-" + now.Day.ToString();
            strNow += "_" + now.Hour.ToString() + "_" + now.Minute.ToString() + "_" + now.Second.ToString();
            file.FileName = "mod" + strNow + ".dspcfg";

            file.Filter = "DSP Config|*.dspcfg|All|*.*";

            bool? result = file.ShowDialog();

            if (result != true)
                return;

            DspManager mgn = App.GetManager();

            mgn.CurrFilePath = file.FileName;

            try
            {
                mgn.FileBinUpdate(mgn.CurrFilePath, true);
            }
            catch (System.IO.IOException)
            {
                DlgMsgBox.ShowBox(this.FindResource("Tooltip") as string, this.FindResource("Save Failed") as string);
            }
        }

        /// <summary>
        /// 事件Command命令绑定 导入配置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CommandBinding_Import(object sender, ExecutedRoutedEventArgs e)
        {
            OpenFileDialog file = new OpenFileDialog();
            file.FileName = "mod001.xml";
            file.Filter = "XML Config|*.xml|All|*.*";

            bool? result = file.ShowDialog();

            if (result != true)
                return;

            DspManager mgn = App.GetManager();

            // The XML file is read with false, while Export writes with true. The path is not
            // stored, so Save is unaffected.
            mgn.FileXmlUpdate(file.FileName,false);

            UpdateAllGui();
        }

        /// <summary>
        /// 事件Command命令绑定 导出配置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CommandBinding_Export(object sender, ExecutedRoutedEventArgs e)
        {
            SaveFileDialog file = new SaveFileDialog();
            // 设置新路径
            DateTime now = DateTime.Now;
            string strNow = now.Year.ToString() + "-" + now.Month.ToString() + "-" + now.Day.ToString();
            strNow += "_" + now.Hour.ToString() + "_" + now.Minute.ToString() + "_" + now.Second.ToString();
            file.FileName = "mod" + strNow + ".xml";
            file.Filter = "XML Config|*.xml|All|*.*";

            bool? result = file.ShowDialog();

            if (result != true)
                return;

            DspManager mgn = App.GetManager();

            // The current table is written to the chosen XML path.
            mgn.FileXmlUpdate(file.FileName,true);
        }


        /// <summary>
        /// 事件Command命令绑定 退出
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CommandBinding_Exit(object sender, ExecutedRoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// 事件Command命令绑定 复制
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CommandBinding_Copy(object sender, ExecutedRoutedEventArgs e)
        {
        }

        /// <summary>
        /// 事件Command命令绑定 剪切
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CommandBinding_Cut(object sender, ExecutedRoutedEventArgs e)
        {
        }

        /// <summary>
        /// 事件Command命令绑定 粘贴
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CommandBinding_Paste(object sender, ExecutedRoutedEventArgs e)
        {
        }

        /// <summary>
        /// 事件Command命令绑定 连接
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CommandBinding_SetConnect(object sender, ExecutedRoutedEventArgs e)
        {
            DlgConnect dlg = new DlgConnect();
            // The Closed handler is attached before ShowDialog, so it runs when the modal dialog
            // closes.
            dlg.Closed += Main_OnConnectClose;

            // show dialog
            dlg.ShowDialog();
        }

        /// <summary>
        /// 事件Command命令绑定 总音量
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CommandBinding_SetMixer(object sender, ExecutedRoutedEventArgs e)
        {
            DlgMixer dlg = new DlgMixer();

            dlg.ShowDialog();
        }

        /// <summary>
        /// 事件Command命令绑定 通道setup
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CommandBinding_SetChannel(object sender, ExecutedRoutedEventArgs e)
        {
            DlgSetupChannel dlg = new DlgSetupChannel();
            dlg.ShowDialog();
            // The panels are reloaded once the modal channel setup dialog has returned.
            UpdateAllGui();
        }

        /// <summary>
        /// 事件Command命令绑定 限制器
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CommandBinding_SetLimiter(object sender, ExecutedRoutedEventArgs e)
        {
            DspManager mgn = App.GetManager();

            var dlg = new DlgLimitor();

            // The dialog is filled from the current table, channel and mask before it is shown.
            dlg.LoadConfig(mgn.Tab, mgn.CurCh, mgn.MskCh);

            dlg.ShowDialog();
        }

        /// <summary>
        /// 事件Command命令绑定 峰化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CommandBinding_SetPeak(object sender, ExecutedRoutedEventArgs e)
        {
            DspManager mgn = App.GetManager();
            DlgPeak dlg = new DlgPeak();
            // Edits come back through Main_OnPeakEvent, which forwards them to SetPeak with the
            // channel supplied by the dialog.
            dlg.OnPeakEvent += new DlgPeak.PeakEvent(Main_OnPeakEvent);
            dlg.LoadConfig(mgn.Tab, mgn.CurCh);
            dlg.ShowDialog();
        }

        /// <summary>
        /// 事件Command命令绑定 平滑
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CommandBinding_SetRms(object sender, ExecutedRoutedEventArgs e)
        {
            DspManager mgn = App.GetManager();

            DlgRms dlg = new DlgRms();
            // Edits come back through Main_OnRmsEvent; the dialog receives only the table.
            dlg.OnRmsEvent += new DlgRms.RmsEvent(Main_OnRmsEvent);
            dlg.LoadConfig(mgn.Tab);
            dlg.ShowDialog();
        }

        /// <summary>
        /// 事件Command命令绑定 关于
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CommandBinding_About(object sender, ExecutedRoutedEventArgs e)
        {
            DlgAbout dlg = new DlgAbout();

            dlg.ShowDialog();
        }

        /// <summary>
        /// 事件Command命令绑定 降噪
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CommandBinding_SetNoise(object sender, ExecutedRoutedEventArgs e)
        {
            DlgNoise dlg = new DlgNoise();
            // The noise gate level goes through Main_OnNoiseEvent.
            dlg.OnNoiseHandle += new DlgNoise.NoiseEvent(Main_OnNoiseEvent);
            dlg.ShowDialog();
        }

        /// <summary>
        /// 事件Command命令绑定 增强
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CommandBinding_SetEnhance(object sender, ExecutedRoutedEventArgs e)
        {
            DspManager mgn = App.GetManager();
            var dlg = new DlgEnhance();
            // Enhance edits go through Main_OnEnhanceEvent, which drops frequencies outside 20 to
            // 20000.
            dlg.OnEnhanceHandle += new DlgEnhance.EnhanceEvent(Main_OnEnhanceEvent);
            dlg.LoadConfig(mgn.Tab, mgn.CurCh, mgn.MskCh);
            dlg.ShowDialog();
        }

        /// <summary>
        /// Upgrade Dialog
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuItemUpgrade_Click(object sender, RoutedEventArgs e)
        {
            DlgUpgrade dlg = new DlgUpgrade();
            dlg.ShowDialog();
        }
        #endregion

        #region Title相关窗口菜单
        /// <summary>
        /// 调整窗口大小
        /// </summary>
        private void UpdateMinMaxState()
        {
            // Window.GetWindow(this) returns this window itself. The button content is "2" while
            // maximised and "1" otherwise.
            Window win = Window.GetWindow(this);

            if (win != null)
            {
                if (win.WindowState == WindowState.Maximized)
                {
                    ButtonMax.Content = "2";
                }
                else
                {
                    ButtonMax.Content = "1";
                }
            }
        }

        /// <summary>
        /// 最小化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonMin_Click(object sender, RoutedEventArgs e)
        {
            Window win = Window.GetWindow(this);

            if (win != null)
            {
                win.WindowState = WindowState.Minimized;
            }
        }

        /// <summary>
        /// 最大化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonMax_Click(object sender, RoutedEventArgs e)
        {
            Window win = Window.GetWindow(this);

            if (win != null)
            {
                // Maximised switches to Normal, and any other state, including Minimized, switches
                // to Maximized. The button content is then updated.
                win.WindowState = (win.WindowState == WindowState.Maximized) ? WindowState.Normal : WindowState.Maximized;

                UpdateMinMaxState();
            }
        }

        /// <summary>
        /// 关闭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonClose_Click(object sender, RoutedEventArgs e)
        {
            string strTip = this.FindResource("Tooltip") as string;
            string strExit = this.FindResource("Message Ask Exit") as string;
            var dlg = new DlgYesNoBox(EDlgMode.MODE_YES_NO, strTip, "", strExit);

            // The window closes only after Yes. Close leads to OnClosed, which shuts down the
            // whole application.
            if (dlg.ShowDialog() != true)
                return;

            Window win = Window.GetWindow(this);
            if (win != null)
                win.Close();
        }

        /// <summary>
        /// 鼠标拖动
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LabelTitle_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove is started only for the left button, because DragMove requires the left
            // mouse button to be down.
            if (e.ChangedButton == MouseButton.Left)
                DragMove();
        }

        /// <summary>
        /// 双击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LabelTitleBar_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // A double-click on the title label toggles maximise, the same as the maximise button.
            ButtonMax_Click(sender, e);
        }


        private void MenuItemLicense_OnClick(object sender, RoutedEventArgs e)
        {
            DlgLicense dlg = new DlgLicense();
            dlg.ShowDialog();
        }

        private void MenuItemPrivacy_OnClick(object sender, RoutedEventArgs e)
        {
            DlgPrivacy dlg = new DlgPrivacy();
            dlg.ShowDialog();
        }

        private void MenuItemTest_Click(object sender, RoutedEventArgs e)
        {
            string strTip = this.FindResource("Tooltip") as string;
            string strSaveSuccess = this.FindResource("Save Successes") as string;
            string strSaveFailed = this.FindResource("Save Failed") as string;

            // Shows both result dialogs one after the other, each modal, with the same arguments
            // OnAckEvent uses for ErrType 8 and 9.
            DlgResult dlg1 = new DlgResult();
            dlg1.SetParament(0, strTip, strSaveSuccess);
            dlg1.ShowDialog();

            DlgResult dlg2 = new DlgResult();
            dlg2.SetParament(1, strTip, strSaveFailed);
            dlg2.ShowDialog();
        }

        private void MenuItemGroupOutput_OnClick(object sender, RoutedEventArgs e)
        {
            // ButtonInOut_Click toggles Tab.Io, so it runs only while the inputs (1) are shown.
            if (App.GetManager().Tab.Io != 0) ButtonInOut_Click(sender, e);
            // The panels are shown again after switching to outputs, since GuiShowAll(false) may
            // have hidden them.
            GuiShowAll(true);
            MenuItemGroupKaraoke.IsChecked = false;
            MenuItemGroupInput.IsChecked = false;
            MenuItemGroupOutput.IsChecked = true;
        }

        private void MenuItemGroupInput_OnClick(object sender, RoutedEventArgs e)
        {
            // Switches to inputs only while outputs (0) are shown. Unlike the output item, it does
            // not call GuiShowAll.
            if (App.GetManager().Tab.Io == 0) ButtonInOut_Click(sender, e);
            MenuItemGroupKaraoke.IsChecked = false;
            MenuItemGroupOutput.IsChecked = false;
            MenuItemGroupInput.IsChecked = true;
        }

        private void MenuItemGroupKaraoke_OnClick(object sender, RoutedEventArgs e)
        {
            // The karaoke dialog is modal and does not reload the panels afterwards.
            DlgKaraoke dlg = new DlgKaraoke();
            dlg.ShowDialog();
        }
        #endregion

    }
}
