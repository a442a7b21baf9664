/*
 * Holds pass, phase and enable flags plus a gain; the shorter constructors enable the item with
 * zero gain and Phase false.
 */
namespace WpfDspMan.Views{
  public class MixItem{
    public bool Pass{get;set;}
    public bool Phase{get;set;}
    public bool Enable{get;set;}
    public float Gain{get;set;}
    public MixItem()
    {
      Pass = false;
      Enable = true;
      Gain = 0;
    }
    public MixItem(bool val)
    {
      Pass = val;
      Enable = true;
      Gain = 0;
    }
    /// <summary>
    /// Arguments map m to Pass, e to Enable and p to Phase.
    /// </summary>
    public MixItem(bool m,bool e,bool p,float g)
    {
      Pass = m;
      Phase = p;
      Enable = e;
      Gain = g;
    }
  };
}
