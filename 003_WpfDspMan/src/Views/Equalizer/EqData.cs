/*
 * Holds the equalizer's draggable points and draws them over a frequency grid and a connecting
 * curve, inside one clipped rectangle. SetRect copies the rectangle to this object, the grid and
 * the curve, then calls MakeDatas. Mouse input starts in OnMouseDown, which picks the point under
 * the cursor. OnMouseMove then drags that point and updates hover state until OnMouseUp ends the
 * drag.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Collections.Generic;

namespace WpfDspMan.Views.Equalizer{
  public class EqData : UiItem{
    public const float EQ_POINT_R = 10;
    //----------------------------------------
    public List<EqItem> list = new List<EqItem>();
    //----------------------------------------
    public EqGrid grid = new EqGrid();
    //----------------------------------------
    public EqCurves curve = new EqCurves();
    //----------------------------------------
    readonly uint[] eqFreq = {
        20,25,32,40,50,63,
        80,100,125,160,200,250,315,400,500,630,
        800,1000,1250,1600,2000,2500,3150,4000,5000,6300,
        8000,10000,12500,16000,20000
      };
    //----------------------------------------
    public EqData()
    {
    }
    //----------------------------------------
    public void MakeDatas()
    {
      // Only the first call builds points. Later calls reset only the size and keep existing
      // positions, so resizing through SetRect does not move points already placed.
      if( list.Count == 0 ){
      //---------------------------------------
      for( int i=0; i<eqFreq.Length ;i++ ){
        EqItem li = new EqItem();

        li.Title = (i+1).ToString();
        li.R = EQ_POINT_R;
        li.W = li.R * 2;
        li.H = li.R * 2;

        // There is one point per entry of eqFreq, 31 in all, spaced W/32 apart; with W=640 they
        // sit every 20 units from X to X+600. Y puts the box top R above the midline, so its
        // centre lies on it.
        li.X = X + W / 32 * i;
        li.Y = Y + H / 2 - li.R;

        li.Bco = Color.FromArgb(127,16,16,64);
        li.Fco = Color.FromArgb(255,200,200,200);
        li.Sco = Color.FromRgb(200,200,200);

        list.Add(li);
      }
      //---------------------------------------
      }else{
      //---------------------------------------
      for( int i=0; i<list.Count ;i++ ){
        EqItem li = list[i];
        li.R = EQ_POINT_R;
        li.W = li.R * 2;
        li.H = li.R * 2;
      }
      //---------------------------------------
      }
    }
    //----------------------------------------
    public void SetRect(double x,double y,double w,double h)
    {
      X = x;
      Y = y;
      W = w;
      H = h;

      grid.X = x;
      grid.Y = y;
      grid.W = w;
      grid.H = h;

      curve.X = x;
      curve.Y = y;
      curve.W = w;
      curve.H = h;

      MakeDatas();
    }

    //----------------------------------------
    public override void ToDraw(DrawingContext dc)
    {
      // Clips to the rounded rectangle so dragged points and the curve stay inside the area; the
      // Pop below must match this PushClip.
      Geometry cg = new RectangleGeometry(new Rect( X , Y , W , H ),R,R);
      dc.PushClip(cg);
      {
        // This order puts the points on top of the curve, and the curve on top of the grid.
        grid.ToDraw(dc);
        curve.DrawThis(dc,list);

        foreach( EqItem li in list ){
          li.ToDraw(dc);
        }
      }
      dc.Pop();
    }
    //----------------------------------------
    public bool OnMouseDown(MouseButtonEventArgs e,Point point)
    {
      if( IsInRect(point) == true ){
        IsPressed = true;
        CheckDownPoint(point);
        return true;
      }
      return false;
    }
    //----------------------------------------
    public bool OnMouseUp(MouseButtonEventArgs e,Point point)
    {
      IsPressed = false;
      return false;
    }
    //----------------------------------------
    private void CheckDownPoint(Point p)
    {
      for( int i=0; i<list.Count ;i++ ){
        EqItem li = list[i];

        // Every item containing the point is marked pressed, so overlapping items drag together.
        // DownPoint keeps the grab offset inside the box.
        if( li.IsInRect(p) == true ){
          li.IsPressed = true;
          li.DownPoint = new Point(p.X - li.X , p.Y - li.Y);
        }else{
          li.IsPressed = false;
        }
      }
    }
    //----------------------------------------
    private void CheckMovePoint(Point p)
    {
      // Dragging runs only while this area is pressed. Item flags stay set after mouse-up but are
      // reassigned on the next press. An item at X=100 grabbed at 108 gets DownPoint.X=8, so a
      // move to 150 sets its X to 142.
      if( IsPressed == true ){
        for( int i=0; i<list.Count ;i++ ){
          EqItem li = list[i];

          if( li.IsPressed == true ){
            li.X = p.X - li.DownPoint.X;
            li.Y = p.Y - li.DownPoint.Y;
          }
        }
      }
    }
    //----------------------------------------
    public bool OnMouseMove(MouseEventArgs e,Point point)
    {
      CheckMovePoint(point);
      for( int i=0; i<list.Count ;i++ ){
        EqItem li = list[i];

        if( li.IsInRect(point) == true ){
          li.IsHot = true;
        }else{
          li.IsHot = false;
        }
      }
      return false;
    }
  }
}
