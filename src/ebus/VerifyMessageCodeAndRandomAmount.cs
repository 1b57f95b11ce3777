/*
 * Builds a VerifyMessageCodeAndRandomAmount request with SubMerchantNo, VerificationCode,
 * RandomAmount and Account in dicRequest. Nothing is validated; the message is the dictionary
 * serialised with a closing brace.
 */
namespace com.solmeren.trustpay.client.ebus
{
	using JSON = com.solmeren.trustpay.client.JSON;
	using DataVerifier = com.solmeren.trustpay.client.DataVerifier;
	using TrxException = com.solmeren.trustpay.client.TrxException;
	using TrxRequest = com.solmeren.trustpay.client.TrxRequest;

    public class VerifyMessageCodeAndRandomAmount : TrxRequest
	{
		
		public System.Collections.Generic.Dictionary<string, string> dicRequest = null;
		
		public VerifyMessageCodeAndRandomAmount():base("EBUS")
		{
			dicRequest = new System.Collections.Generic.Dictionary<string, string>();
            dicRequest["SubMerchantNo"] = "";//子商户编号
            dicRequest["VerificationCode"] = "";//验证码
            dicRequest["RandomAmount"] = "";//随机金额
            dicRequest["Account"] = "";
            dicRequest["TrxType"] = "VerifyMessageCodeAndRandomAmount";
		}
		
		/// <summary> 交易请求包检查 </summary>
		protected internal override void  checkRequest()
		{			
		}
		
		/// <summary>
		/// checkRequest is empty, so all four values are sent as set, including the empty defaults.
		/// </summary>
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
