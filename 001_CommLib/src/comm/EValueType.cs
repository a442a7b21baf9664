/*
 * Type tags for stored settings; each one selects which SetupItem value field is used.
 */
using CommLib.bytes;

namespace CommLib.comm
{
    public enum EValueType
    {
        VALUE_TYPE_BOOL,
        VALUE_TYPE_INT,
        VALUE_TYPE_FLOAT,
        VALUE_TYPE_STRING,
        VALUE_TYPE_LIST
    }
}
