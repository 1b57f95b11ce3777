/*
 * Tests the client end to end. A payment built by SamplePayment is posted, and its ReturnCode and
 * ErrorMessage are read from JSON; signatures and the transaction log are checked too. Tests that
 * need other settings pass Key=Value overrides to RunIsolated with a helper that reports through
 * SetResult, then compare the string RunIsolated returns. Merchant indexes 1 and 2 sign as
 * Merchant1 and Merchant2, while 0 and 3 are expected to give 1008.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using com.solmeren.trustpay.client.ebus;
using Xunit;
using static com.solmeren.trustpay.client.tests.TrustPayTestSupport;

namespace com.solmeren.trustpay.client.tests
{
	//经平台替身提交请求、签名、日志
	public class PlatformTests
	{
		[Fact]
		public void ARequestIsAcceptedAndItsFieldsAreReadBack()
		{
			// After the post, JSON holds a message that still has the order items, so the first
			// item's ProductName from SamplePayment can be read back.
			AssertAccepted(SamplePayment("ON-1001"), "PayReq", "OrderNo", "ON-1001");
			Assert.Equal("笔记本", JSON.GetArrayValue("OrderItems")[0]["ProductName"]);
			// There is no assertion here, so the test fails only if verifySign throws.
			MerchantConfig.verifySign();
		}

		[Fact]
		public void ARequestThatFailsItsChecksGives1101()
		{
			PaymentRequest tRequest = SamplePayment("ON-BAD");
			// Changing only the currency code is enough to get 1101, and JSON then holds the error
			// message.
			tRequest.dicOrder["CurrencyCode"] = "840";
			Assert.Equal("1101", Post(tRequest));
			Assert.Equal("商户提交的交易资料不合法", JSON.GetKeyValue("ErrorMessage"));
		}

		[Fact]
		public void NoPlatformListeningGives1201()
		{
			Assert.Equal("1201", RunIsolated(PostSample, "TrustPayServerPort=18489"));
		}

		[Fact]
		public void ARequiredSettingLeftEmptyGives1001()
		{
			Assert.Equal("1001", RunIsolated(PostSample, "TrustPayServerName="));
		}

		private static void PostSample()
		{
			SamplePayment("ON-ISOLATED").postJSONRequest();
			SetResult(JSON.GetKeyValue("ReturnCode"));
		}

		private static void PostSampleForMessage()
		{
			SamplePayment("ON-ISOLATED").postJSONRequest();
			SetResult(JSON.GetKeyValue("ReturnCode") + " " + JSON.GetKeyValue("ErrorMessage"));
		}

		[Fact]
		public void TheReplyIsVerifiedWithThePlatformCertificate()
		{
			// Naming Merchant1's certificate as the platform certificate makes reply verification
			// fail with 1302. A missing file gives 1002, with the configured path echoed as
			// written, backslash included.
			Assert.Equal("1302 网上支付平台的响应报文签名验证失败", RunIsolated(PostSampleForMessage, "TrustPayCertFile=certs/" + Merchant1 + ".cer"));
			Assert.Equal("1002 无法读取证书文档[certs\\none.cer]！", RunIsolated(PostSampleForMessage, "TrustPayCertFile=certs\\none.cer"));
		}

		[Fact]
		public void SettingsComeFromTheIniFileThatTheEnvironmentNames()
		{
			string tFile = TempPath(".ini");
			File.WriteAllLines(tFile, System.Configuration.ConfigurationManager.AppSettings.AllKeys.Select(k => k + "=" + System.Configuration.ConfigurationManager.AppSettings[k]));
			Environment.SetEnvironmentVariable("TrustMerchantIniFile", tFile);
			try
			{
				// The same empty TrustPayServerName gives 1001 in
				// ARequiredSettingLeftEmptyGives1001. Here 0000 shows that the ini file named by
				// the environment supplies the settings instead.
				Assert.Equal("0000", RunIsolated(PostSample, "TrustPayServerName="));
			}
			finally
			{
				// The variable is cleared in finally so that later tests read the app settings
				// again.
				Environment.SetEnvironmentVariable("TrustMerchantIniFile", null);
			}
		}

		[Fact]
		public void EachMerchantSignsWithItsOwnKeyAndID()
		{
			// The Guid makes the order number unique, so the log match below finds this run's
			// entry and not one left by an earlier run.
			string tOrderNo = "ON-1002-" + Guid.NewGuid().ToString("N");
			Assert.Equal("0000", Post(SamplePayment(tOrderNo), 2));
			// Merchant2's ID must come just before the TrxRequest holding this order, on one log
			// line; [^\n]* keeps the match from crossing lines.
			Assert.Matches("\"MerchantID\":\"" + Merchant2 + "\"\\},\"TrxRequest\":\\{[^\\n]*\"OrderNo\":\"" + tOrderNo + "\"", ReadLog());
			Assert.Equal("1008", Post(SamplePayment("ON-1002"), 3));
			Assert.Equal("1008", Post(SamplePayment("ON-1002"), 0));
			Assert.Equal("1008", Assert.Throws<TrxException>(() => SamplePayment("ON-1004").genSignature(0)).Code);
		}

		[Fact]
		public void GenSignatureGivesASignedMessageForAForm()
		{
			string tSigned = SamplePayment("ON-1004").genSignature(1);
			// The signed text has no raw double quotes because they are written as &quot;. The
			// test turns them back before the pattern splits the text into message and signature.
			Assert.DoesNotContain("\"", tSigned);
			Match tParts = Regex.Match(tSigned.Replace("&quot;", "\""), "^\\{\"Message\":(.*),\"Signature-Algorithm\":\"SHA1withRSA\",\"Signature\":\"(.*)\"\\}$");
			Assert.Contains("\"MerchantID\":\"" + Merchant1 + "\"", tParts.Groups[1].Value);
			Assert.True(MerchantVerify("certs/" + Merchant1 + ".cer", tParts.Groups[1].Value, tParts.Groups[2].Value));
		}

		[Fact]
		public void SignsAnXmlMessageWithThePfxKey()
		{
			string tSigned = MerchantConfig.signXMLMessage(2, "<OrderNo>ON-1005</OrderNo>");
			XMLDocument tDocument = new XMLDocument(tSigned);
			Assert.Equal("<OrderNo>ON-1005</OrderNo>", tDocument.getValueNoNull("Message"));
			Assert.Equal("SHA1withRSA", tDocument.getValueNoNull("Signature-Algorithm"));
			Assert.True(MerchantVerify("certs/" + Merchant2 + ".cer", "<OrderNo>ON-1005</OrderNo>", tDocument.getValueNoNull("Signature")));
		}

		[Fact]
		public void TheTransactionLogReachesTheLog4netFile()
		{
			string tOrderNo = "ON-1010-" + Guid.NewGuid().ToString("N");
			Post(SamplePayment(tOrderNo));
			Assert.Contains("\"OrderNo\":\"" + tOrderNo + "\"", ReadLog());
		}

		private static string ReadLog()
		{
			// FileShare.ReadWrite lets the file open while the logger still holds it for writing.
			using (FileStream tStream = new FileStream(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TrustPayClient.log"), FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
				return new StreamReader(tStream).ReadToEnd();
		}
	}
}
