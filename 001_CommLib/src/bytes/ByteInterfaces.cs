/*
 * Callback interfaces for checking data and for reading or writing an object through a ByteFile or
 * a ByteStream.
 */
namespace CommLib.bytes
{
    public interface IDataCheck
    {
        void OnDataCheck();
    }

    public interface IByteReadWrite
    {
        void OnReadWrite(ByteFile b);
    }

    public interface IByteStream
    {
        void OnStream(ByteStream bs, bool write);
    }
}
