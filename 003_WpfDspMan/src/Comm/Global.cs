/*
 * Holds app-wide constants, the lower and upper frequency bounds 10 and 22000.
 */
using WpfDspMan.Datas;
using WpfDspMan.Views;

namespace WpfDspMan.Comm
{
    public static class Global
    {
        public const double FREQ_MIN = 10.0;
        public const double FREQ_MAX = 22000.0;
    }
}
