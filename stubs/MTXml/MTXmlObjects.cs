// 厂商 XML 对象库的替身（编译进 CardPaymentBusiness 程序集）：Module1 的转发函数调用的 CXMLSAXObject 处理函数
// bwl、bwm、OnAttribute、OnNodeValue、OnMessage 与 bwj、bwk，各类的取值 xu、ym、zu、aax，片段只用指针指向的对象类型与四个枚举。
// 它不解析 XML，只记下收到的调用（处理函数、对象地址、参数），应答取 Answer 的值。
using System.Collections.Generic;
using System.Runtime.InteropServices;

internal enum EDescriptionType { }
internal enum EUnitOfMeasure { }
internal enum EPluDateType { }
internal enum EImageType { }

internal struct CXMLSAXObject { }
internal struct CMTObjectETText { }
internal struct CMTObjectFixedQuantity { }
internal struct CMTObjectPluPrice { }
internal struct CMTObjectDescription { }
internal struct CMTObjectPluDate { }
internal struct CMTObjectPluLabelFormatID { }
internal struct CMTObjectPluImage { }
internal struct CMTObjectPluTareID { }

/// <summary>四个 legacy 对象：偏移 4 处是一个 int</summary>
[StructLayout(LayoutKind.Sequential)] internal struct CMTXmlLegacyExtraText { internal int _Base; internal int _Id; }
[StructLayout(LayoutKind.Sequential)] internal struct CMTXmlLegacyFixedQuantity { internal int _Base; internal int _Id; }
[StructLayout(LayoutKind.Sequential)] internal struct CMTXmlLegacyHeadingFoot { internal int _Base; internal int _Id; }
[StructLayout(LayoutKind.Sequential)] internal struct CMTXmlLegacyItem { internal int _Base; internal int _Id; }

internal partial class Module1
{
	/// <summary>各 legacy 类的取值（替身自己的值）</summary>
	internal static int xu = 0x5101, ym = 0x5102, zu = 0x5103, aax = 0x5104;

	/// <summary>收到的调用：处理函数名与各参数（指针为地址）</summary>
	internal static readonly List<object[]> Received = new List<object[]>();

	/// <summary>OnAttribute、OnNodeValue 的应答</summary>
	internal static bool Answer = true;

	internal unsafe static void bwl(CXMLSAXObject* t, sbyte* szElementName) { Received.Add(new object[] { "bwl", (long)t, (long)szElementName }); }
	internal unsafe static void bwm(CXMLSAXObject* t, sbyte* szElementName) { Received.Add(new object[] { "bwm", (long)t, (long)szElementName }); }
	internal unsafe static void OnMessage(CXMLSAXObject* t, sbyte* szMsg) { Received.Add(new object[] { "OnMessage", (long)t, (long)szMsg }); }

	internal unsafe static bool OnAttribute(CXMLSAXObject* t, sbyte* szAttName, sbyte* szValue)
	{
		Received.Add(new object[] { "OnAttribute", (long)t, (long)szAttName, (long)szValue });
		return Answer;
	}

	internal unsafe static bool OnNodeValue(CXMLSAXObject* t, sbyte* szNodeName, sbyte* szValue)
	{
		Received.Add(new object[] { "OnNodeValue", (long)t, (long)szNodeName, (long)szValue });
		return Answer;
	}

	internal static void bwj(int id, int classValue) { Received.Add(new object[] { "bwj", id, classValue }); }
	internal static void bwk(int id, int classValue) { Received.Add(new object[] { "bwk", id, classValue }); }
}
