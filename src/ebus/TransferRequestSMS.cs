/*
 * Builds a VerifycodeRequest from RemitterSubMerchantNo, TransferNo and MobileNo in dicRequest.
 * checkRequest throws TrxException 1101 only when isValid returns a reason, and the base isValid
 * returns none. RequestJSONMessage sends only dicRequest.
 */
namespace com.solmeren.trustpay.client.ebus
{
	
	using JSON = com.solmeren.trustpay.client.JSON;
	using DataVerifier = com.solmeren.trustpay.client.DataVerifier;
	using TrxException = com.solmeren.trustpay.client.TrxException;
	using TrxRequest = com.solmeren.trustpay.client.TrxRequest;
	
	public class TransferRequestSMS:TrxRequest
	{
		public System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<string, string>> dic { get; set; }
		public System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<string, string>> dicSplitAccInfo { get; set; }
		public System.Collections.Generic.Dictionary<string, string> dicOrder = null;
		public System.Collections.Generic.Dictionary<string, string> dicH5SceneInfo = null;
		public System.Collections.Generic.Dictionary<string, string> dicRequest = null;
		public TransferRequestSMS():base("EBUS")
		{			 
			dicRequest = new System.Collections.Generic.Dictionary<string, string>();
			dicRequest["TrxType"] = "VerifycodeRequest";
			dicRequest["RemitterSubMerchantNo"] = "";
			dicRequest["TransferNo"] = "";
			dicRequest["MobileNo"] = "";
			
			
			dic = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<string, string>>();
			dicSplitAccInfo = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<string, string>>();
			dicH5SceneInfo = new System.Collections.Generic.Dictionary<string, string>();
		}
		
		/// <summary> 交易请求包检查 </summary>
		protected internal override void  checkRequest()
		{
			// A non-empty reason is wrapped in brackets inside the exception detail.
			string s = this.isValid();
			if (s.Length != 0)
				throw new TrxException("1101", "商户提交的交易资料不合法", "订单信息不合法！[" + s + "]");
		}
		/// <summary>
		/// Returning "" means valid. Override this method to add checks without changing
		/// checkRequest.
		/// </summary>
		public virtual string isValid()
		{
			return "";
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
