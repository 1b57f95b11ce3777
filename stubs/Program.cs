// 启动网上支付平台或签名服务器的替身(stand-in),仅供示例与测试使用:
//   TrustPayStubs.exe platform <port> <证书目录> <平台私钥密码>
//   TrustPayStubs.exe signserver <port> <签名服务器密码> <商户PFX文件> <PFX密码>
using System;
using System.Threading;

namespace TrustPayStubs
{
	public class Program
	{
		public static int Main(string[] aArgs)
		{
			if (aArgs.Length == 4 && aArgs[0] == "platform")
				PlatformStandIn.Start(int.Parse(aArgs[1]), aArgs[2], aArgs[3]);
			else if (aArgs.Length == 5 && aArgs[0] == "signserver")
				SignServerStandIn.Start(int.Parse(aArgs[1]), aArgs[2], aArgs[3], aArgs[4]);
			else
			{
				Console.Error.WriteLine("usage: TrustPayStubs.exe platform <port> <certDir> <password> | signserver <port> <password> <pfx> <pfxPassword>");
				return 2;
			}
			Console.WriteLine(aArgs[0] + " stand-in listening on 127.0.0.1:" + aArgs[1]);
			Thread.Sleep(Timeout.Infinite);
			return 0;
		}
	}
}
