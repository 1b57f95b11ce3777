/*
 * Builds a KPayReq quick-payment request from dicRequest, holding card holder and payment fields,
 * and dicOrder, holding order fields. checkRequest validates only dicOrder, and RequestJSONMessage
 * writes dicRequest followed by an Order object built from dicOrder.
 */
using System;
using System.Collections.Generic;

namespace com.solmeren.trustpay.client.ebus {
	/// <summary>
	/// <para>文件名：QuickPaymentSend.cs</para>
	/// <para>功能：快捷支付发送交易</para>
	/// <para>类或方法：QuickPaymentSend</para>
	/// </summary>
	public class QuickPaymentSend : TrxRequest {
		/// <summary> 订单信息</summary>
		public Dictionary<String,String> dicOrder = null;
		/// <summary> 订单请求</summary>
		public Dictionary<String,String> dicRequest = null;
		/// <summary> 构造方法 </summary>
		public QuickPaymentSend():base("EBUS") {
			dicOrder = new Dictionary<string,string>{
				{"OrderNo",""},
				{"CurrencyCode",""},
				{"OrderAmount",""},
				{"Fee",""},
				{"OrderDate",""},
				{"OrderTime",""}};
			// None of these request fields is checked by checkRequest, so empty values are
			// serialized as they are.
			dicRequest = new Dictionary<string,string>{
				{"AccName",""},
				{"CertificateType",""},
				{"CertificateID",""},
				{"ExpDate",""},
				{"CVV2",""},
				{"VerifyCode",""},
				{"PaymentType",""},
				{"PaymentLinkType",""},
				{"MerchantRemarks",""},
				{"TrxType","KPayReq"}};
		}
		/// <summary>
		/// 验证方法
		/// </summary>
		protected internal override void checkRequest() {
			// dicOrder is a public field and can be replaced with null, which is refused here
			// before any key is read.
			if(dicOrder == null)
				throw new TrxException("1100","商户提交的交易资料不完整","未设定订单信息！");
			if(!DataVerifier.isValidString(dicOrder["OrderNo"].ToString(),ILength.ORDERID_LEN))
				throw new TrxException("1100","商户提交的交易资料不完整","交易编号不合法！");
			// Only currency code "156" is accepted; the empty default fails, so it has to be set.
			if(!dicOrder["CurrencyCode"].ToString().Equals("156"))
				throw new TrxException("1101","商户提交的交易资料不合法","交易币种不合法！");
			// The amount must pass DataVerifier.isValidAmount with 2 as its second argument.
			if(!DataVerifier.isValidAmount(dicOrder["OrderAmount"].ToString(),2))
				throw new TrxException("1100","商户提交的交易资料不完整","订单金额不合法");
			if(!DataVerifier.isValidDate(dicOrder["OrderDate"]))
				throw new TrxException("1100","商户提交的交易资料不完整","订单日期不合法");
			if(!DataVerifier.isValidTime(dicOrder["OrderTime"]))
				throw new TrxException("1100","商户提交的交易资料不完整","订单时间不合法");
		}

		/// <summary> JSON格式的请求报文 </summary>
		protected internal override String RequestJSONMessage {
			get {
				try {
					// Layout: request fields, a comma, "Order": with the order dictionary, then
					// "}}" to close both the order object and the message.
					//添加订单信息
					String ordermsg="\"Order\":";
					ordermsg += JSON.WriteDictionary(dicOrder);

					//增加"}"
					ordermsg = ordermsg==null?"":ordermsg;
					ordermsg = ordermsg + "}}";

					//添加订单明细
					String requestmsg = JSON.WriteDictionary(dicRequest);
					//增加分隔符","
					requestmsg = requestmsg + ",";
					//附加ordermsg
					requestmsg = requestmsg + ordermsg;
					
					return requestmsg;
				}
				catch(Exception ex) {
					// Serialization failures are rethrown as TrxException 1304 keeping the
					// original message.
					throw new TrxException("1304","解压缩交易记录时发生错误",ex.Message);
				}
			}
		}
	}
}
