/*
 * Four site values, SITE_F, SITE_R, SITE_C and SITE_SW, numbered 0 to 3.
 */
namespace WpfDspMan.Types
{
    public enum ESite
    {
        SITE_F,
        SITE_R,
        SITE_C,
        SITE_SW,
    }
}
