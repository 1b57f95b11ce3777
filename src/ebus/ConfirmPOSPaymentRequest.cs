/*
 * Builds a RegisterPOSOrder request from five order keys in preAuthPaymentRequest. checkRequest
 * validates those keys in a fixed order and throws TrxException 1100 at the first bad one.
 * RequestJSONMessage turns the same dictionary into the message text.
 */
namespace com.solmeren.trustpay.client.ebus
{

	using JSON = com.solmeren.trustpay.client.JSON;
	using DataVerifier = com.solmeren.trustpay.client.DataVerifier;
	using TrxException = com.solmeren.trustpay.client.TrxException;
	using TrxRequest = com.solmeren.trustpay.client.TrxRequest;
	
	public class ConfirmPOSPaymentRequest:TrxRequest
	{
		
		public System.Collections.Generic.Dictionary<string, string> dicOrder = null;
		public System.Collections.Generic.Dictionary<string, string> preAuthPaymentRequest = null;	
		
		public ConfirmPOSPaymentRequest():base("EBUS")
		{			 
			dicOrder = new System.Collections.Generic.Dictionary<string, string>();
			// The order keys go into the dictionary that checkRequest indexes and the message is
			// built from.
			preAuthPaymentRequest = new System.Collections.Generic.Dictionary<string, string>();
			// The constructor creates every key that checkRequest indexes, so a request that is
			// never filled fails a field check rather than a missing-key lookup.
			preAuthPaymentRequest["SubMerchantNo"] = "";
			preAuthPaymentRequest["OrderDate"] = "";
			preAuthPaymentRequest["OrderNo"] = "";
			preAuthPaymentRequest["SequenceNo"] = "";
			preAuthPaymentRequest["Amount"] = "";
			// Add is used rather than the indexer. The dictionary was created two lines earlier,
			// so TrxType cannot already exist and Add does not throw.
			preAuthPaymentRequest.Add("TrxType","RegisterPOSOrder");
		}
		
		/// <summary> 交易请求包检查 </summary>
		protected internal override void  checkRequest()
		{
			// The checks run in this order: order number against ILength.ORDERID_LEN, sequence
			// number and sub-merchant number against a limit of 60, order date, then amount with
			// the argument 2. Every failure shares code 1100; only the detail text differs.
			if (!(DataVerifier.isValidString(preAuthPaymentRequest["OrderNo"].ToString(), ILength.ORDERID_LEN)))
				throw new TrxException("1100", "商户提交的交易资料不合法", "交易编号不合法");
			if (!(DataVerifier.isValidString(preAuthPaymentRequest["SequenceNo"].ToString(), 60)))
				throw new TrxException("1100", "商户提交的交易资料不合法", "序列号不合法");
			if (!(DataVerifier.isValidString(preAuthPaymentRequest["SubMerchantNo"].ToString(), 60)))
				throw new TrxException("1100", "商户提交的交易资料不合法", "子商户号不合法");
			if (!(DataVerifier.isValidDate(preAuthPaymentRequest["OrderDate"].ToString())))
				throw new TrxException("1100", "商户提交的交易资料不合法", "订单日期不合法");
			if (!(DataVerifier.isValidAmount(preAuthPaymentRequest["Amount"].ToString(), 2)))
				throw new TrxException("1100", "商户提交的交易资料不合法", "订单金额不合法");			
		}
		
		protected internal override string RequestJSONMessage
		{
			get
			{
				try
				{
					var objstr = JSON.WriteDictionary(preAuthPaymentRequest);
					// This brace closes the object whose fields JSON.WriteDictionary wrote.
					objstr += "}";
					return objstr;
				}
				catch (System.Exception ex)
				{
					// Any exception while serialising becomes TrxException 1304 with the original
					// message.
					throw new TrxException("1304", "解压缩交易记录时发生错误", ex.Message);
				}
			}
		}
	}
}
