using System.Windows;
using PortLib.Port;
using WpfDspMan.Datas;

namespace WpfDspMan
{
    /// <summary>
    /// The program: it owns the one DspManager, created before the main window.
    /// </summary>
    public partial class App : Application
    {
        private static DspManager _manager;

        /// <summary>
        /// "EN" or "ZH"; MainWindow sets it from the saved language.
        /// </summary>
        public static string Lang { get; set; } = "ZH";

        public App()
        {
            _manager = new DspManager();
        }

        public static DspManager GetManager()
        {
            return _manager;
        }

        public static PortManager GetPortManager()
        {
            return _manager?.GetPortManager();
        }

        public static void Release()
        {
            _manager?.Release();
        }
    }
}
