/*
 * Builds notifications signed with the platform key and feeds them to PaymentResult, which reads
 * XML, and to AgentSignResult, which reads JSON. Each notification is gb2312 text in Base64. The
 * signed text and the sent text are passed separately, so an altered message under the original
 * signature is made by changing only the sent one.
 */
using System;
using System.Text;
using com.solmeren.trustpay.client.ebus;
using Xunit;
using static com.solmeren.trustpay.client.tests.TrustPayTestSupport;

namespace com.solmeren.trustpay.client.tests
{
	//以平台证书验证结果通知
	public class NotificationTests
	{
		private const string PaymentMessage = "<Message><TrxResponse><ReturnCode>0000</ReturnCode><ErrorMessage>交易成功</ErrorMessage><OrderNo>ON-1006</OrderNo><Amount>3.00</Amount></TrxResponse></Message>";
		private const string AgentMessage = "{\"Version\":\"V3.0.0\",\"Format\":\"JSON\",\"TrxResponse\":{\"ReturnCode\":\"0000\",\"ErrorMessage\":\"签约成功\",\"AgentSignNo\":\"AS-1007\"}}";

		private static string Encode(string aText)
		{
			return Convert.ToBase64String(Encoding.GetEncoding("gb2312").GetBytes(aText));
		}

		private static string PaymentNotification(string aSignedMessage, string aSentMessage)
		{
			// In the XML form only the inside of Message is signed. Substring drops <Message>,
			// which is 9 characters, and </Message>, 10 more, so 19 in all.
			return Encode("<MSG>" + aSentMessage + "<Signature-Algorithm>SHA1withRSA</Signature-Algorithm><Signature>" + PlatformSign(aSignedMessage.Substring(9, aSignedMessage.Length - 19)) + "</Signature></MSG>");
		}

		private static string AgentNotification(string aSignedMessage, string aSentMessage)
		{
			// In the JSON form the whole Message object text is signed.
			return Encode("{\"Message\":" + aSentMessage + ",\"Signature-Algorithm\":\"SHA1withRSA\",\"Signature\":\"" + PlatformSign(aSignedMessage) + "\"}");
		}

		[Fact]
		public void AVerifiedPaymentResultIsRead()
		{
			PaymentResult tResult = new PaymentResult().init(PaymentNotification(PaymentMessage, PaymentMessage));
			Assert.Equal("0000", tResult.ReturnCode);
			Assert.Equal("交易成功", tResult.ErrorMessage);
			Assert.True(tResult.isSuccess());
			Assert.Equal("ON-1006", tResult.getValue("OrderNo"));
		}

		[Fact]
		public void AnAlteredPaymentResultGives1302()
		{
			// Changing 3.00 to 300.00 in the sent text breaks verification: the result has code
			// 1302, is not a success, and gives no field.
			PaymentResult tResult = new PaymentResult().init(PaymentNotification(PaymentMessage, PaymentMessage.Replace("3.00", "300.00")));
			Assert.Equal("1302", tResult.ReturnCode);
			Assert.False(tResult.isSuccess());
			Assert.Equal("", tResult.getValue("OrderNo"));
		}

		[Fact]
		public void APaymentResultWithoutMessageGives1301()
		{
			// A MSG with no Message part gives 1301 with this text.
			PaymentResult tResult = new PaymentResult().init(Encode("<MSG><Signature>AAAA</Signature></MSG>"));
			Assert.Equal("1301", tResult.ReturnCode);
			Assert.Equal("网上支付平台的响应报文不完整-无[Message]段！", tResult.ErrorMessage);
		}

		[Fact]
		public void AVerifiedAgentSignResultIsRead()
		{
			string tNotification = AgentNotification(AgentMessage, AgentMessage);
			// A verified notification comes back from init unchanged, and the decoded reply
			// becomes the text that JSON reads next.
			Assert.Equal(tNotification, new AgentSignResult().init(tNotification));
			Assert.Equal("0000", JSON.GetKeyValue("ReturnCode"));
			Assert.Equal("AS-1007", JSON.GetKeyValue("AgentSignNo"));
			// Expected only not to throw after a verified notification.
			MerchantConfig.verifySign();
		}

		[Fact]
		public void AnAlteredAgentSignResultGives1302()
		{
			new AgentSignResult().init(AgentNotification(AgentMessage, AgentMessage.Replace("AS-1007", "AS-1008")));
			// A failed check also puts 1302 into the text JSON reads, and the signed fields are
			// left out.
			Assert.Equal("1302", JSON.GetKeyValue("ReturnCode"));
			Assert.Equal("", JSON.GetKeyValue("AgentSignNo"));
		}
	}
}
