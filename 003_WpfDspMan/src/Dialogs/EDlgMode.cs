/*
 * Dialog button sets: yes/no, OK/cancel or OK alone, numbered 0 to 2.
 */
namespace WpfDspMan.Dialogs
{
    public enum EDlgMode
    {
        MODE_YES_NO,
        MODE_OK_CANCEL,
        MODE_OK,
    }
}
