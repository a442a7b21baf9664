/*
 * Placement values LF, RF, LR, RR, C and SW, plus PLACE_UNKNOWN as 6.
 */
namespace WpfDspMan.Views
{
    public enum EPlace
    {
        PLACE_LF,
        PLACE_RF,
        PLACE_LR,
        PLACE_RR,
        PLACE_C,
        PLACE_SW,
        PLACE_UNKNOWN,
    }
}
