/*
 * Draws the equalizer response as one open yellow-green path. Both methods start the figure at the
 * left edge, halfway down, and sort their input by X in place. They then append one Bezier triple
 * per point, and the previous point serves as that segment's start. DrawThis takes the centres of
 * EqItem boxes, and DrawPoints takes raw points.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace WpfDspMan.Views.Equalizer{
  public class EqCurves : UiItem{
    readonly Brush _brushData = new SolidColorBrush(Colors.YellowGreen);
    //------------------------------------------------------------
    public EqCurves()
    {
    }
    //------------------------------------------------------------
    public void DrawThis(DrawingContext dc,List<EqItem> l)
    {
      Pen pen = new Pen(_brushData,2.0);
      //----------------------------------------------------------
      PolyBezierSegment pbs = new PolyBezierSegment();
      PathGeometry pg = new PathGeometry();
      PathFigure pf = new PathFigure();
      //----------------------------------------------------------
      double x0 = X;
      double y0 = Y + H / 2;

      Point p0 = new Point(x0,y0);
      //----------------------------------------------------------
      // The figure starts at p0, so the segment holds only control, control, end triples.
      pbs.Points.Clear();

      if( Visible == false ) return;

      //----------------------------------------------------------
      l.Sort();

      // l.Sort() reorders the caller's list through EqItem.CompareTo, so the list EqData passes in
      // is left ordered by X after every draw.
      for( int i=0; i<l.Count ;i++ ){
        EqItem li = l[i];

        double x1 = li.X + li.W / 2;
        double y1 = li.Y + li.H / 2;

        Point p1 = new Point(x1,y1);
        // Both control points sit at the midpoint between the previous and the current point, so
        // all four Bezier points lie on one line and each segment draws straight. For p0=(0,50)
        // and p1=(40,10) the triple added is (20,30), (20,30), (40,10).
        Point cp= new Point((x1 + p0.X) / 2,(y1 + p0.Y) / 2);

        pbs.Points.Add(cp);
        pbs.Points.Add(cp);

        pbs.Points.Add(p1);

        p0 = p1;
      }
      //----------------------------------------------------------
      pf.Segments.Add(pbs);
      // The start is rebuilt from x0 and y0 because p0 has moved on to the last point; with an
      // empty list the figure holds only this start point and draws no line.
      pf.StartPoint = new Point(x0,y0);
      pf.IsClosed = false;
      // Open and unfilled, so the brush given to DrawGeometry paints no area under the curve.
      pf.IsFilled = false;
      //----------------------------------------------------------
      pg.Figures.Add(pf);
      //----------------------------------------------------------
      dc.DrawGeometry(_brushData,pen,pg);
      //----------------------------------------------------------
    }
    //------------------------------------------------------------
    public void DrawPoints(DrawingContext dc,List<Point> l)
    {
      Pen pen = new Pen(_brushData,2.0);
      //----------------------------------------------------------
      PolyBezierSegment pbs = new PolyBezierSegment();
      PathGeometry pg = new PathGeometry();
      PathFigure pf = new PathFigure();
      //----------------------------------------------------------
      double x0 = X;
      double y0 = Y + H / 2;

      Point p0 = new Point(x0,y0);
      //----------------------------------------------------------
      // The figure starts at p0, so the segment holds only control, control, end triples.
      pbs.Points.Clear();

      //----------------------------------------------------------
      l.Sort((a,b) => a.X.CompareTo(b.X));

      // Unlike DrawThis, this method ignores Visible and uses each point as given, with no
      // box-centre offset.
      for( int i=0; i<l.Count ;i++ ){
        double x1 = l[i].X;
        double y1 = l[i].Y;

        Point p1 = new Point(x1,y1);
        Point cp= new Point((x1 + p0.X) / 2,(y1 + p0.Y) / 2);

        pbs.Points.Add(cp);
        pbs.Points.Add(cp);

        pbs.Points.Add(p1);

        p0 = p1;
      }
      //----------------------------------------------------------
      pf.Segments.Add(pbs);

      pf.StartPoint = new Point(x0,y0);
      pf.IsClosed = false;
      pf.IsFilled = false;
      //----------------------------------------------------------
      pg.Figures.Add(pf);
      //----------------------------------------------------------
      dc.DrawGeometry(_brushData,pen,pg);
      //----------------------------------------------------------
    }
  }
}
