/*
 * Builds a QueryPlatformConfirm request from OrderNo, SubMerchantNo and OrignalOrderNo in
 * dicRequest and serialises it unchanged. checkRequest performs no checks, so the empty defaults
 * are sent if the caller never fills the keys.
 */
namespace com.solmeren.trustpay.client.ebus
{
	using JSON = com.solmeren.trustpay.client.JSON;
	using DataVerifier = com.solmeren.trustpay.client.DataVerifier;
	using TrxException = com.solmeren.trustpay.client.TrxException;
	using TrxRequest = com.solmeren.trustpay.client.TrxRequest;

    /// <summary> 该出款明细查询由商户主动获取申请的退款订单退款出款的结果，商户得到该退款订单的退款出具的费用信息（如退款手续费等）。</summary>
	public  class QueryPlatformConfirm:TrxRequest
	{
		public System.Collections.Generic.Dictionary<string, string> dicRequest = null;

		public QueryPlatformConfirm():base("EBUS")
		{
			// 退款信息
			dicRequest = new System.Collections.Generic.Dictionary<string, string>();			
			// No validation reads these keys. Any value, including an empty string or null, is
			// written to the message as set.
			dicRequest["OrderNo"] = "";
			dicRequest["SubMerchantNo"] = "";
			dicRequest["OrignalOrderNo"] = "";
			dicRequest["TrxType"] = "QueryPlatformConfirm";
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
					// This brace closes the object written from dicRequest.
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
