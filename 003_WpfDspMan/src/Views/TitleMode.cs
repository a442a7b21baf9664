/*
 * Two enums: ETitleMode as None, Close or Normal, and ETwoButtonArea as null, top or bottom area.
 */
namespace WpfDspMan.Views
{
    public enum ETitleMode
    {
        None,
        Close,
        Normal,
    }
    public enum ETwoButtonArea
    {
        IN_AREA_NULL,
        IN_AREA_TOP,
        IN_AREA_BOTTOM,
    }
}
