/*
 * Filter family values; BYPASS (3) is the fallback that HlType lookups return.
 */
namespace WpfDspMan.Types
{
    public enum EHiLowType
    {
        BUTTER_WORTH,
        BESSEL,
        LINK_WITZ,
        BYPASS,
    }
}
