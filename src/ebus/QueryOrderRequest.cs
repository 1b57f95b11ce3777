using System;
using System.Collections.Generic;

namespace com.solmeren.trustpay.client.ebus {
	/// <summary>
	/// <para>文件名：QueryOrderRequest.cs</para>
	/// <para>功能：交易结果查询请求交易</para>
	/// <para>类或方法：QueryOrderRequest</para>
	/// </summary>
	public class QueryOrderRequest : TrxRequest {
		/// <summary> 订单查询</summary>
		public Dictionary<String,String> queryRequest = null;
		/// <summary> 构造方法 </summary>
		public QueryOrderRequest():base("EBUS") {
			// Keys are seeded so checkRequest can index them. TrxType "Query" is fixed for this
			// request.
			queryRequest = new Dictionary<string,string>{
				{"PayTypeID",""},
				{"OrderNo",""},
				{"QueryDetail",""},
				{"TrxType","Query"}};
		}
		/// <summary>
		/// 验证方法
		/// </summary>
		protected internal override void checkRequest() {
			if(!DataVerifier.isValidString(queryRequest["OrderNo"],ILength.ORDERID_LEN))//判断交易编号
				throw new TrxException("1100","商户提交的交易资料不完整","设定交易编号不合法！");
			// QueryDetail must be exactly the lowercase text "true" or "false". "True" or an empty
			// string is rejected.
			if(!queryRequest["QueryDetail"].ToString().Equals("false") && !queryRequest["QueryDetail"].ToString().Equals("true"))
					throw new TrxException("1100","商户提交的交易资料不完整","QueryType设定非法！");
		}

		/// <summary> JSON格式的请求报文 </summary>
		protected internal override String RequestJSONMessage {
			get {
				try {
					// The message is the query dictionary followed by one closing brace. Failures
					// become TrxException 1304.
					//添加查询关键字
					String requestmsg = JSON.WriteDictionary(queryRequest);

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
