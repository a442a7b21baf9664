/*
 * Two enums: toolbar alignment Left, Center or Right, and LockType choosing None, Gain, Fc or Q.
 */
namespace WpfDspMan.Views.Equalizer
{
    public enum EToolbarAlign
    {
        Left = 0,
        Center = 1,
        Right = 2
    }

    public enum LockType
    {
        None = 0,
        Gain = 1,
        Fc = 2,
        Q = 3,
    }
}
