// 收银/电子秤程序一方：按类ID创建组件（如同COM宿主），调用 CardPaymentInterface 的一个方法。
// 用法：PosHost <方法名> "<逗号分隔的入参>"
using System;
using System.Linq;
using System.Reflection;
using CardPaymentBusiness;

class Program
{
    static readonly Guid CLSID_CardPaymentBus = new Guid("105B3E85-BE02-4BA4-9F13-7878E0FC45C0");

    static int Main(string[] args)
    {
        if (args.Length < 2)
        {
            Console.WriteLine("用法：PosHost <Test|HandleQueryCard|HandlePayment|HandleReversing|HandleTopUp|HandleReversingTopUp> \"入参\"");
            return 1;
        }
        // The class is found in the interface's own assembly by its class GUID, and First throws
        // InvalidOperationException when no class there carries that GUID.
        Type cls = typeof(CardPaymentInterface).Assembly.GetTypes().First(t => t.IsClass && t.GUID == CLSID_CardPaymentBus);
        CardPaymentInterface bus = (CardPaymentInterface)Activator.CreateInstance(cls);
        MethodInfo method = typeof(CardPaymentInterface).GetMethod(args[0]);
        if (method == null)
        {
            Console.WriteLine("接口没有方法：" + args[0]);
            return 1;
        }
        // A method with one parameter gets only the input string. Any other method also gets an
        // output slot that starts empty, and Invoke writes an out or ref result back into
        // callArgs[1], which is printed below.
        object[] callArgs = method.GetParameters().Length == 1 ? new object[] { args[1] } : new object[] { args[1], string.Empty };
        object ret = method.Invoke(bus, callArgs);
        Console.WriteLine("返回值：" + ret);
        if (callArgs.Length > 1)
        {
            Console.WriteLine("strOutput：" + callArgs[1]);
        }
        return 0;
    }
}
