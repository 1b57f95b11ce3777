using System;
using System.Collections.Generic;

namespace com.solmeren.trustpay.client.ebus {
	/// <summary>
	/// <para>文件名：QueryBatchRequest.cs</para>
	/// <para>功能：批量退款结果查询交易</para>
	/// <para>类或方法：QueryBatchRequest</para>
	/// </summary>
	public class QueryBatchRequest : TrxRequest {
		/// <summary> 批量退款结果查询</summary>
		public Dictionary<string,string> queryBatchRequest = null;
		/// <summary> 构造方法 </summary>
		public QueryBatchRequest():base("EBUS") {
			// Every key the gateway expects is pre-seeded with an empty string, so the checks and
			// the JSON writer can index the dictionary without a missing-key exception. TrxType is
			// fixed and marks this as a batch-refund query.
			queryBatchRequest = new Dictionary<string,string>{
				{"BatchDate",""},
				{"BatchTime",""},
				{"SerialNumber",""},
				{"TrxType","QueryBatchRefund"}};
		}
		/// <summary>
		/// 验证方法
		/// </summary>
		protected internal override void checkRequest() {
			// Date is checked before time and before serial number. The first failing field
			// decides which error the caller sees.
			if(!DataVerifier.isValidDate(queryBatchRequest["BatchDate"].ToString()))
				throw new TrxException("1100","商户提交的交易资料不完整","订单日期不合法！");
			if(!DataVerifier.isValidTime(queryBatchRequest["BatchTime"].ToString()))
				throw new TrxException("1100","商户提交的交易资料不完整","订单时间不合法！");
			// The serial number is limited to 60 by DataVerifier.isValidString.
			if(!DataVerifier.isValidString(queryBatchRequest["SerialNumber"],60))
				throw new TrxException("1101","商户提交的交易资料不合法","批量编号不合法！");
		}
		/// <summary> JSON格式的请求报文 </summary>
		protected internal override String RequestJSONMessage {
			get {
				try {
					// Any exception while building the message is rethrown as TrxException 1304,
					// keeping the original message text.
					//添加查询关键字
					String requestmsg = JSON.WriteDictionary(queryBatchRequest);
					//增加"}"
					requestmsg = requestmsg + "}";
					
					return requestmsg;
				}
				catch(Exception ex) {
					throw new TrxException("1304","解压缩交易记录时发生错误",ex.Message);
				}
			}
		}
	}
}
