/*
 * Plain data structs: Phl holds Fc, Type, Slope and Bypass, and Peq holds Gain, Q, Fc, Type and
 * Bypass. Peq.ToData copies those fields one by one from an AmEqBase, and both ToString methods
 * list every field.
 */
using WpfDspMan.Types;

namespace WpfDspMan.Views.Equalizer{
  public struct Phl{
    public uint Fc;
    public byte Type;
    public byte Slope;
    public byte Bypass;

    public override string ToString()
    {
      return "(Fc:"+Fc+",Type:"+Type+",Slope:"+Slope+",Bypass:"+Bypass+")";
    }
  };

  public struct Peq{
    public float Gain;
    public float Q;
    public ushort Fc;
    public byte Type;
    public byte Bypass;

    public static Peq ToData(AmEqBase am)
    {
      return new Peq{
          Gain = am.Gain,
          Fc   = am.Fc,
          Q    = am.Q,
          Type = am.Type,
          Bypass = am.Bypass
        };
    }

    public override string ToString()
    {
      return "{Gain:"+Gain+",Fc:"+Fc+",Q:"+Q+",Type:"+Type+",Bypass:"+Bypass+"}";
    }
  };
}
