/*
 * Two work modes, NUMBER as 0 and GRAPHIC as 1.
 */
namespace WpfDspMan.Views
{
    public enum EWorkMode
    {
        NUMBER,
        GRAPHIC,
    }
}
