/*
 * Sets a localized welcome title naming the connected device, waits two seconds, then shows an OK
 * dialog with a login message; only a true dialog result marks the manager initialized and raises
 * OnSelectHandle.
 */
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using WpfDspMan.Dialogs;

namespace WpfDspMan.Views;

/// <summary>
/// Interaction logic for DspPageConnected.xaml
/// </summary>
public partial class DspPageConnected : UserControl
{
    public delegate void SelectEvent();
    public event SelectEvent? OnSelectHandle;

    public DspPageConnected()
    {
        InitializeComponent();
    }

    private void UpdateTitle(string s)
    {
        LabelTitle.Content = s;
    }

    /// <summary>
    /// Because this is async void, callers cannot await it. The UI updates are marshalled through
    /// the dispatcher before and after the delay.
    /// </summary>
    public async void OnInitPage()
    {
        await Application.Current.Dispatcher.BeginInvoke(() =>
        {
            var welcomeTo = (string)FindResource("Welcome To");
            var dspSystem = (string)FindResource("Dsp System");
            UpdateTitle($"{welcomeTo} {App.GetManager().Tab.DeviceName} {dspSystem}");
        });
        await Task.Delay(2000);
        await Application.Current.Dispatcher.BeginInvoke(() =>
        {
            // Show Message
            var warning = (string)FindResource("Warning");
            var warningNotice = (string)FindResource("Warning Notice");
            var loginMessage = (string)FindResource("Login Message");
            // Any dialog result other than true returns early, so IsInit stays unchanged and
            // subscribers are not notified.
            if (new DlgYesNoBox(EDlgMode.MODE_OK, warning, warningNotice, loginMessage) {
                    WindowStartupLocation = WindowStartupLocation.CenterScreen,
                }.ShowDialog() != true)
                return;
            App.GetManager().IsInit = true;
            OnSelectHandle?.Invoke();
        });
        return;
    }
}
