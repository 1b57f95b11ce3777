/*
 * Runs sample posts and XML signing with the MerchantKeyStoreType=1 and SignServerPort overrides.
 * Signing then goes through the sign server started in the static constructor with Merchant1's
 * pfx. Results come back from RunIsolated either as ReturnCode|OrderNo or as the signed XML.
 */
using System.Net.Sockets;
using Xunit;
using static com.solmeren.trustpay.client.tests.TrustPayTestSupport;

namespace com.solmeren.trustpay.client.tests
{
	//MerchantKeyStoreType=1,经签名服务器签名
	public class SignServerTests
	{
		private static readonly string[] sSignServerMode = { "MerchantKeyStoreType=1", "SignServerPort=" + SignServerPort };

		static SignServerTests()
		{
			try
			{
				// A SocketException, as when the port is already bound, is ignored, and the tests
				// then use whatever listens on that port.
				TrustPayStubs.SignServerStandIn.Start(SignServerPort, "signserver1234", "certs/" + Merchant1 + ".pfx", "merchant1234");
			}
			catch (SocketException)
			{
			}
		}

		[Fact]
		public void ARequestSignedByTheSignServerIsAccepted()
		{
			Assert.Equal("0000|ON-1003", RunIsolated(PostSample, sSignServerMode));
		}

		[Fact]
		public void AnXmlMessageSignedByTheSignServerVerifies()
		{
			XMLDocument tSigned = new XMLDocument(RunIsolated(SignXml, sSignServerMode));
			Assert.Equal("<OrderNo>ON-1003</OrderNo>", tSigned.getValueNoNull("Message"));
			Assert.True(MerchantVerify("certs/" + Merchant1 + ".cer", "<OrderNo>ON-1003</OrderNo>", tSigned.getValueNoNull("Signature")));
		}

		[Fact]
		public void ARefusedPasswordGives1104()
		{
			// A wrong SignServerPassword gives 1104 and an empty OrderNo in the reply.
			Assert.Equal("1104|", RunIsolated(PostSample, "MerchantKeyStoreType=1", "SignServerPort=" + SignServerPort, "SignServerPassword=wrong"));
		}

		[Fact]
		public void NoSignServerGives1103()
		{
			// With nothing expected on port 18489, the post gives 1103.
			Assert.Equal("1103|", RunIsolated(PostSample, "MerchantKeyStoreType=1", "SignServerPort=18489"));
		}

		private static void PostSample()
		{
			SamplePayment("ON-1003").postJSONRequest();
			SetResult(JSON.GetKeyValue("ReturnCode") + "|" + JSON.GetKeyValue("OrderNo"));
		}

		private static void SignXml()
		{
			SetResult(MerchantConfig.signXMLMessage(1, "<OrderNo>ON-1003</OrderNo>"));
		}
	}
}
