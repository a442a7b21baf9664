/*
 * A window whose content and behavior come entirely from its XAML layout, loaded by
 * InitializeComponent.
 */
using CommLib;
using System.Windows;

namespace WpfDspMan.Dialogs
{
    public partial class DlgPortDebug : Window
    {
        public DlgPortDebug()
        {
            InitializeComponent();
        }
    }
}
