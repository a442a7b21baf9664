using System.Collections.Generic;
using CommLib.comm;

namespace CommLib.bytes
{
	/*   
	 * 1.赋值问题：
	 *   var x = new ByteVar(100);
	 *   var y = v;//错误,赋值问题
	 * 2.常量设置问题(暂不支持)：
	 *   var z = new ByteVar(100, true);
	 *   z.Set(10);//错误,常量设置
	 *
	 *
	 * 3.目前支持的类型有：
	 *   bool,byte,sbyte,ushort,short,uint,int,ulong,long,decimal,float,double,char,string,
	 *   array,list,object
	 *
	 * 4.其中array,list仅支持跨域一级，子项为基本类型；object 仅允许继承于 IByteReadWrite
	 *   数组初始值赋值方式: var v = new[] {22, 44};
	 *   列表赋值方式:  var list = new List<ByteVar>() { 4, 5, 6 };
	 */
	public enum EVarType {
		/// <summary>
		/// The ordinal of each member identifies a value kind, so the order must stay stable for
		/// any data tagged with it.
		/// </summary>
		VAR_TYPE_UNKNOW,
		VAR_TYPE_BOOL,
		VAR_TYPE_BYTE,
		VAR_TYPE_SBYTE,
		VAR_TYPE_USHORT,
		VAR_TYPE_SHORT,
		VAR_TYPE_UINT,
		VAR_TYPE_INT,
		VAR_TYPE_ULONG,
		VAR_TYPE_LONG,
		VAR_TYPE_DECIMAL,
		VAR_TYPE_FLOAT,
		VAR_TYPE_DOUBLE,
		VAR_TYPE_CHAR,
		VAR_TYPE_STRING,
		VAR_TYPE_ARRAY,
		VAR_TYPE_LIST,
		VAR_TYPE_OBJECT
	}	
}
