using System;
using CommLib.bytes;
using Newtonsoft.Json.Linq;

namespace CommLib.json
{
    /*
     * value := null|bool|number|string|object|array
     * null  := null
     * bool := true|false
     * number := [-][0-9]*[.[0-9]*]([Ee][+-][0-9][0-9]*])
     * string := "[.*]"
     * object := '{'[ ':'value[',']...]'},'
     * array := '['[ ','value[',']...]']'
     */

    public enum EJsonValType
    {
        /// <summary>
        /// Members are ordered to match the value grammar above: null, bool, number, string,
        /// object, array.
        /// </summary>
        VAL_NULL,
        /*null =>关键字*/
        VAL_BOOL,
        /*bool => 布尔型true或者false */
        VAL_NUMBER,
        /*number => 数字*/
        VAL_STRING,
        /*string = 字符串*/
        VAL_OBJECT,
        VAL_ARRAY,
    }

    public enum EJsonNumType
    {
        NUM_NULL,
        NUM_CHAR,
        NUM_SHORT,
        NUM_INT,
        NUM_LONG,
        NUM_FLOAT,
        NUM_DOUBLE
    }

    public enum EWordType
    {
        WT_UNKNOW,
        WT_OBJECT_LEFT,
        WT_OBJECT_RIGHT,
        WT_ARRAY_LEFT,
        WT_ARRAY_RIGHT,
        WT_SIGNAL_SPLITE,
        WT_SIGNAL_HYPHEN,
        WT_STRING,
        WT_NUMBER,
        WT_IDENTIFY,
    }

    public interface IJsonReadWrite
    {
        /// <summary>
        /// 设置时从api接受json数据 
        /// 存在原来的bean里 
        /// 查询时从原来的bean 重新赋值json数据之后返回api
        /// </summary>
        Boolean JsonUpdate(JObject root, Boolean write);
    }

}
