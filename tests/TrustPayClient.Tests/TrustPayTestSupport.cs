/*
 * Shared test helpers. EnsurePlatform starts the PlatformStandIn server once per process on the
 * port named in the configuration. Post and AssertAccepted send a request and read the reply
 * through the static JSON accessor, so each read depends on the post just made; parallel test runs
 * are switched off for the assembly. AssertRefused covers local checks. The remaining helpers sign
 * and verify with the test certificates, fill payment data, and run code in a separate AppDomain
 * whose configuration has some app settings changed.
 */
using System;
using System.Collections.Generic;
using com.solmeren.trustpay.client.ebus;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Xml.Linq;
using TrustPayStubs;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace com.solmeren.trustpay.client.tests
{
	//测试共用:启动平台替身、提交请求并读回、在独立AppDomain中以另一份配置运行
	public static class TrustPayTestSupport
	{
		public const string Merchant1 = "103881234567890";
		public const string Merchant2 = "103881234567891";
		public const int SignServerPort = 18482;
		private static bool sPlatformStarted;

		//平台替身在配置文件指定的端口上运行(端口已被占用时沿用正在运行的替身)
		public static void EnsurePlatform()
		{
			// The flag is set only after a start attempt that returned or raised Win32Exception.
			// Any other exception leaves it false, so the next call tries again.
			if (sPlatformStarted)
				return;
			try
			{
				// int.Parse throws if TrustPayServerPort is missing or not a number. The
				// certificate folder and key password are passed as they stand.
				PlatformStandIn.Start(int.Parse(System.Configuration.ConfigurationManager.AppSettings["TrustPayServerPort"]), "certs", "platform1234");
			}
			catch (System.ComponentModel.Win32Exception)
			{
			}
			sPlatformStarted = true;
		}

		//提交请求,返回ReturnCode
		public static string Post(TrxRequest aRequest, int aMerchantNo = 1)
		{
			EnsurePlatform();
			// aMerchantNo is an index passed to the request, not one of the merchant number
			// constants above.
			aRequest.extendPostJSONRequest(aMerchantNo);
			return JSON.GetKeyValue("ReturnCode");
		}

		//提交请求,平台接受并读回其TrxType与一个字段
		public static void AssertAccepted(TrxRequest aRequest, string aTrxType, string aKey, string aValue)
		{
			// The failure message carries the returned code and error text, so a refused post
			// shows why it was refused.
			Assert.True(Post(aRequest) == "0000", JSON.GetKeyValue("ReturnCode") + " " + JSON.GetKeyValue("ErrorMessage"));
			Assert.Equal(aTrxType, JSON.GetKeyValue("TrxType"));
			Assert.Equal(aValue, JSON.GetKeyValue(aKey));
		}

		//临时目录下不重复的路径
		public static string TempPath(string aSuffix)
		{
			// The "N" GUID format gives 32 hex digits without dashes, so repeated calls do not
			// collide.
			return Path.Combine(Path.GetTempPath(), "trustpay-" + Guid.NewGuid().ToString("N") + aSuffix);
		}

		//设定字典中的键值(键=值 成对)
		public static Dictionary<string, string> Set(Dictionary<string, string> aDictionary, params string[] aPairs)
		{
			// Keys and values alternate. An odd count makes aPairs[i + 1] run past the end and
			// throw, and a repeated key keeps its last value.
			for (int i = 0; i < aPairs.Length; i += 2)
				aDictionary[aPairs[i]] = aPairs[i + 1];
			return aDictionary;
		}

		public static Dictionary<string, string> Row(params string[] aPairs)
		{
			return Set(new Dictionary<string, string>(), aPairs);
		}

		//按支付类请求的共同字段填写订单、请求与两件商品
		public static void FillPayment(Dictionary<string, string> aOrder, Dictionary<string, string> aRequest, Dictionary<int, Dictionary<string, string>> aItems, string aPayTypeID, string aOrderNo)
		{
			Set(aOrder, "PayTypeID", aPayTypeID, "OrderNo", aOrderNo, "OrderAmount", "3.00", "CurrencyCode", "156", "OrderDate", "2026/12/13", "OrderTime", "10:00:00", "InstallmentMark", "0");
			// CommodityType goes into the order dictionary only if that dictionary already has the
			// key; otherwise it goes into the request dictionary.
			Set(aOrder.ContainsKey("CommodityType") ? aOrder : aRequest, "CommodityType", "0201");
			Set(aRequest, "PaymentType", "1", "PaymentLinkType", "1", "NotifyType", "0", "ResultNotifyURL", "http://127.0.0.1/merchant/result", "IsBreakAccount", "0");
			// The two items add up to the order amount: 1 × 1.00 + 2 × 1.00 = 3.00. Add throws if
			// keys 1 or 2 already exist, so the helper fills each item dictionary only once.
			aItems.Add(1, Row("ProductName", "笔记本", "UnitPrice", "1.00", "Qty", "1"));
			aItems.Add(2, Row("ProductName", "钢笔", "UnitPrice", "1.00", "Qty", "2"));
		}

		//一笔填写正确、含两件商品的支付请求
		public static PaymentRequest SamplePayment(string aOrderNo)
		{
			PaymentRequest tRequest = new PaymentRequest();
			FillPayment(tRequest.dicOrder, tRequest.dicRequest, tRequest.dic, "ImmediatePay", aOrderNo);
			return tRequest;
		}

		//请求自身检查不通过时的错误代码与详细信息
		public static void AssertRefused(TrxRequest aRequest, string aCode, string aDetailMessage)
		{
			// Assert.Throws requires exactly TrxException; a derived exception type would fail the
			// assertion.
			TrxException tError = Assert.Throws<TrxException>(() => aRequest.checkRequest());
			Assert.Equal(aCode, tError.Code);
			// Contains lets the expected text be only a part of the detail message.
			Assert.Contains(aDetailMessage, tError.DetailMessage);
		}

		//以平台测试私钥签名(gb2312)
		public static string PlatformSign(string aMessage)
		{
			RSACryptoServiceProvider tKey = (RSACryptoServiceProvider)new X509Certificate2("certs/TrustPay.pfx", "platform1234").PrivateKey;
			// The platform side signs gb2312 bytes with SHA-1, while MerchantVerify checks UTF-8
			// bytes. The same text can therefore give different byte sequences on the two sides.
			return Convert.ToBase64String(tKey.SignData(Encoding.GetEncoding("gb2312").GetBytes(aMessage), new SHA1CryptoServiceProvider()));
		}

		//以商户证书验证签名(UTF-8)
		public static bool MerchantVerify(string aCertFile, string aMessage, string aSignature)
		{
			RSACryptoServiceProvider tKey = (RSACryptoServiceProvider)new X509Certificate2(aCertFile).PublicKey.Key;
			return tKey.VerifyData(Encoding.UTF8.GetBytes(aMessage), new SHA1CryptoServiceProvider(), Convert.FromBase64String(aSignature));
		}

		//在独立的AppDomain中以改动后的配置(键=值)运行aBody,返回其以SetData("result")留下的结果
		public static string RunIsolated(CrossAppDomainDelegate aBody, params string[] aSettings)
		{
			EnsurePlatform();
			XDocument tConfig = XDocument.Load(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile);
			foreach (string tSetting in aSettings)
			{
				// The split limit of 2 keeps any further '=' in the value, so "A=b=c" sets key A
				// to "b=c".
				string[] tPair = tSetting.Split(new[] { '=' }, 2);
				// Only existing keys can be changed: First throws if no add element has that key.
				tConfig.Descendants("add").First(e => (string)e.Attribute("key") == tPair[0]).SetAttributeValue("value", tPair[1]);
			}
			string tFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "isolated-" + Guid.NewGuid().ToString("N") + ".config");
			tConfig.Save(tFile);
			// The new domain shares the base directory, so it loads the same assemblies but reads
			// the rewritten configuration file.
			AppDomainSetup tSetup = new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = tFile };
			AppDomain tDomain = AppDomain.CreateDomain("isolated", null, tSetup);
			try
			{
				tDomain.DoCallBack(aBody);
				// The body runs inside the new domain and can report back only through SetResult;
				// without that call the result is null.
				return (string)tDomain.GetData("result");
			}
			finally
			{
				// Unloading and deleting happen even when the body throws, so no domain or config
				// file is left behind.
				AppDomain.Unload(tDomain);
				File.Delete(tFile);
			}
		}

		//在独立AppDomain中留下结果
		public static void SetResult(string aResult)
		{
			AppDomain.CurrentDomain.SetData("result", aResult);
		}
	}
}
