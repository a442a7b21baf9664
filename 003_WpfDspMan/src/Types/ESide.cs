/*
 * Three side values, SIDE_L, SIDE_R and SIDE_S, numbered 0 to 2.
 */
namespace WpfDspMan.Types
{
    public enum ESide
    {
        SIDE_L,
        SIDE_R,
        SIDE_S,
    }
}
