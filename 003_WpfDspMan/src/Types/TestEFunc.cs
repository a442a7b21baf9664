/*
 * Provides a Main entry point that only calls Dump, whose body is empty.
 */
namespace WpfDspMan.Types;

class TestEFunc
{
    public static void Dump()
    {
    }

    public static void Main()
    {
        Dump();
    }
}
