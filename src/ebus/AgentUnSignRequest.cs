/*
 * Builds an agreement-termination request of type AgentUnSign. The caller fills OrderNo,
 * AgentSignNo, RequestDate and RequestTime in dicRequest. checkRequest rejects the first bad field
 * with a TrxException, and RequestJSONMessage serialises the dictionary.
 */
namespace com.solmeren.trustpay.client.ebus
{
	using TrxRequest = com.solmeren.trustpay.client.TrxRequest;
	using TrxException = com.solmeren.trustpay.client.TrxException;
	using JSON = com.solmeren.trustpay.client.JSON;
	using DataVerifier = com.solmeren.trustpay.client.DataVerifier;
	/// <summary> 协议解约申请请求</summary>
	public  class AgentUnSignRequest:TrxRequest
	{
		/// <summary>
		/// The constructor creates every key that checkRequest reads. If a caller removes one, the
		/// indexer throws KeyNotFoundException instead of a TrxException.
		/// </summary>
		public System.Collections.Generic.Dictionary<string, string> dicRequest = null;
		public AgentUnSignRequest():base("EBUS")
		{
			dicRequest = new System.Collections.Generic.Dictionary<string, string>();
			dicRequest["OrderNo"] = "";
			dicRequest["AgentSignNo"] = "";
			dicRequest["RequestDate"] = "";
			dicRequest["RequestTime"] = "";
			dicRequest["TrxType"] = "AgentUnSign";
		}
		/// <summary> 交易请求包检查 </summary>
		protected internal override void  checkRequest()
		{
			// The checks run in this order and stop at the first failure. Only the order number
			// uses code 1100; the date, time and agreement number use 1101.
			if (!(DataVerifier.isValidString(dicRequest["OrderNo"].ToString(), ILength.ORDERID_LEN)))
				throw new TrxException("1100", "商户提交的交易资料不合法", "交易编号不合法");
			if (!(DataVerifier.isValidDate(dicRequest["RequestDate"].ToString())))
				throw new TrxException("1101", "商户提交的交易资料不合法", "订单日期格式不正确");
			if (!(DataVerifier.isValidTime(dicRequest["RequestTime"].ToString())))
				throw new TrxException("1101", "商户提交的交易资料不合法", "订单时间格式不正确");
			if (string.IsNullOrEmpty(dicRequest["AgentSignNo"].ToString()))
				throw new TrxException("1101", "商户提交的交易资料不合法", "设置签约协议号不合法");		  
		}
		
		protected internal override string RequestJSONMessage
		{
			get
			{
				try
				{
					var objstr = JSON.WriteDictionary(dicRequest);
					// The text from JSON.WriteDictionary is closed by this brace, with nothing
					// else added between them.
					objstr += "}";
					return objstr;
				}
				catch (System.Exception ex)
				{
					// Any failure while building the text is rethrown as TrxException code 1304,
					// carrying the original exception's message.
					throw new TrxException("1304", "解压缩交易记录时发生错误", ex.Message);
				}
			}
			
		}
	}
}
