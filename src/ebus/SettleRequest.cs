/*
 * Defines two day-end reconciliation requests that differ only in TrxType: SettleRequestAliWXDZH
 * sends SettleAliWxDZH and SettleRequestPlatForm sends SettlePlatForm. Each takes SettleDate and
 * the ZIP flag in dicRequest. checkRequest validates both values, and RequestJSONMessage
 * serialises the dictionary.
 */
namespace com.solmeren.trustpay.client.ebus
{
	using JSON = com.solmeren.trustpay.client.JSON;
	using DataVerifier = com.solmeren.trustpay.client.DataVerifier;
	using TrxException = com.solmeren.trustpay.client.TrxException;
	using TrxRequest = com.solmeren.trustpay.client.TrxRequest;
	/// <summary>
	/// 支付宝微信对账单
	/// </summary>
	public  class SettleRequestAliWXDZH:TrxRequest
	{
		
		/// <summary>
		/// Callers must set both SettleDate and ZIP before sending. ZIP starts empty, and an empty
		/// ZIP fails checkRequest.
		/// </summary>
		public System.Collections.Generic.Dictionary<string, string> dicRequest = null;

		public SettleRequestAliWXDZH():base("EBUS"){
			dicRequest = new System.Collections.Generic.Dictionary<string, string>();
			dicRequest["SettleDate"] = "";//商户的对账日期
			dicRequest["ZIP"] = "";//压缩标识
			dicRequest["TrxType"] = "SettleAliWxDZH";
		}

        /// <summary> 交易请求包检查 </summary>
        protected internal override void checkRequest()
		{				
			if(!(DataVerifier.isValidDate(dicRequest["SettleDate"].ToString())))
				throw new TrxException("1101", "商户提交的交易资料不合法","对账日期不合法！");		
			// The match is exact: only "1" or "0" pass, so "01", " 1" or "" throw TrxException
			// 1101.
			if(!(dicRequest["ZIP"].ToString().Equals("1") || dicRequest["ZIP"].ToString().Equals("0")))
			{
				throw new TrxException("1101", "商户提交的交易资料不合法","压缩标识不合法！");			
			}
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
	
	
	/// <summary> 日终对账请求报文</summary>
	public  class SettleRequestPlatForm:TrxRequest
	{		
		/// <summary>
		/// Holds the same two keys and rules as SettleRequestAliWXDZH; only the TrxType value
		/// differs.
		/// </summary>
		public System.Collections.Generic.Dictionary<string, string> dicRequest = null;

		public SettleRequestPlatForm():base("EBUS")
		{
			dicRequest = new System.Collections.Generic.Dictionary<string, string>();
			dicRequest["SettleDate"] = "";//商户的对账日期
			dicRequest["ZIP"] = "";//压缩标识
			dicRequest["TrxType"] = "SettlePlatForm";
		}
		
		/// <summary> 交易请求包检查 </summary>
		protected internal override void  checkRequest()
		{				
			// The date is checked first, so a bad date is reported before ZIP is examined.
			if(!(DataVerifier.isValidDate(dicRequest["SettleDate"].ToString())))
				throw new TrxException("1101", "商户提交的交易资料不合法","对账日期不合法！");
		
			if(!(dicRequest["ZIP"].ToString().Equals("1") || dicRequest["ZIP"].ToString().Equals("0")))
			{
				throw new TrxException("1101", "商户提交的交易资料不合法","压缩标识不合法！");			
			}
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
