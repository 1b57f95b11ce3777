/*
 * Checks how TrxResponse reads a reply held in an XMLDocument. A successful reply exposes
 * ReturnCode, ErrorMessage and other fields and keeps the original document. A failed reply keeps
 * its error message but returns no other fields, and a reply without ReturnCode raises code 1303.
 */
using Xunit;

namespace com.solmeren.trustpay.client.tests
{
	//以XML保存的响应报文
	public class TrxResponseTests
	{
		[Fact]
		public void ReadsAReplyHeldAsXml()
		{
			XMLDocument tReply = new XMLDocument("<TrxResponse><ReturnCode>0000</ReturnCode><ErrorMessage>交易成功</ErrorMessage><OrderNo>ON1</OrderNo></TrxResponse>");
			TrxResponse tResponse = new TrxResponse(tReply);
			Assert.Equal("0000", tResponse.ReturnCode);
			Assert.Equal("交易成功", tResponse.ErrorMessage);
			Assert.True(tResponse.isSuccess());
			Assert.Equal("ON1", tResponse.getValue("OrderNo"));
			// A field absent from the reply reads as an empty string, not null.
			Assert.Equal("", tResponse.getValue("Amount"));
			Assert.Same(tReply, tResponse.getOriginalResponseMessage());
		}

		[Fact]
		public void AFailedReplyKeepsNoMessage()
		{
			// Even though OrderNo is present in this failed reply, getValue returns "" for it.
			TrxResponse tResponse = new TrxResponse(new XMLDocument("<ReturnCode>1101</ReturnCode><ErrorMessage>资料不合法</ErrorMessage><OrderNo>ON1</OrderNo>"));
			Assert.False(tResponse.isSuccess());
			Assert.Equal("资料不合法", tResponse.ErrorMessage);
			Assert.Equal("", tResponse.getValue("OrderNo"));
		}

		[Fact]
		public void AReplyWithoutReturnCodeGives1303()
		{
			TrxException tError = Assert.Throws<TrxException>(() => new TrxResponse(new XMLDocument("<ErrorMessage>x</ErrorMessage>")));
			Assert.Equal("1303", tError.Code);
			Assert.Equal("无法取得[ReturnCode]!", tError.DetailMessage);
		}
	}
}
