/*
 * Builds a GetOrderCanTransfer query for one sub-merchant over a date range. The caller sets
 * SubMerchantNo, StartDate and EndDate in dicRequest. checkRequest only demands that each one is
 * non-empty, and RequestJSONMessage serialises the dictionary.
 */
namespace com.solmeren.trustpay.client.ebus
{
	using TrxRequest = com.solmeren.trustpay.client.TrxRequest;
	using TrxException = com.solmeren.trustpay.client.TrxException;
	using JSON = com.solmeren.trustpay.client.JSON;
	public class OrderCanTransferRequest:TrxRequest
	{
		public System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<string, string>> dic { get; set; }
		public System.Collections.Generic.Dictionary<string, string> dicOrder = null;
		public System.Collections.Generic.Dictionary<string, string> dicRequest = null;
		
		public OrderCanTransferRequest():base("EBUS")
		{			 
			dicRequest = new System.Collections.Generic.Dictionary<string, string>();
			dicRequest["TrxType"] = "GetOrderCanTransfer";
			dicRequest["SubMerchantNo"] = "";
			dicRequest["StartDate"] = "";
			dicRequest["EndDate"] = "";			
		}
		
		/// <summary> 交易请求包检查 </summary>
		protected internal override void  checkRequest()
		{
			// Only presence is tested, and null fails just as an empty string does. Neither date's
			// format is checked, nor whether StartDate comes before EndDate.
			if(string.IsNullOrEmpty(dicRequest["SubMerchantNo"]))
				throw new TrxException("1101", "商户提交的交易资料不合法", "二级商户编号不能为空！");
			
			if(string.IsNullOrEmpty(dicRequest["StartDate"]))
				throw new TrxException("1101", "商户提交的交易资料不合法", "起始日不能为空！");
			
			if(string.IsNullOrEmpty(dicRequest["EndDate"]))
				throw new TrxException("1101", "商户提交的交易资料不合法", "截止日不能为空！");
			
			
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
					// Serialisation errors are rethrown as TrxException 1304.
					throw new TrxException("1304", "解压缩交易记录时发生错误", ex.Message);
				}
			}
			
		}
	}
}
