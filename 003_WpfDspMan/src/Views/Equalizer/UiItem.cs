/*
 * Base class for items that are drawn by hand onto a DrawingContext rather than laid out by WPF.
 * Each item keeps its own X, Y, W and H box, colours and state flags, and ToDraw paints it from
 * those. Hit testing and the position helpers read the same box, so an item is moved or resized by
 * changing X, Y, W or H, or by assigning Rect. ViewToData and DataToView are empty hooks, and the
 * static helpers draw and measure text with a given Typeface.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace WpfDspMan.Views.Equalizer
{

    public class UiItem : Control
    {
        public string Title { get; set; }//标题，显示在对象上面的文字
        public string SelTitle { get; set; }//选中时的标题，显示在对象上面的文字

        public double X { get; set; }//对象的位置
        public double Y { get; set; }//对象的位置
        /// <summary>
        /// Both constructors overwrite these 50 defaults with 10, so a new item starts 10 by 10.
        /// </summary>
        public double W { get; set; } = 50;//对象的宽度
        public double H { get; set; } = 50;//对象的高度

        public double R { get; set; }//圆角

        /// <summary>
        /// Rect is rebuilt on each get, so changing the returned copy does nothing. Assign a whole
        /// Rect to move and resize at once.
        /// </summary>
        public Rect Rect
        {
            get { return new Rect(X, Y, W, H); }
            set { X = value.X; Y = value.Y; W = value.Width; H = value.Height; }
        }

        public Point DownPoint { get; set; }//鼠标按下时的坐标，如果为-1,-1表示拖动取消

        public int Index { get; set; }//对象的索引
        public int Type { get; set; }//对象的类型
        public bool Sel { get; set; }//该对象是否选中（绘出来是加边框，带移动条）
        public bool IsPressed { get; set; }//该对象是否按钮按下
        public bool IsHot { get; set; }//该对象是否热点
        public bool IsSelect { get; set; }//该对象是否选中（使用显示两个状态）

        public bool Show { get; set; } = true;//该对象是否显示
        public Color Fco { get; set; } = Colors.White;//对象的前景色
        public Color Bco { get; set; } = Colors.Black;//对象的背景色
        public Color Sco { get; set; } = Colors.Yellow;//对象的选中颜色
        public bool Visible { get; set; } = true;
        public bool IsCheckable { get; set; }//是否选中(作为仅选中一个的控件使用)

        /// <summary>
        /// Tf is built once in the constructor from the control's font properties at that moment,
        /// so later font changes do not reach ToDraw.
        /// </summary>
        protected readonly Typeface Tf;
        public string Key;

        protected Color BackColor { get; set; } = Colors.Black;
        protected UiItem()
        {
            Key = "item";
            X = 0.0f;
            Y = 0.0f;
            R = 2;
            W = 10;
            H = 10;
            Sel = false;
            Show = true;
            Tf = new Typeface(FontFamily, FontStyle, FontWeight, FontStretch);
        }

        public UiItem(string name)
        {
            // Unlike the protected constructor, this one sets Name and leaves Key null.
            Name = name;
            X = 0.0f;
            Y = 0.0f;
            R = 2;
            W = 10;
            H = 10;
            Sel = false;
            Show = true;
            Tf = new Typeface(FontFamily, FontStyle, FontWeight, FontStretch);
        }

        /// <summary>
        /// This protected overload takes x and y. The public one below takes a Point and otherwise
        /// draws the same left-aligned text in the current culture.
        /// </summary>
        protected static void GDrawString(DrawingContext dc, string s, double fntSize, Brush br, Typeface tf, double x, double y)
        {
            var formattedText = new FormattedText(
                    s, CultureInfo.CurrentCulture,
                        FlowDirection.LeftToRight,
                        tf, fntSize, br)
            { TextAlignment = TextAlignment.Left };

            dc.DrawText(formattedText, new Point(x, y));
        }

        public static void GDrawString(DrawingContext dc, string s, double fnt, Brush br, Typeface tf, Point p)
        {
            var formattedText = new FormattedText(
                    s, CultureInfo.CurrentCulture,
                        FlowDirection.LeftToRight,
                        tf, fnt, br)
            { TextAlignment = TextAlignment.Left };

            dc.DrawText(formattedText, p);
        }

        /// <summary>
        /// Measures with the invariant culture, while the draw helpers use the current culture. The
        /// width includes trailing spaces.
        /// </summary>
        protected static Size GMeasureString(string s, Typeface tf, double fontSize)
        {
            var formattedText = new FormattedText(s, CultureInfo.InvariantCulture, FlowDirection.LeftToRight, tf, fontSize, Brushes.Black);
            var rv = new Size(((float)formattedText.WidthIncludingTrailingWhitespace), ((float)formattedText.Height));
            return rv;
        }

        #region 各种函数
        /// <summary>
        /// 绘画的函数
        /// </summary>
        /// <param name="dc"></param>
        public virtual void ToDraw(DrawingContext dc)
        {
            Color bco = Bco, sco = Sco;
            double thickness = 1;
            var rr = R;
            var br = new SolidColorBrush(Fco);
            // At 90 degrees the gradients run vertically. glBr goes from Bco to Sco and glBr2 is
            // its reverse.
            var glBr = new LinearGradientBrush(bco, sco, 90);
            var glBr2 = new LinearGradientBrush(sco, bco, 90);

            // Hidden items return here, after the brushes are made. Show is not consulted.
            if (!Visible)
                return;

            Rect rect = new Rect(X, Y, W, H);
            // Pressed items swap the fill and border gradients, which gives the inverted look of a
            // pushed button.
            if (IsPressed)
            {
                var pen = new Pen(glBr, thickness);
                dc.DrawRoundedRectangle(glBr2, pen, rect, rr, rr);
            }
            else
            {
                var pen = new Pen(glBr2, thickness);
                dc.DrawRoundedRectangle(glBr, pen, rect, rr, rr);
            }

            // The font size is half the item height, so an H of 50 gives 25.
            double fontSize = H / (double)2;
            var text = Title ?? "";
            // SelTitle replaces Title only when IsSelect is set and SelTitle is non-empty. A null
            // Title draws as empty text.
            if (IsSelect && !string.IsNullOrEmpty(SelTitle))
            {
                text = SelTitle;
            }
            FormattedText formattedText = new FormattedText(
                text, CultureInfo.CurrentCulture,
                FlowDirection.LeftToRight, Tf, fontSize, br)
            { TextAlignment = TextAlignment.Left };
            //画文字
            if (IsPressed)
                rect.Y += 1;

            // The text is centred in the box and shifted down 1 pixel when pressed. For example, a
            // W of 100 and a text width of 40 place it 30 from the left edge.
            dc.DrawText(formattedText, new Point(rect.Left + ((rect.Width - formattedText.Width) / 2), rect.Top + ((rect.Height - formattedText.Height) / 2)));
        }
        /// <summary>
        /// Does nothing in the base class. Only overrides give it and DataToView any effect.
        /// </summary>
        public virtual void ViewToData()
        {
        }
        public virtual void DataToView()
        {
        }

        //判断点是否在按钮上
        public virtual bool IsInRect(Point pt)
        {
            //判断点是否在矩形内
            if (pt.X >= X && pt.X <= (X + W) && pt.Y >= Y && pt.Y <= (Y + H))
                return true;
            // This is reached only when the point is outside. The checks above are inclusive, so
            // with X 0 and W 10 a point at X 10 counts as inside.
            return false;
        }


        public Point GetLeftTop()
        {
            return new Point(X, Y);
        }
        /// <summary>
        /// For example, X 10, Y 20, W 50 and H 50 give a centre of (35, 45).
        /// </summary>
        public Point GetCenter()
        {
            return new Point(X + (W / 2), Y + (H / 2));
        }
        #endregion
    }

}
