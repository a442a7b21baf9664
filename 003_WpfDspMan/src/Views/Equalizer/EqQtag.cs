/*
 * Maps a Q value linearly onto a tag distance and back, clamping Q to 0.404 to 15 and the length
 * to 20 to 80; a Q of about 7.7 gives 50.
 */
using System.Windows;
using System.Windows.Media.Effects;

namespace WpfDspMan.Views.Equalizer{
  public class EqQtag:UiItem
  {
    public static double MAX_LEN = 80;
    public static double MIN_LEN = 20;

    public static double MAX_Q   = 15;
    public static double MIN_Q   = 0.404f;

    public static double Radius  = 4.0d;

    public static double Q2Length(double q)
    {
      if( q < MIN_Q ) return MIN_LEN;
      if( q > MAX_Q ) return MAX_LEN;

      return (q - MIN_Q) / (MAX_Q - MIN_Q) * (MAX_LEN-MIN_LEN) + MIN_LEN;
    }

    public static double Length2Q(double l)
    {
      if( l < MIN_LEN ) return MIN_Q;
      if( l > MAX_LEN ) return MAX_Q;

      return (l - MIN_LEN) / (MAX_LEN-MIN_LEN) * (MAX_Q - MIN_Q) + MIN_Q;
    }


  }
}
