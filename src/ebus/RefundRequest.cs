/*
 * Builds a Refund request from dicRequest plus two optional split lists, dicSplitAccInfo and
 * dicSplitAccTemplateInfo. checkRequest validates the refund fields and refuses repeated keys
 * within each split list; RequestJSONMessage writes dicRequest and appends each list only when it
 * has entries.
 */
using System;
using System.Collections.Generic;

namespace com.solmeren.trustpay.client.ebus {
	/// <summary>
	/// <para>文件名：RefundRequest.cs</para>
	/// <para>功能：退款交易</para>
	/// <para>类或方法：RefundRequest</para>
	/// </summary>
	public class RefundRequest : TrxRequest {
		/// <summary> 退款交易</summary>
		public Dictionary<String,String> dicRequest = null;
		/// <summary> 分账信息</summary>
		public Dictionary<int,Dictionary<String,String>> dicSplitAccInfo{set;get;}
		/// <summary>
		/// Template split rows keyed by int; each row needs SplitAcc and SplitAmount keys, which
		/// checkRequest reads.
		/// </summary>
		public Dictionary<int,Dictionary<String,String>> dicSplitAccTemplateInfo{set;get;}
		/// <summary> 构造方法 </summary>
		public RefundRequest():base("EBUS") {
			dicRequest = new Dictionary<string,string>{
				{"OrderDate",""},
				{"OrderTime",""},
				{"MerRefundAccountNo",""},
				{"MerRefundAccountName",""},
				{"OrderNo",""},
				{"NewOrderNo",""},
				{"CurrencyCode",""},
				{"TrxAmount",""},
				{"RefundType",""},
				{"MerchantRemarks",""},
				{"MerRefundAccountFlag",""},
				{"TrxType","Refund"}};
			dicSplitAccInfo = new Dictionary<int,Dictionary<String,String>>();
			dicSplitAccTemplateInfo = new Dictionary<int,Dictionary<string,string>>();
		}
		/// <summary>
		/// 验证方法
		/// </summary>
		protected internal override void checkRequest() {
			if(!DataVerifier.isValidString(dicRequest["OrderNo"].ToString(),ILength.ORDERID_LEN))
				throw new TrxException("1100","商户提交的交易资料不完整","原交易编号不合法！");
			if(!DataVerifier.isValidString(dicRequest["NewOrderNo"].ToString(),ILength.ORDERID_LEN))
				throw new TrxException("1100","商户提交的交易资料不完整","交易编号不合法！");
			if(!DataVerifier.isValidDate(dicRequest["OrderDate"].ToString()))
				throw new TrxException("1100","商户提交的交易资料不完整","订单日期不合法！");
			if(!DataVerifier.isValidTime(dicRequest["OrderTime"].ToString()))
				throw new TrxException("1100","商户提交的交易资料不完整","订单时间不合法！");
			// Currency must be exactly "156"; the empty default is refused, so it has to be set.
			if(dicRequest["CurrencyCode"].ToString()!="156")
				throw new TrxException("1100","商户提交的交易资料不完整","设定交易币种不合法！");
			// TrxAmount must parse as a decimal. An empty value is refused.
			if(!DataVerifier.isValidAmount(dicRequest["TrxAmount"].ToString(),2))
				throw new TrxException("1101","商户提交的交易资料不合法","交易金额不合法！");
			// Records each SplitMerchantID seen so far; a second row with the same ID, for example
			// two rows with "M1", throws 1101. Only uniqueness is checked: SplitAmount is stored
			// but not validated, and a row missing either key throws KeyNotFoundException.
			Dictionary<string,string> tSplitMerchantIDs = new Dictionary<string, string>();
			foreach(Dictionary<string,string> map in dicSplitAccInfo.Values){
				if(tSplitMerchantIDs.ContainsKey(map["SplitMerchantID"])){
					throw new TrxException("1101","商户提交的交易资料不合法","订单信息不合法！[ 二级商户编号不能重复 ]");
				}
				tSplitMerchantIDs.Add(map["SplitMerchantID"],map["SplitAmount"]);
			}

			// Same repeat test for template rows, keyed on SplitAcc; the two lists are checked
			// independently of each other.
			Dictionary<string,string> tSplitAccs = new Dictionary<string, string>();
			foreach(Dictionary<string,string> map in dicSplitAccTemplateInfo.Values){
				if(tSplitAccs.ContainsKey(map["SplitAcc"])){
					throw new TrxException("1101","商户提交的交易资料不合法","订单信息不合法！[ 分账账号不能重复 ]");
				}
				tSplitAccs.Add(map["SplitAcc"],map["SplitAmount"]);
			}
		}

		/// <summary> JSON格式的请求报文 </summary>
		protected internal override String RequestJSONMessage {
			get {
				try {
					// Each non-empty split list is added with a leading comma, under
					// "SplitMerInfo" or "TemplateSplitAccInfo", in that order. One closing brace
					// ends the message.
					//添加订单明细
					String requestmsg = JSON.WriteDictionary(dicRequest);
					
					// splitmsg is reused for both lists; each block is appended to requestmsg
					// before it is overwritten.
					String splitmsg = "";
					
					if(dicSplitAccInfo.Count != 0){

						//增加分隔符","
						splitmsg = "\"SplitMerInfo\":";
						//分账信息
						splitmsg += JSON.WriteDictionarys(dicSplitAccInfo);
						requestmsg += ",";
						requestmsg += splitmsg;
					}

					if(dicSplitAccTemplateInfo.Count != 0){

						//增加分隔符","
						splitmsg = "\"TemplateSplitAccInfo\":";
						//分账模板信息
						splitmsg += JSON.WriteDictionarys(dicSplitAccTemplateInfo);
						requestmsg += ",";
						requestmsg += splitmsg;
					}

					requestmsg = requestmsg + "}";
					return requestmsg;
				}
				catch(Exception ex) {
					// Serialization failures become TrxException 1304 with the original message.
					throw new TrxException("1304","解压缩交易记录时发生错误",ex.Message);
				}
			}
		}

	}
}
