using System.Windows.Controls;
using WpfDspMan.Types;

namespace WpfDspMan.Views
{
    /// <summary>
    /// One entry of a channel's speaker menu: the menu item and the output role it picks. The
    /// "off" entry has no site or side.
    /// </summary>
    public class SmItem
    {
        public MenuItem Item { get; }
        public ESite? Site { get; }
        public ESide? Side { get; }
        public ESpeaker? Speaker { get; }

        public SmItem(MenuItem item, ESite? site, ESide? side, ESpeaker? speaker)
        {
            Item = item;
            Site = site;
            Side = side;
            Speaker = speaker;
        }
    }
}
