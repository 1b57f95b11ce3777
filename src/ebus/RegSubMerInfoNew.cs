/*
 * Builds a request of type RegisterSubmerchantInfo from merchantInfoRequest, a large flat set of
 * company, certificate, controller, agent and account fields, plus account rows in dic.
 * checkRequest requires six fields to be non-empty and limits CertificateNo length.
 * RequestJSONMessage writes the flat fields, then an AccountItems list, then a closing brace.
 */
using System;
using System.Collections.Generic;

namespace com.solmeren.trustpay.client.ebus {
	/// <summary>
	/// <para>文件名：RegSubMerInfoNew.cs</para>
	/// <para>功能：新版商户备案对外报文</para>
	/// <para>类或方法：RegSubMerInfoNew</para>
	/// </summary>
	public class RegSubMerInfoNew : TrxRequest {
		/// <summary> 子商户</summary>
		public decimal iSumAmount = 0;
		public Dictionary<string,string> merchantInfoRequest = null;
		/// <summary>
		/// Account rows keyed by int, serialized as the AccountItems array.
		/// </summary>
		public Dictionary<int,Dictionary<String,String>> dic {set;get;}
		/// <summary> 构造方法 </summary>
		public RegSubMerInfoNew():base("EBUS") {
			// All fields start empty except TrxType; only the six checked in checkRequest must be
			// filled, and the rest are serialized as given, empty strings included.
			merchantInfoRequest = new Dictionary<string,string>{
				{"SubMerId",""},
				{"IsNewFlag",""},
				{"SubMerContactName",""},//收件人姓名
				{"SubMerContactCert",""},//收件人联系电话
				{"MerMobilePhone",""},//收件人手机号码
				{"SubMerContactMail",""},//收件人联系邮箱
				{"SubMerContactType",""},//超文时送“1”
				//商户入驻附件0001---0008
				{"CompanyName",""},
				{"SubMerName",""},
				{"ServicePhone",""},
				{"Industry",""},
				{"BusinessRange",""},
				{"Address",""},
				{"SubMerType",""},
				{"CompanyCertType",""},
				{"CompanyCertNo",""},
				{"EndCertificateValidity",""},
				{"ContactName",""},
				{"CertificateType",""},
				{"CertificateNo",""},
				{"FrCertEndDate",""},
				{"FrIsController",""},
				{"ControllerName",""},
				{"ControllerCertType",""},
				{"ControllerCertNo",""},
				{"ControllerCertEndDate",""},
				{"FrIsAgent",""},
				{"AgentName",""},
				{"AgentCertType",""},
				{"AgentCertNo",""},
				{"AgentCertEndDate",""},
				{"Account",""},
				{"ReplacedAccount",""},
				{"AccountName",""},
				{"AccountType",""},
				{"BankName",""},
				{"MobilePhone",""},
				{"ApplyService",""},
				{"Remark",""},
				{"Announce",""},
				{"NotifyUrl",""},
				{"SubMerClass", ""},
				{"SubMerchantShortName", ""},
				{"CertificateBegDate", ""},
				{"FrResidence", ""},
				{"ControllerCertBegDate", ""},
				{"ControllerResidence", ""},
				{"AgentCertBegDate", ""},
				{"AgentResidence", ""},

				{"TrxType","RegisterSubmerchantInfo"}};
			dic = new Dictionary<int,Dictionary<String,String>>();
		}
		/// <summary>
		/// 验证方法
		/// </summary>
		protected internal override void checkRequest() {
			// Checks run in order and stop at the first failure; SubMerId is not required here,
			// unlike in RegSubMerchantInfoRequest.
			if(merchantInfoRequest == null)
				throw new TrxException("1101","商户提交的交易资料不合法","商户信息不允许为空");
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
			// After the non-empty test, CertificateNo must also pass DataVerifier.isValidString
			// with ILength.CERTIFICATENO_LEN; this failure uses code 1100 rather than 1101.
			if(!DataVerifier.isValidString(merchantInfoRequest["CertificateNo"].ToString(),ILength.CERTIFICATENO_LEN))
				throw new TrxException("1100","商户提交的交易资料不完整","证件号不合法！");
		}

		/// <summary> JSON格式的请求报文 </summary>
		protected internal override String RequestJSONMessage {
			get {
				try {
					// AccountItems is always written: with no rows it becomes an empty array, so
					// the key is never missing from the message.
					String orderinfomsg="";
					//增加账户信息,判断账户信息明细的个数，如果为0，则须要额外处理
					if(dic.Count >0){
						orderinfomsg += "\"AccountItems\":";
						orderinfomsg += JSON.WriteDictionarys(dic);
					}
					else {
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
