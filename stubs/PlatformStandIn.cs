// 网上支付平台的替身(stand-in):不是平台本身,仅让本程序库在本机上端到端运行。
// 在127.0.0.1上的/trustpay/路径下以HTTP接收TrxRequest.sendMessage提交的报文,按MerchantID找到商户证书
// (证书目录下的<MerchantID>.cer),验证商户签名,再以平台测试私钥(TrustPay.pfx)签名并以gb2312返回:
// {"MSG":{"Message":{"Version":"V3.0.0","Format":"JSON","TrxResponse":{"ReturnCode":..,"ErrorMessage":..,<请求的TrxRequest成员>}},
//  "Signature-Algorithm":"SHA1withRSA","Signature":..}}
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Web.Script.Serialization;

namespace TrustPayStubs
{
	public class PlatformStandIn
	{
		private readonly HttpListener iListener = new HttpListener();
		private readonly string iCertDir;
		private readonly RSACryptoServiceProvider iPlatformKey;

		private PlatformStandIn(int aPort, string aCertDir, string aPassword)
		{
			iCertDir = aCertDir;
			iPlatformKey = (RSACryptoServiceProvider)new X509Certificate2(Path.Combine(aCertDir, "TrustPay.pfx"), aPassword).PrivateKey;
			iListener.Prefixes.Add("http://127.0.0.1:" + aPort + "/trustpay/");
		}

		//在后台线程启动,返回时已开始监听
		public static PlatformStandIn Start(int aPort, string aCertDir, string aPassword)
		{
			PlatformStandIn tStandIn = new PlatformStandIn(aPort, aCertDir, aPassword);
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
				HttpListenerContext tContext = iListener.GetContext();
				string tBody = new StreamReader(tContext.Request.InputStream, Encoding.UTF8).ReadToEnd();
				byte[] tReply = Encoding.GetEncoding("gb2312").GetBytes(answer(tBody));
				tContext.Response.ContentType = "text/plain; charset=gb2312";
				tContext.Response.ContentLength64 = tReply.Length;
				tContext.Response.OutputStream.Write(tReply, 0, tReply.Length);
				tContext.Response.Close();
			}
		}

		//验证请求并组成响应报文
		private string answer(string aBody)
		{
			int tStart = aBody.IndexOf("{\"Message\":");
			int tEnd = aBody.LastIndexOf(",\"Signature-Algorithm\":\"SHA1withRSA\",\"Signature\":\"");
			if (tStart != 0 || tEnd < 0 || !aBody.EndsWith("\"}"))
				return sign(response("2001", "请求报文格式错误", ""));
			string tMessage = aBody.Substring(11, tEnd - 11);
			string tSignature = aBody.Substring(tEnd + 50, aBody.Length - tEnd - 52);
			Dictionary<string, object> tMerchant;
			try
			{
				Dictionary<string, object> tParsed = (Dictionary<string, object>)new JavaScriptSerializer().DeserializeObject(aBody);
				tMerchant = (Dictionary<string, object>)((Dictionary<string, object>)tParsed["Message"])["Merchant"];
			}
			catch (Exception e)
			{
				return sign(response("2001", "请求报文格式错误 - " + e.Message, ""));
			}
			string tCertFile = Path.Combine(iCertDir, tMerchant["MerchantID"] + ".cer");
			if (!File.Exists(tCertFile))
				return sign(response("2002", "商户号[" + tMerchant["MerchantID"] + "]未登记", ""));
			RSACryptoServiceProvider tMerchantKey = (RSACryptoServiceProvider)new X509Certificate2(tCertFile).PublicKey.Key;
			bool tVerified;
			try
			{
				tVerified = tMerchantKey.VerifyData(Encoding.UTF8.GetBytes(tMessage), new SHA1CryptoServiceProvider(), Convert.FromBase64String(tSignature));
			}
			catch (FormatException)
			{
				tVerified = false;
			}
			if (!tVerified)
				return sign(response("2003", "商户签名验证失败", ""));
			int tMembers = tMessage.IndexOf("\"TrxRequest\":{") + 14;
			return sign(response("0000", "交易成功", tMessage.Substring(tMembers, tMessage.Length - tMembers - 2)));
		}

		private static string response(string aReturnCode, string aErrorMessage, string aMembers)
		{
			return "{\"Version\":\"V3.0.0\",\"Format\":\"JSON\",\"TrxResponse\":{\"ReturnCode\":\"" + aReturnCode +
				"\",\"ErrorMessage\":\"" + aErrorMessage + "\"" + (aMembers.Length == 0 ? "" : "," + aMembers) + "}}";
		}

		private string sign(string aMessage)
		{
			byte[] tSignature = iPlatformKey.SignData(Encoding.GetEncoding("gb2312").GetBytes(aMessage), new SHA1CryptoServiceProvider());
			return "{\"MSG\":{\"Message\":" + aMessage + ",\"Signature-Algorithm\":\"SHA1withRSA\",\"Signature\":\"" +
				Convert.ToBase64String(tSignature) + "\"}}";
		}
	}
}
