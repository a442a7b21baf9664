/*
 * Delay unit choices UNIT_MS, UNIT_CM and UNIT_IH, numbered 0 to 2.
 */
namespace WpfDspMan.Views
{
    public enum EDelayUnit
    {
        UNIT_MS,
        UNIT_CM,
        UNIT_IH,
    }
}
