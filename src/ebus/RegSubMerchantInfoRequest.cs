/*
 * Builds a RegSubMerchantInfo request from a flat merchantInfoRequest dictionary and account rows
 * in dic. checkRequest requires eight fields to be non-empty and bounds the CertificateNo and
 * SubMerId lengths. RequestJSONMessage writes the fields, then an AccountItems list, then a
 * closing brace.
 */
using System;
using System.Collections.Generic;

namespace com.solmeren.trustpay.client.ebus {
	/// <summary>
	/// <para>文件名：RegSubMerchantInfoRequest.cs</para>
	/// <para>功能：备案子商户对象 </para>
	/// <para>类或方法：RegSubMerchantInfoRequest</para>
	/// </summary>
	public class RegSubMerchantInfoRequest : TrxRequest {
		/// <summary> 子商户</summary>
		public decimal iSumAmount=0;
		public Dictionary<string,string> merchantInfoRequest = null;
		/// <summary>
		/// Account rows keyed by int, serialized as the AccountItems array.
		/// </summary>
		public Dictionary<int,Dictionary<String,String>> dic {set;get;}
		/// <summary> 构造方法 </summary>
		public RegSubMerchantInfoRequest():base("EBUS") {
			// SubMerSort defaults to "1" and TrxType is preset, while every other field starts
			// empty. Both MobileNo and MobilePhone are keys, but only MobilePhone is required by
			// checkRequest.
			merchantInfoRequest = new Dictionary<string,string>{
				{"SubMerId",""},
				{"SubMerName",""},
				{"SubMerType",""},
				{"SubMerSort","1"},
				{"CertificateType",""},
				{"CertificateNo",""},
				{"ContactName",""},
				{"MobileNo",""},
				{"Status",""},
				{"Remark",""},
				{"CompanyName",""},
				{"CompanyCertType",""},
				{"CompanyCertNo",""},
				{"AccountName",""},
				{"Account",""},
				{"BankName",""},
				{"MobilePhone",""},
				{"AccountType",""},
				{"Address",""},
				{"TrxType","RegSubMerchantInfo"}};
			dic = new Dictionary<int,Dictionary<String,String>>();
		}
		/// <summary>
		/// 验证方法
		/// </summary>
		protected internal override void checkRequest() {
			// Checks run in this order and stop at the first failure with 1101; the two length
			// checks at the end use 1100.
			if(merchantInfoRequest == null)
				throw new TrxException("1101","商户提交的交易资料不合法","商户信息不允许为空");
			if(merchantInfoRequest["SubMerId"].ToString().Equals(""))
				throw new TrxException("1101","商户提交的交易资料不合法","二级商户号未设定！");
			if(merchantInfoRequest["SubMerName"].ToString().Equals(""))
				throw new TrxException("1101","商户提交的交易资料不合法","二级商户名称未设定！");
			if(merchantInfoRequest["SubMerType"].ToString().Equals(""))
				throw new TrxException("1101","商户提交的交易资料不合法","二级商户类型未设定！");
			if(merchantInfoRequest["CertificateType"].ToString().Equals(""))
				throw new TrxException("1101","商户提交的交易资料不合法","证件类型未设定！");
			if(merchantInfoRequest["CertificateNo"].ToString().Equals(""))
				throw new TrxException("1101","商户提交的交易资料不合法","证件号未设定！");
			if(merchantInfoRequest["ContactName"].ToString().Equals(""))
				throw new TrxException("1101","商户提交的交易资料不合法","联系人名称未设定！");
			if(merchantInfoRequest["MobilePhone"].ToString().Equals(""))
				throw new TrxException("1101","商户提交的交易资料不合法","手机号未设定！");
			if(merchantInfoRequest["Status"].ToString().Equals(""))
				throw new TrxException("1101","商户提交的交易资料不合法","二级商户状态未设定！");
			if(!DataVerifier.isValidString(merchantInfoRequest["CertificateNo"].ToString(),ILength.CERTIFICATENO_LEN))
				throw new TrxException("1100","商户提交的交易资料不完整","证件号不合法！");
			// SubMerId must pass DataVerifier.isValidString with length 20; the non-empty test
			// above runs first, so an empty ID reports the earlier 1101 message.
			if(!DataVerifier.isValidString(merchantInfoRequest["SubMerId"].ToString(),20))
				throw new TrxException("1100","商户提交的交易资料不完整","二级商户号不合法！");
		}

		/// <summary> JSON格式的请求报文 </summary>
		protected internal override String RequestJSONMessage {
			get {
				try {
					String orderinfomsg="";
					//增加账户信息,判断账户信息明细的个数，如果为0，则须要额外处理
					if(dic.Count >0){
						orderinfomsg += "\"AccountItems\":";
						orderinfomsg += JSON.WriteDictionarys(dic);
					}
					else {
						// With no account rows the key is still written, as an empty array.
						orderinfomsg += "\"AccountItems\":[]";
					}
					//添加订单明细
					String requestmsg = JSON.WriteDictionary(merchantInfoRequest);
					//增加分隔符","
					requestmsg += ",";
					//附加orderinfomsg
					requestmsg += orderinfomsg;
					//增加"}"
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
