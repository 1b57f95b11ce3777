using System;
using System.Collections.Generic;

namespace com.solmeren.trustpay.client.ebus {
	/// <summary>
	/// <para>文件名：BatchRefundRequest.cs</para>
	/// <para>功能：批量退款交易</para>
	/// <para>类或方法：BatchRefundRequest</para>
	/// </summary>
	public class BatchRefundRequest : TrxRequest {
		/// <summary> 退款交易</summary>
		public Dictionary<String,String> batchRefundRequest = null;
		/// <summary> 退款信息</summary>
		public Dictionary<int,Dictionary<String,String>> dic{set;get;}
		/// <summary> 构造方法 </summary>
		public BatchRefundRequest():base("EBUS") {
			// TotalCount and TotalAmount start empty. Both must be set to numbers, else
			// checkRequest refuses them.
			batchRefundRequest = new Dictionary<string,string>{
				{"BatchNo",""},
				{"BatchDate",""},
				{"BatchTime",""},
				{"MerRefundAccountNo",""},
				{"MerRefundAccountName",""},
				{"TotalCount",""},
				{"TotalAmount",""},
				{"TrxType","BatchRefund"}};
			// Detail rows are keyed by int. Each row needs SeqNo, OrderNo, NewOrderNo,
			// CurrencyCode and RefundAmount, or the lookup throws KeyNotFoundException.
			dic = new Dictionary<int,Dictionary<string,string>>();
		}
		/// <summary>
		/// 验证方法
		/// </summary>
		protected internal override void checkRequest() {
			if(!DataVerifier.isValidDate(batchRefundRequest["BatchDate"].ToString()))
				throw new TrxException("1100","商户提交的交易资料不完整","订单日期不合法！");
			if(!DataVerifier.isValidTime(batchRefundRequest["BatchTime"].ToString()))
				throw new TrxException("1100","商户提交的交易资料不完整","订单时间不合法！");
			if(!DataVerifier.isValidString(batchRefundRequest["BatchNo"],ILength.BATCHNO_LEN))
				throw new TrxException("1100","商户提交的交易资料不完整","批次号不合法！");
			// The allowed TotalCount range is 1 to 10000. TotalCount is not compared with the
			// number of rows in dic, and TotalAmount is not compared with their sum.
			int tTotalCount;
			if(!int.TryParse(batchRefundRequest["TotalCount"].ToString(), out tTotalCount) || !(tTotalCount>0))
				throw new TrxException("1100","商户提交的交易资料不合法","退款交易总笔数不能小于1笔");
			if(tTotalCount>ILength.MAXSUMCOUNT)
				throw new TrxException("1100","商户提交的交易资料不合法","退款交易总笔数不能大于10000笔");
			if(!DataVerifier.isValidAmount(batchRefundRequest["TotalAmount"].ToString(),2))
				throw new TrxException("1101","商户提交的交易资料不合法","退款交易总金额不合法！");
			// An empty dic passes this loop. The rows are checked in key order, and the first bad
			// row stops the check.
			foreach(int i in dic.Keys) {
				// SeqNo must parse as an int between 1 and 10000.
				int tSeqNo;
				if(!int.TryParse(dic[i]["SeqNo"].ToString(), out tSeqNo) || tSeqNo<1 || tSeqNo>ILength.MAXSUMCOUNT)
					throw new TrxException("1101","商户提交的交易资料不合法","退款订单明细中序号不合法！");
				if(!DataVerifier.isValidString(dic[i]["OrderNo"],ILength.ORDERID_LEN))
					throw new TrxException("1101","商户提交的交易资料不合法","退款订单明细中原交易编号不合法！");
				if(!DataVerifier.isValidString(dic[i]["NewOrderNo"],ILength.ORDERID_LEN))
					throw new TrxException("1101","商户提交的交易资料不合法","退款订单明细中交易编号不合法！");
				if(!dic[i]["CurrencyCode"].ToString().Equals("156"))
					throw new TrxException("1101","商户提交的交易资料不合法","退款订单明细中交易币种不合法！");
				if(!DataVerifier.isValidAmount(dic[i]["RefundAmount"].ToString(),2))
					throw new TrxException("1101","商户提交的交易资料不合法","退款订单明细中交易金额不合法！");
			}		
		}

		/// <summary> JSON格式的请求报文 </summary>
		protected internal override String RequestJSONMessage {
			get {
				try {
					// The rows are written under "OrderData" after the batch header and a comma.
					// One brace closes the message.
					//添加订单信息
					String orderinfomsg="\"OrderData\":";
					orderinfomsg += JSON.WriteDictionarys(dic);

					//增加"}"
					orderinfomsg = orderinfomsg + "}";

					//添加订单明细
					String requestmsg = JSON.WriteDictionary(batchRefundRequest);
					//增加分隔符","
					requestmsg = requestmsg + ",";
					//附加orderinfomsg
					requestmsg = requestmsg + orderinfomsg;

					return requestmsg;
				}
				catch(Exception ex) {
					throw new TrxException("1304","解压缩交易记录时发生错误",ex.Message);
				}
			}
		}

	}
}
