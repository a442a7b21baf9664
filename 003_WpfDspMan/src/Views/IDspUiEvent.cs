/*
 * Callback taking the sending UserControl, an InfoTab, an int message and an untyped object.
 */
using System;
using System.Windows.Controls;
using WpfDspMan.Datas;

namespace WpfDspMan.Views
{
    public interface IDspUiEvent
    {
        void OnDspUpdate(UserControl ctr, InfoTab inf, int msg, Object obj);
    }
}
