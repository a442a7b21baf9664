/*
 * A UiItem that carries an index, a description text, a right-side label and an arbitrary attached
 * object such as a curve item.
 */
using System.Windows.Media;

namespace WpfDspMan.Views.Equalizer
{
    public class HlpItem : UiItem
    {
        public int HlpIndex { get; set; }//该对象的索引
        public object Tag { get; set; }//该对象储存的对象，如UiCurveItem
        public string Text { get; set; }//该对象的说明文字
        public string HorLabel { get; set; }//该对象的右边标签

        public HlpItem()
        {
            Visible = true;
            // An alpha of 50 out of 255 makes this colour mostly transparent.
            BackColor = Color.FromArgb(50, 192, 0, 192);//0xc000c0;
        }
    }
}
