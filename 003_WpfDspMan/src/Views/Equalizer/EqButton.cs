/*
 * A clickable caption button drawn straight into a DrawingContext. The host passes mouse events
 * in: MouseDown sets IsPressed, and MouseUp clears it and raises OnClickHandler. ToDraw reads
 * IsSelect, IsHot and IsPressed to choose the fill, outline, caption and text offset. Every entry
 * point does nothing while Visible is false.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Timer = System.Timers.Timer;

namespace WpfDspMan.Views.Equalizer{
  public class EqButton : UiItem
  {

    public delegate void ClickEvent(object sender,InputEventArgs e);

    public event ClickEvent OnClickHandler;

    public EqButton()
    {
    }
    public EqButton(string name,double x,double y,double w,double h,ClickEvent clickHandlerEvent)
    {
      X = x;
      Y = y;
      W = w;
      H = h;

      OnClickHandler += clickHandlerEvent;
    }
    //----------------------------------------------------
    //----------------------------------------------------
    //----------------------------------------------------
    public void MouseDown(MouseButtonEventArgs e)
    {
      if( Visible == false ) return;

      IsPressed = true;
    }
    public void MouseUp(MouseButtonEventArgs e)
    {
      if( Visible == false ) return;

      IsPressed = false;
      // Raised on every visible mouse-up passed in, because this method does not check that a
      // MouseDown came first or where the pointer is.
      OnClickHandler?.Invoke(this,e);
    }
    public void MouseMove(MouseEventArgs e)
    {
      if( Visible == false ) return;

      //----------------------------------------------------
    }
    public override void ToDraw(DrawingContext dc)
    {
      if( Visible == false ) return;

      double fs;

      Pen pen0 = new Pen(Brushes.DarkGray,0.5);
      Pen penH = new Pen(Brushes.Yellow  ,1.0);

      Pen pp;
      Brush fo;

      Brush bc0 = Brushes.LightGray;
      // A vertical gradient from transparent grey to half-alpha grey, used whenever the button is
      // not selected.
      Brush bc1 = new LinearGradientBrush(Color.FromArgb(0,127,127,127),Color.FromArgb(127,127,127,127),90.0);
      Brush bf;

      string tit = Title;
      //----------------------------------------------------
      if( IsSelect == true ){
        bf = bc0;
        if( SelTitle != null && SelTitle.Length > 0 ){
          tit = SelTitle;
        }
      }else{
        bf = bc1;
      }
      //----------------------------------------------------
      if( IsHot == true ){
        pp = penH;
        fo = Brushes.Gray;
      }else{
        pp = pen0;
        fo = Brushes.Gray;
      }
      //----------------------------------------------------
      double yp = Y;
      double xp = X;

      // Pressed overrides the selection fill and nudges the caption one unit right and down, but
      // the rounded rectangle is drawn from Rect and does not move.
      if( IsPressed == true ){
        bf = Brushes.YellowGreen;
        yp ++;
        xp ++;
      }
      //----------------------------------------------------
      if( W > 0 && H > 0 ){
        dc.DrawRoundedRectangle(bf,pp,Rect,3,3);
      }
      //----------------------------------------------------
      fs = H / 2;
      Size size = GMeasureString(tit,Tf,fs);
      GDrawString(dc,tit,fs,fo,Tf,xp + (W - size.Width) / 2,yp + (H - size.Height) / 2);
      //----------------------------------------------------
    }
  }
}
