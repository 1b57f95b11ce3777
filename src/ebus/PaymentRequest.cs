/*
 * Builds a PayReq payment request from request fields in dicRequest, order fields in dicOrder,
 * order items in dic and optional split-account rows in dicSplitAccInfo. checkRequest runs
 * isValid, which returns the first failing rule as text or an empty string on success, and turns
 * any text into TrxException 1101. isValid also removes keys that do not apply to the chosen
 * payment and installment type, so the serialized message depends on whether validation ran first.
 */
using System;
using System.Collections.Generic;

namespace com.solmeren.trustpay.client.ebus {
	/// <summary>
	/// <para>文件名：PaymentRequest.cs</para>
	/// <para>功能：发送交易类型请求对象 </para>
	/// <para>类或方法：PaymentRequest</para>
	/// </summary>
	public class PaymentRequest : TrxRequest {
		/// <summary> 商品信息</summary>
		public Dictionary<string,string> dicOrder = null;
		/// <summary> 交易请求</summary>
		public Dictionary<String,String> dicRequest = null;
		/// <summary>
		/// Order items keyed by int; isValid requires at least one entry and a ProductName key in
		/// each.
		/// </summary>
		public Dictionary<int,Dictionary<String,String>> dic {set;get;}
		/// <summary> 构造方法 </summary>
		public PaymentRequest():base("EBUS") {
			dicOrder = new Dictionary<string,string>{
				{"PayTypeID",""},
				{"OrderNo",""},
				{"ExpiredDate",""},
				{"OrderAmount",""},
				{"SubsidyAmount",""},
				{"Fee",""},
				{"AccountNo",""},
				{"CurrencyCode",""},
				{"ReceiverAddress",""},
				{"InstallmentMark",""},
				{"InstallmentCode",""},
				{"InstallmentNum",""},
				{"BuyIP",""},
				{"OrderDesc",""},
				{"OrderURL",""},
				{"OrderDate",""},
				{"OrderTime",""},
			   	{"orderTimeoutDate",""},
				{"CommodityType",""}};
			// Request fields start empty except TrxType; NotifyType and IsBreakAccount must be set
			// to "0" or "1", since the empty defaults fail isValid.
			dicRequest = new Dictionary<string,string>{
				{"TrxType","PayReq"},
				{"PaymentType",""},
				{"PaymentLinkType",""},
				{"UnionPayLinkType",""},
				{"ReceiveAccount",""},
				{"ReceiveAccName",""},
				{"NotifyType",""},
				{"ResultNotifyURL",""},
				{"MerchantRemarks",""},
				{"OrderFrom",""},
				{"ReceiveMark",""},
				{"ReceiveMerchantType",""},
				{"IsBreakAccount",""},
				{"SplitAccTemplate",""}
			};
			dic = new Dictionary<int,Dictionary<String,String>>();
			dicSplitAccInfo = new Dictionary<int,Dictionary<String,String>>();
		}

		/// <summary>
		/// Split-account rows, refused by isValid when IsBreakAccount is "0".
		/// </summary>
		public Dictionary<int,Dictionary<String,String>> dicSplitAccInfo {set;get;}

		protected internal override void checkRequest() {
			String fieldInvalid = isValid();
			// The isValid text is wrapped in square brackets inside the exception's detail
			// message.
			if(fieldInvalid.Length != 0)
				throw new TrxException("1101","商户提交的交易资料不合法","订单信息不合法！[" + fieldInvalid + "]");
		}

		/// <summary>
		/// 检查信息
		/// </summary>
		/// <returns></returns>
		public virtual String isValid() {
			// Only a null URL fails here; the empty default passes this test and is refused by the
			// later URL checks.
			if(dicRequest["ResultNotifyURL"]==null) return "未设定支付结果回传网址！";
			else {
				//当PaymentType为6时，PaymentLinkType必送“2”，UnionPayLinkType必送0或1
				if(dicRequest["PaymentType"].Equals("6") && dicRequest["PaymentLinkType"].Equals("2")) {
					// UnionPayLinkType is kept only for PaymentType "6" with PaymentLinkType "2",
					// where it must be "0" or "1"; in every other case the key is removed from
					// dicRequest, so it is absent from the message and a later read through the
					// indexer throws KeyNotFoundException.
					if(!dicRequest["UnionPayLinkType"].Equals("0") && !dicRequest["UnionPayLinkType"].Equals("1"))
						return "银联跨行移动支付接入方式不合法";
				} else {
					//当PaymentType非6时，所有的移动支付相关字段都为空或者默认值为0，例如接入方式为“0”
					dicRequest.Remove("UnionPayLinkType");
				}
				if(!dicRequest["NotifyType"].Equals("0") && !dicRequest["NotifyType"].Equals("1"))
					return "支付通知类型不合法！";
				else if(!DataVerifier.isValidURL(dicRequest["ResultNotifyURL"].ToString()))//网店对支付结果回传网址验证
					return "支付结果回传网址不合法！";
				else if(dicRequest["ResultNotifyURL"].ToString().Length==0)
					return "支付结果回传网址不合法！";
				else if(SupportClass.ToByteArray(dicRequest["ResultNotifyURL"].ToString()).Length>ILength.RESULT_NOTIFY_URL_LEN)
					return "支付结果回传网址不合法！";
				else if(dicRequest["MerchantRemarks"].ToString().Length>ILength.REMARKS_LEN){
					return "附言长度大于100";
				}else if(dicRequest["IsBreakAccount"] != "1" && dicRequest["IsBreakAccount"] != "0"){
					return "交易是否分账设置异常，必须为：0或1";
				}
				// PayTypeID must be one of four values; DividedPay and PostponePay need
				// installment data, while the other two must not carry InstallmentMark "1".
				String PayTypeID = dicOrder["PayTypeID"].ToString();
				if(!PayTypeID.Equals("ImmediatePay") 
					&& !PayTypeID.Equals("PreAuthPay")
					&& !PayTypeID.Equals("DividedPay")
					&& !PayTypeID.Equals("PostponePay"))
					return "设定交易类型错误";
				else {
					//分期支付或延期支付时必须输入分期信息
					if(PayTypeID.Equals("DividedPay") || PayTypeID.Equals("PostponePay")){
						if(!dicOrder["InstallmentMark"].ToString().Equals("1")){
							return "分期标识为空或输入非法";
						}
						// The code must be exactly 8 characters, so an empty code also fails the
						// length test.
						if(dicOrder["InstallmentCode"].ToString().Length != 8 || string.IsNullOrEmpty(dicOrder["InstallmentCode"].ToString())){
							return "分期代码长度应该为8位";
						}
						// InstallmentNum must pass DataVerifier.isValid and be at most two
						// characters: "12" passes the length test, "123" fails.
						if(!DataVerifier.isValid(dicOrder["InstallmentNum"].ToString()) || dicOrder["InstallmentNum"].ToString().Length > 2){
							return "分期期数非有效数字或者长度超过2";
						}
					} else {
						// For ImmediatePay and PreAuthPay the installment code and count are
						// dropped from dicOrder; switching PayTypeID to DividedPay afterwards
						// needs these keys added back, since that branch reads them.
						dicOrder.Remove("InstallmentCode");
						dicOrder.Remove("InstallmentNum");
					}

					// The remaining checks return at the first failure; AccountNo is optional, but
					// a non-empty value shorter than 10 characters, such as a 9-digit number, is
					// refused.
					if((PayTypeID.Equals("ImmediatePay")||PayTypeID.Equals("PreAuthPay")) & dicOrder["InstallmentMark"].ToString().Equals("1"))
						return "交易类型为直接支付或预授权支付时，分期标识不允许输入为“1”";
					else if(!DataVerifier.isValidString(dicOrder["OrderNo"].ToString(),ILength.ORDERID_LEN))
						return "交易编号不合法";
					else if(!DataVerifier.isValidDate(dicOrder["OrderDate"].ToString()))
						return "订单日期不合法";
					else if(!DataVerifier.isValidTime(dicOrder["OrderTime"].ToString()))
						return "订单时间不合法";
					else if(!(dicOrder["CommodityType"].ToString().Length==4))
						return "商品种类不合法";
					else if(!DataVerifier.isValidAmount(dicOrder["OrderAmount"].ToString(),2))
						return "订单金额不合法";
					else if(dicOrder["CurrencyCode"].ToString()!="156")
						return "设定交易币种错误";
					else if (!string.IsNullOrEmpty(dicOrder["AccountNo"]) && dicOrder["AccountNo"].ToString().Length<10)
						return "支付账户长度不能少于10位！";
					else if(dic.Count == 0)
						return "商品明细为空";
					else {
						foreach(int i in dic.Keys) {
							//判断商品明细中的产品名称是否符合商品名称标准
							if(!DataVerifier.isValidString(dic[i]["ProductName"].ToString(),ILength.PRODUCT_NAME_LEN))
								return "产品名称非法";
						}
						// IsBreakAccount "1" with no split rows passes; "0" with any split row
						// fails.
						if("0".Equals(dicRequest["IsBreakAccount"]) && !dicSplitAccInfo.Count.Equals(0)){
							return "分账标志为0时，不能设置分账信息";
						}else
							return ""; //当所有订单信息验证通过后返回“”
					}
				}
			}
		}

		/// <summary> JSON格式的请求报文 </summary>
		protected internal override String RequestJSONMessage {
			get {
				try {
					// Layout: request fields, then "Order" holding the order dictionary, then
					// "OrderItems", then an optional "SplitAccInfoItems", then "}}".
					//添加订单信息
					String orderinfomsg="\"Order\":";
					// dicOrder is written as it stands, so keys removed by isValid do not appear.
					orderinfomsg += JSON.WriteDictionary(dicOrder);
					//商品明细入报文
					orderinfomsg += ",\"OrderItems\":";
					orderinfomsg += JSON.WriteDictionarys(dic);
					//分账信息入报文
					if(dicSplitAccInfo.Count != 0) {
						orderinfomsg += ",\"SplitAccInfoItems\":";
						orderinfomsg += JSON.WriteDictionarys(dicSplitAccInfo);
					}
					//增加"}"
					orderinfomsg += "}}";

					//添加订单明细
					String requestmsg = JSON.WriteDictionary(dicRequest);
					//增加分隔符","
					requestmsg+= ",";
					//附加orderinfomsg
					requestmsg+= orderinfomsg;
					return requestmsg;
				}
				catch(Exception ex) {
					throw new TrxException("1304","解压缩交易记录时发生错误",ex.Message);
				}
			}
		}
	}
}
