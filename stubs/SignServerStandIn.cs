// 签名服务器的替身(stand-in):不是签名设备本身,仅为MerchantKeyStoreType=1的方式提供本机上的签名服务。
// 在127.0.0.1上以TCP接收一行 <SignReq><Password>..</Password><Signature-Algorithm>SHA1withRSA</Signature-Algorithm><Data>base64</Data></SignReq>,
// 密码正确时以商户私钥做SHA1withRSA签名,回复 <RC>0</RC><Signature>base64</Signature>;密码错误时回复 <RC>1</RC>。
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;

namespace TrustPayStubs
{
	public class SignServerStandIn
	{
		private readonly TcpListener iListener;
		private readonly string iPassword;
		private readonly RSACryptoServiceProvider iMerchantKey;

		private SignServerStandIn(int aPort, string aPassword, string aPfxFile, string aPfxPassword)
		{
			iListener = new TcpListener(IPAddress.Loopback, aPort);
			iPassword = aPassword;
			iMerchantKey = (RSACryptoServiceProvider)new X509Certificate2(aPfxFile, aPfxPassword).PrivateKey;
		}

		//在后台线程启动,返回时已开始监听
		public static SignServerStandIn Start(int aPort, string aPassword, string aPfxFile, string aPfxPassword)
		{
			SignServerStandIn tStandIn = new SignServerStandIn(aPort, aPassword, aPfxFile, aPfxPassword);
			tStandIn.iListener.Start();
			Thread tThread = new Thread(tStandIn.serve);
			tThread.IsBackground = true;
			tThread.Start();
			return tStandIn;
		}

		private void serve()
		{
			while (true)
			{
				using (TcpClient tClient = iListener.AcceptTcpClient())
				{
					NetworkStream tStream = tClient.GetStream();
					string tRequest = new StreamReader(tStream, Encoding.ASCII).ReadLine() ?? "";
					string tReply = "<RC>1</RC>";
					if (between(tRequest, "Password") == iPassword)
					{
						byte[] tSignature = iMerchantKey.SignData(Convert.FromBase64String(between(tRequest, "Data")), new SHA1CryptoServiceProvider());
						tReply = "<RC>0</RC><Signature>" + Convert.ToBase64String(tSignature) + "</Signature>";
					}
					byte[] tBytes = Encoding.ASCII.GetBytes(tReply);
					tStream.Write(tBytes, 0, tBytes.Length);
				}
			}
		}

		private static string between(string aText, string aTag)
		{
			int tStart = aText.IndexOf("<" + aTag + ">");
			int tEnd = aText.IndexOf("</" + aTag + ">");
			return (tStart < 0 || tEnd < tStart) ? null : aText.Substring(tStart + aTag.Length + 2, tEnd - tStart - aTag.Length - 2);
		}
	}
}
