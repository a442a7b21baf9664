/*
 * Draws the equalizer background: nine evenly spaced horizontal lines and labelled vertical lines
 * at log-spaced frequencies, all inside margins. FreqToXY and XYToFreq convert between a frequency
 * and a horizontal offset at one decade per w units, and each undoes the other.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace WpfDspMan.Views.Equalizer
{
  public class EqGrid : UiItem
  {
    public static double FreqToXY(double n,double w)
    {
      // 10 Hz maps to 0, 100 Hz to w and 1 kHz to 2w; XYToFreq(2w,w) gives back 1000.
      return Math.Log10(n/10) * w;
    }
    //--------------------------------------
    public static double XYToFreq(double p,double w)
    {
      return 10 * Math.Pow(10,p/w);
    }
    //--------------------------------------
    public double marginLeft = 5;
    public double marginRight = 5;
    public double marginTop = 5;
    public double marginBottom = 5;
    //--------------------------------------
    public override void ToDraw(DrawingContext dc)
    {
      Pen pen = new Pen(new SolidColorBrush(Colors.Gray),0.5);
      Brush brush = new SolidColorBrush(Colors.Gray);

      Typeface typeface = 
        new Typeface(FontFamily,FontStyle,FontWeight,FontStretch);

      double FontSize = 8;

      int step = 10;
      //--------------------------------------
      double x0 = X + marginLeft;
      double x1 = X + W - marginRight;

      double y0 = Y + marginTop;
      double y1 = Y + H - marginBottom;
      //--------------------------------------
      double ys = (H - marginTop - marginBottom) / 8;

      Point p,q,t;

      // Eight equal bands give nine lines, from the top margin to the bottom one.
      for( int i=0; i<9; i++ ){
        //--------------------------------------
        p = new Point( x0 , y0 + i * ys );
        q = new Point( x1 , y0 + i * ys );
        //--------------------------------------
        dc.DrawLine(pen,p,q);
        //--------------------------------------
      }
      //--------------------------------------
      double xs = W / 4;
      //--------------------------------------
      int f = 10;
      // With W/4 per decade, 10 Hz lands on x0 and 20 kHz about 3.3 decades further right. f runs
      // 10 to 100 in tens, then 200 to 1000, 2000 to 10000, then 20000. Each time f reaches ten
      // steps the step grows tenfold, and 30000 ends the loop.
      while( f <= 22000 ){
        double nx = x0 + FreqToXY(f,xs);
        double ny0 = y0;
        double ny1 = Y + H - marginBottom;
      //--------------------------------------
        p = new Point( nx , ny0 );
        q = new Point( nx , ny1 );
        t = new Point( nx , ny1-2);
      //--------------------------------------
        string str = (f).ToString();

        if( f>=1000 ){
          // Values from 1000 up are shown in whole thousands, so 2000 becomes 2K.
          str = ((uint)(f/1000)).ToString()+"K";
        }

        FormattedText ft = new FormattedText(
              str,
              System.Globalization.CultureInfo.CurrentCulture,
              FlowDirection.LeftToRight, 
              typeface, 
              FontSize, 
              brush
            );

        ft.TextAlignment = TextAlignment.Left;
      //--------------------------------------
        dc.DrawLine(pen,p,q);

        // Rotating 270 degrees about a point two units above the bottom line makes each label read
        // upward along its line.
        Transform myRotateTransform =
            new RotateTransform(270,t.X,t.Y);

        dc.PushTransform(myRotateTransform);
        dc.DrawText(ft,t);
        dc.Pop();
      //--------------------------------------
        f+=step;
        //------------------------------------
        if( 10 == f / step ){
          step = f;
        }
      }
      //--------------------------------------
      p = new Point(x0,y0);
      q = new Point(x0,y1);
      dc.DrawLine(pen,p,q);

      p = new Point(x1,y0);
      q = new Point(x1,y1);
      dc.DrawLine(pen,p,q);
      //--------------------------------------
    }
  }
}
