/*
 * Builds a GuanteePaySendMQOrder request from OrderNo, NewOrderNo and OrderAmount in dicRequest.
 * Split-account entries from dicSplitAccInfo follow when there are any. checkRequest relies on
 * isValid, which accepts everything unless a subclass overrides it.
 */
namespace com.solmeren.trustpay.client.ebus
{
	
	using JSON = com.solmeren.trustpay.client.JSON;
	using DataVerifier = com.solmeren.trustpay.client.DataVerifier;
	using TrxException = com.solmeren.trustpay.client.TrxException;
	using TrxRequest = com.solmeren.trustpay.client.TrxRequest;
	
	public class GuanteePaySendMQOrder:TrxRequest
	{
		public System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<string, string>> dic { get; set; }
		/// <summary>
		/// Entries are keyed by int. When the dictionary is non-empty, JSON.WriteDictionarys writes
		/// its entries under "SplitAccInfoItems".
		/// </summary>
		public System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<string, string>> dicSplitAccInfo { get; set; }
		public System.Collections.Generic.Dictionary<string, string> dicOrder = null;
		public System.Collections.Generic.Dictionary<string, string> dicRequest = null;
		
		public GuanteePaySendMQOrder():base("EBUS")
		{			 
			dicRequest = new System.Collections.Generic.Dictionary<string, string>();
			dicRequest["TrxType"] = "GuanteePaySendMQOrder";
			dicRequest["OrderNo"] = "";
			dicRequest["NewOrderNo"] = "";
			dicRequest["OrderAmount"] = "";			
			dic = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<string, string>>();
			dicSplitAccInfo = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<string, string>>();
		}
		
		/// <summary> 交易请求包检查 </summary>
		protected internal override void  checkRequest()
		{
			// A non-empty string from isValid is the rejection reason. It is wrapped in brackets
			// inside a TrxException 1101.
			string s = this.isValid();
			if (s.Length != 0)
				throw new TrxException("1101", "商户提交的交易资料不合法", "订单信息不合法！[" + s + "]");
		}
		
		/// <summary>
		/// Returning "" means valid. The method is virtual so a derived class can add checks
		/// without changing checkRequest.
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
					
					// With no split entries the key is left out of the message entirely, rather
					// than sent as an empty list.
					if (dicSplitAccInfo.Count != 0) 
					{
					objstr += ",\"SplitAccInfoItems\":";
					objstr += JSON.WriteDictionarys(dicSplitAccInfo); 
					}
					
					
					// A single brace closes the whole object, after any split items.
					objstr += "}";
					return objstr;
				}
				catch(System.Exception ex)
				{
					throw new TrxException("1304", "解压缩交易记录时发生错误", ex.Message);
				}
			}
			
		}
	}
}
