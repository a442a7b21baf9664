using System;


namespace CommLib.xml
{
	/*<root e1=1 e2=2>
	 *   <object1 p1=1 p2=2 p3=4>
	 *     <object2 p1=34 p2=24/>
	 *     <object3 p1=14 p2=90/>
	 *     test...object3....
	 *   </object1>
	 *   <object4 p1=514 p2=2>
	 *     <object5 p1=34 p2=24>def data</object5>
	 *     <object3 p1=14 p2=90>abc data</object3>
	 *     <object6 p1=1915 p2=80/>
	 *     test..object4...
	 *   </object4>
	 * </root>
	 * 
	 * 概要:
	 * -------------
	 * XML := {item}
	 * item := attr(,attr1,attr2...,attr5..)
	 * item := "<"identify{ attr(,attr1,attr2...,attr5..)}">"{item}"</"identify">"
	 * attr := identify"="string
	 */

	public enum EXmlType
	{
		/// <summary>
		/// Token kinds produced while scanning XML markup as described in the grammar above.
		/// </summary>
		XML_UNKNOW,
		XML_L_BAR,//left bar
		XML_R_BAR,
		XML_L_END,
		XML_R_END,
		XML_EQU,
		XML_IDENT,
		XML_STRING,
		XML_DATA,
		XML_COMMENT
	}

	/// <summary>
	/// Returns the item after reading or writing, so an implementation can supply a new item in
	/// place of the one passed in.
	/// </summary>
	public interface IXmlReadWrite
	{
		/// <summary>
		/// 读写参数(XmlItem项,操作符)
		/// </summary>
		XmlItem OnXmlReadWrite(XmlItem item, Boolean write);
	}
}
