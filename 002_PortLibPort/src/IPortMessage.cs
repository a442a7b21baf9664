/*
 * Receives an integer message code with an untyped parameter.
 */
namespace PortLib.Port
{
    public interface IPortMessage
    {
        void OnPortMessage(int msg, object param);
    }
}
