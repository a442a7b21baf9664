/*
 * A draggable equalizer point that sorts by X and can place two Q tags to its left and right, at a
 * distance set by EqQtag.Q2Length.
 */
using System;
using System.Windows;
using System.Windows.Media.Effects;

namespace WpfDspMan.Views.Equalizer{
  public class EqItem:UiItem,IComparable
  {
    public int EqIndex{ set;get; }
    //----------------------------------------------
    public string Text{set;get;} = "EqItem";
    //----------------------------------------------
    public EqQtag[] tag = new EqQtag[2];
    //----------------------------------------------
    public int CompareTo(object obj)
    {
      EqItem dst = obj as EqItem;
      if( null != dst ){
        // The X difference is truncated to int, so items less than one unit apart compare equal,
        // as X=100.4 does against X=100. Any object that is not an EqItem also gives 0.
        return (int)(this.X - dst.X);
      }else{
        return 0;
      }
    }
    //----------------------------------------------
    public EqQtag[] MakeTags(double Q)
    {
      EqQtag[] tags = new EqQtag[2];

      // Each tag centre sits xo from the point GetCenter returns; with W=20 and a Q at or below
      // MIN_Q, xo is 20+10=30. The tags are returned, not stored in tag.
      double xo = EqQtag.Q2Length(Q) + W / 2;

      tags[0] = new EqQtag();

      tags[0].X = GetCenter().X-xo-EqQtag.Radius;
      tags[0].Y = GetCenter().Y-EqQtag.Radius;
      tags[0].W = EqQtag.Radius*2;
      tags[0].H = EqQtag.Radius*2;

      tags[1] = new EqQtag();

      tags[1].X = GetCenter().X+xo-EqQtag.Radius;
      tags[1].Y = GetCenter().Y-EqQtag.Radius;
      tags[1].W = EqQtag.Radius*2;
      tags[1].H = EqQtag.Radius*2;

      return tags;
    }
    //----------------------------------------------
    public void MoveTags(double Q)
    {
      if( tag != null ){
        double xo = EqQtag.Q2Length(Q) + W / 2;

        if( tag[0] != null ){
          tag[0].X = GetCenter().X-xo-EqQtag.Radius;
          tag[0].Y = GetCenter().Y-EqQtag.Radius;
        }

        if( tag[1] != null ){
          tag[1].X = GetCenter().X+xo-EqQtag.Radius;
          tag[1].Y = GetCenter().Y-EqQtag.Radius;
        }
      }
    }
      //----------------------------------------------
  }
}
