/*
 * Builds an UpdateSubMerchantStatus request carrying SubMerId and UpdateFlag in dicRequest.
 * checkRequest validates nothing, and RequestJSONMessage serialises the dictionary with a closing
 * brace.
 */
namespace com.solmeren.trustpay.client.ebus
{
	using System;
	using JSON = com.solmeren.trustpay.client.JSON;
	using DataVerifier = com.solmeren.trustpay.client.DataVerifier;
	using TrxException = com.solmeren.trustpay.client.TrxException;
	using TrxRequest = com.solmeren.trustpay.client.TrxRequest;

	/// <summary> 商户信息变更请求报文</summary>
	public  class UpdateSubMerchantStatus:TrxRequest
	{
		
		public System.Collections.Generic.Dictionary<string, string> dicRequest = null;
		
		public UpdateSubMerchantStatus():base("EBUS")
		{
			dicRequest = new System.Collections.Generic.Dictionary<string, string>();
            dicRequest["SubMerId"] = "";//子商户号
			dicRequest["UpdateFlag"] = "";//验证标识
			dicRequest["TrxType"] = "UpdateSubMerchantStatus";
		}
		
		/// <summary> 交易请求包检查 </summary>
		protected internal override void  checkRequest()
		{			
		}
		
		/// <summary>
		/// No checks run first, so empty defaults go out unchanged if the caller does not set them.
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
