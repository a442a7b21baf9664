using System.Windows.Controls;

namespace WpfDspMan.Views
{
    /// <summary>
    /// The program's drop-down list; the views use it as a plain ComboBox.
    /// </summary>
    public class XCombo : ComboBox
    {
    }
}
