/*
 * Builds a SendMobileMessageForSubMer request carrying SubMerId and SubMerchantAccNo in
 * dicRequest. There is no validation; the message is the serialised dictionary plus a closing
 * brace.
 */
namespace com.solmeren.trustpay.client.ebus
{
	using JSON = com.solmeren.trustpay.client.JSON;
	using DataVerifier = com.solmeren.trustpay.client.DataVerifier;
	using TrxException = com.solmeren.trustpay.client.TrxException;
	using TrxRequest = com.solmeren.trustpay.client.TrxRequest;

	public  class SendMobileMessageForSubMer:TrxRequest
	{
		
		public System.Collections.Generic.Dictionary<string, string> dicRequest = null;
		
		public SendMobileMessageForSubMer():base("EBUS")
		{
			dicRequest = new System.Collections.Generic.Dictionary<string, string>();
            dicRequest["SubMerId"] = "";//子商户号
			// checkRequest is empty, so whatever is stored here, empty or not, reaches the
			// message.
			dicRequest["SubMerchantAccNo"] = "";
			dicRequest["TrxType"] = "SendMobileMessageForSubMer";
		}
		
		/// <summary> 交易请求包检查 </summary>
		protected internal override void  checkRequest()
		{			
		}
		
		protected internal override string RequestJSONMessage
		{
			get
			{
				try
				{
					var objstr = JSON.WriteDictionary(dicRequest);
					objstr += "}";
					return objstr;
				}
				catch (System.Exception ex)
				{
					// Serialisation errors become TrxException 1304.
					throw new TrxException("1304", "解压缩交易记录时发生错误", ex.Message);
				}
			}
			
		}
	}
}
