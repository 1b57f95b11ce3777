/*
 * Builds the request messages for one "EBUS" channel of TrxRequest, one class per transaction
 * kind. Each class holds its fields in string dictionaries that the constructor seeds with empty
 * values and a fixed TrxType. checkRequest rejects missing or malformed values by throwing
 * TrxException code 1101. RequestJSONMessage serializes the dictionaries through the JSON helper,
 * appends closing braces, and turns any failure into TrxException code 1304. ScanPayOrderReq
 * differs from the others: its isValid also deletes keys that do not apply, so its message depends
 * on whether checkRequest ran before RequestJSONMessage was read.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using com.solmeren.trustpay.client;

namespace com.solmeren.trustpay.client.ebus
{
	////////委托付款申请
	public class PayForAnotherApply : TrxRequest
	{
		/// <summary>
		/// Seeds every key the class reads, so the indexer lookups in checkRequest always find an
		/// entry. TrxType is fixed and IsAutoPay defaults to "0". Set values on these existing
		/// keys: if the public field is replaced with a dictionary that lacks one of the checked
		/// keys, the lookup throws KeyNotFoundException instead of TrxException.
		/// </summary>
		public PayForAnotherApply() : base("EBUS")
		{
			payForAnotherApply = new Dictionary<string,string> { {"TrxType", "PayForAnotherApply"},{"OrderNo", ""},{"SubMerId", ""},{"Account", ""},{"AccountName", ""},{"TrxAmount", ""},{"DrawingFlag", ""},{"Remark", ""},{"RecBankNo", ""},{"IsAutoPay", "0"}};
		}
		public Dictionary<string,string> payForAnotherApply = null;

		/// <summary>
		/// Checks only five keys, in this order, so the first missing one decides the message. Only
		/// an exact empty string counts as missing; whitespace passes. DrawingFlag, Remark and
		/// RecBankNo may stay empty.
		/// </summary>
		protected internal override void  checkRequest()
		{
			if (payForAnotherApply["OrderNo"].ToString().Equals(""))
				throw new TrxException("1101", "商户提交的交易资料不合法", "订单号未设定！");

			if (payForAnotherApply["SubMerId"].ToString().Equals(""))
				throw new TrxException("1101", "商户提交的交易资料不合法", "二级商户号未设定！");

			if (payForAnotherApply["Account"].ToString().Equals(""))
				throw new TrxException("1101", "商户提交的交易资料不合法", "入账账户未设定！");

			if (payForAnotherApply["AccountName"].ToString().Equals(""))
				throw new TrxException("1101", "商户提交的交易资料不合法", "入账账户名未设定！");

            if (payForAnotherApply["TrxAmount"].ToString().Equals(""))
                throw new TrxException("1101", "商户提交的交易资料不合法", "交易金额未设定！");
       }

		/// <summary>
		/// Returns the serialized dictionary with one extra closing brace. Nothing here adds an
		/// opening brace, so the string is not balanced by itself, and any change to the brace
		/// count changes what the caller receives.
		/// </summary>
		protected internal override string RequestJSONMessage
		{
			get
			{
				try
				{

					//交易的JSON请求串
					string strReq = JSON.WriteDictionary(payForAnotherApply);
					strReq += "}";
					return strReq;
				}
				catch (System.Exception e)
				{
					// Any exception thrown while serializing is rethrown as code 1304. Only
					// e.Message is carried over; the original exception type and stack are not.
					throw new TrxException("1304", "解压缩交易记录时发生错误", e.Message);
				}
			}
			
		}
	}

		/// <summary>
		/// 扫码支付下单请求
		/// </summary>
		public class ScanPayOrderReq : TrxRequest
		{
			/// <summary>
			/// dicOrder holds the order header, dicRequest the request-level settings, and the two
			/// int-keyed maps hold one inner dictionary per product line and per split-account
			/// line. Only TrxType is preset; isValid rejects the empty defaults of NotifyType,
			/// IsBreakAccount, PayTypeID, CurrencyCode and several others, so the caller must fill
			/// them in.
			/// </summary>
			public ScanPayOrderReq() : base("EBUS")
			{
				dicOrder = new Dictionary<string,string> 
				{
					{"PayTypeID", ""},{"OrderNo", ""},{"ExpiredDate", ""},
					{"OrderAmount", ""},{"SubsidyAmount", ""},{"Fee", ""},
					{"AccountNo", ""},{"CurrencyCode", ""},{"ReceiverAddress", ""},
					{"InstallmentMark", ""},{"InstallmentCode", ""},{"InstallmentNum", ""},
					{"BuyIP", ""},{"OrderDesc", ""},{"OrderURL", ""},
					{"OrderDate", ""},{"OrderTime", ""},{"orderTimeoutDate", ""},
					{"CommodityType", ""},{"TerminalNo", ""}
				};

				dicRequest = new Dictionary<string,string> 
				{
					{"TrxType",  "ScanPayOrderReq"},{"PaymentType", ""},{"PaymentLinkType", ""},
					{"UnionPayLinkType", ""},{"ReceiveAccount", ""},{"ReceiveAccName", ""},
					{"NotifyType", ""},{"ResultNotifyURL", ""},{"MerchantRemarks", ""},
					{"OrderFrom", ""},{"ReceiveMark", ""},{"ReceiveMerchantType", ""},{"IsBreakAccount", ""},
					{"SplitAccTemplate", ""}
				};

				// Each value is one product line. isValid reads its "ProductName" key, so every
				// inner dictionary must contain that key, or the loop throws KeyNotFoundException.
				dic = new Dictionary<int, Dictionary<string,string>>(); //商品明细
			    // Optional. isValid rejects any entries when IsBreakAccount is "0", and
			    // RequestJSONMessage leaves the block out entirely when this map is empty.
			    dicSplitAccInfo = new Dictionary<int, Dictionary<string,string>>(); //分账明细
			}

			//商品明细的 List
            public Dictionary<int, Dictionary<string, string>> dic { get; set; }
			
			/// <summary>
			/// dicOrder为订单信息
			/// </summary>
			public Dictionary<string, string> dicOrder = null;
			

			///<summary>
			/// 前台交易请求
			/// </summary>
			public Dictionary<string, string> dicRequest = null;
            
            /// <summary>
            /// 分账明细
            /// </summary>
            public Dictionary<int, Dictionary<string, string>> dicSplitAccInfo { get; set; }
		

			/// <summary>
			/// isValid signals success with an empty string, so any non-empty result becomes a 1101
			/// exception with the rule's message in square brackets.
			/// </summary>
			protected internal override void  checkRequest()
			{
				string errorMessage = isValid();
				if (errorMessage.Length != 0)
					throw new TrxException("1101", "商户提交的交易资料不合法", "订单信息不合法！[" + errorMessage + "]");
			
			}

			/// <summary>
			/// Applies the rules in a fixed order and returns the first failing message, or "" if
			/// all pass. It also removes keys from dicRequest and dicOrder. Once a key has been
			/// removed, a later call whose inputs take the branch that reads it throws
			/// KeyNotFoundException, so the key must be re-added first.
			/// </summary>
			public virtual string isValid()
			{
				
				// Catches only a caller-assigned null, because the constructor seeds "". An empty
				// URL passes here and is handled by the URL checks below.
				if (dicRequest["ResultNotifyURL"] == null)
				{
					return "未设定支付结果回传网址！";
				}
				// UnionPayLinkType is kept only for the combination PaymentType "6" with
				// PaymentLinkType "2", and must then be "0" or "1". For example, PaymentType "6"
				// with PaymentLinkType "1" takes the else branch and drops the key from the
				// message.
				if (dicRequest["PaymentType"].Equals("6") && dicRequest["PaymentLinkType"].Equals("2"))
				{
					if (!dicRequest["UnionPayLinkType"].Equals("0") && !dicRequest["UnionPayLinkType"].Equals("1"))
						return "银联跨行移动支付接入方式不合法";
				}
				else
				{
					
					// Removing a missing key is harmless, so this branch is safe to reach again on
					// a repeated call.
					dicRequest.Remove("UnionPayLinkType");			
				}				
				

				// The default "" fails here, so NotifyType must always be set to "0" or "1".
				if (!(dicRequest["NotifyType"].Equals("0") || dicRequest["NotifyType"].Equals("1")))
				{
					return "支付通知类型不合法！";
				}

				// Three checks share one message: DataVerifier format, non-empty, then byte
				// length. An empty URL may already fail in isValidURL, depending on that method.
				if (!DataVerifier.isValidURL(dicRequest["ResultNotifyURL"].ToString()))
				{
					return "支付结果回传网址不合法！";
				}
				if(dicRequest["ResultNotifyURL"].ToString().Length==0)
				{
					return "支付结果回传网址不合法！";
				}
				// Measures the byte length produced by SupportClass.ToByteArray, not the character
				// count, so multi-byte characters use up the limit faster than ASCII.
				if(SupportClass.ToByteArray(dicRequest["ResultNotifyURL"].ToString()).Length > ILength.RESULT_NOTIFY_URL_LEN)
				{
					return "支付结果回传网址不合法！";
				}

				// Unlike the URL rule, this one compares the character count against
				// ILength.REMARKS_LEN.
				if (dicRequest["MerchantRemarks"].ToString().Length > ILength.REMARKS_LEN)
				{
				    return "附言长度大于100";
				}

			    // The values are strings, so != compares content. The default "" fails, so
			    // IsBreakAccount must be set explicitly to "0" or "1".
			    if (dicRequest["IsBreakAccount"] != "1" && dicRequest["IsBreakAccount"] != "0")
			    {
			        return "交易是否分账设置异常，必须为：0或1";
			    }

				string PayTypeID = dicOrder["PayTypeID"].ToString();
				
				// Only these four PayTypeID values are accepted. Everything below depends on which
				// group the value falls into: installment-style (DividedPay, PostponePay) or
				// immediate (ImmediatePay, PreAuthPay).
				if (!PayTypeID.Equals("ImmediatePay") && !PayTypeID.Equals("PreAuthPay") && !PayTypeID.Equals("DividedPay") && !PayTypeID.Equals("PostponePay"))
				{
					return "设定交易类型错误";
				}
				
				if (PayTypeID.Equals("DividedPay") || PayTypeID.Equals("PostponePay"))
				{
					// Installment-style orders need InstallmentMark "1", an InstallmentCode of
					// exactly 8 characters, and an InstallmentNum of at most 2 characters that
					// DataVerifier.isValid accepts. For example, "12" passes the length test but
					// "120" fails.
					if (!dicOrder["InstallmentMark"].ToString().Equals("1"))
					{ 
						return "分期标识为空或输入非法";
					}
					// The length test alone already rejects an empty code, since length 0 is not
					// 8.
					if (dicOrder["InstallmentCode"].ToString().Length != 8||string.IsNullOrEmpty(dicOrder["InstallmentCode"].ToString()))
					{
						return "分期代码长度应该为8位";
					}
				    if (!DataVerifier.isValid(dicOrder["InstallmentNum"].ToString()) || dicOrder["InstallmentNum"].ToString().Length > 2)
				    {
					    return "分期期数非有效数字或者长度超过2";
				    }
				}
				else
				{
					
					// For non-installment orders both installment keys are removed, so they are
					// left out of the serialized Order block.
					dicOrder.Remove("InstallmentCode");
					dicOrder.Remove("InstallmentNum");
				}
				

				// Uses the non-short-circuit &, so both sides are always evaluated. Both only read
				// strings, so the result is the same as with &&.
				if ((PayTypeID.Equals("ImmediatePay") || PayTypeID.Equals("PreAuthPay")) & dicOrder["InstallmentMark"].ToString().Equals("1"))
					return "交易类型为直接支付或预授权支付时，分期标识不允许输入为“1”";
				
				// OrderNo is checked against ILength.ORDERID_LEN through DataVerifier. Date and
				// time use separate verifiers, so OrderDate and OrderTime must each match their
				// own format.
				if (!DataVerifier.isValidString(dicOrder["OrderNo"].ToString(), ILength.ORDERID_LEN))
					return "交易编号不合法";
				
				
				if (!DataVerifier.isValidDate(dicOrder["OrderDate"].ToString()))
					return "订单日期不合法";
				if (!DataVerifier.isValidTime(dicOrder["OrderTime"].ToString()))
					return "订单时间不合法";
				
				// CommodityType must be exactly 4 characters; its content is not checked.
				if (!dicOrder["CommodityType"].ToString().Length.Equals(4))
					return "商品种类不合法";
				
				// The amount is checked with DataVerifier.isValidAmount using the argument 2.
				// SubsidyAmount and Fee are not checked here.
				if (!DataVerifier.isValidAmount(dicOrder["OrderAmount"].ToString(), 2))
					return "订单金额不合法";
				// Only the exact string "156" is accepted; any other CurrencyCode is rejected.
				if (!dicOrder["CurrencyCode"].ToString().Equals("156"))
				{
					return "设定交易币种错误";
				}
				//支付账户若输入不能少于10位
				if ((!string.IsNullOrEmpty(dicOrder["AccountNo"])) && dicOrder["AccountNo"].ToString().Length < 10)
				{
					// AccountNo is optional: an empty value skips this rule, while a 9-character
					// value such as "123456789" lands here.
					return "支付账户长度不能少于10位！";
				}
				//检查商品明细
				if (dic.Count == 0)
					return "商品明细为空";
				//商品的个数
				foreach (int key in dic.Keys)
				{
					// Checks only ProductName in each product line; other keys in the inner
					// dictionaries are serialized without validation.
					if (!DataVerifier.isValidString(dic[key]["ProductName"].ToString(), ILength.PRODUCT_NAME_LEN))
						return "产品名称非法";
				}

                //判断请求的分账信息的合法性

			    if (dicRequest["IsBreakAccount"].Equals("0") && !dicSplitAccInfo.Count.Equals(0))
			    {
			        // The reverse case is not checked: IsBreakAccount "1" with no split entries
			        // passes.
			        return "分账标志为0时，不能设置分账信息";
			    }
				// The empty string is the success signal that checkRequest relies on.
				return "";
				
			}
						
			/// <summary>
			/// Builds the dicRequest JSON, then a comma, then the Order, OrderItems and optional
			/// SplitAccInfoItems members, then two closing braces. This output contains only the
			/// keys that isValid left in place.
			/// </summary>
			protected internal override string RequestJSONMessage
			{
				get
				{
					try
					{

						//交易的JSON请求串
						string strReq = "\"Order\":";
						// The Order member is the serialized dicOrder, including any keys isValid
						// has not removed.
						strReq += JSON.WriteDictionary(dicOrder);
                        strReq += ",\"OrderItems\":";
						// WriteDictionarys serializes the int-keyed product map. It is emitted
						// even if empty, though checkRequest rejects an empty map.
						strReq += JSON.WriteDictionarys(dic);

				        //分账明细的接收
                        if (dicSplitAccInfo.Count != 0)
                        {
                            // Added only when split entries exist, so a request without splitting
                            // has no SplitAccInfoItems member at all.
                            strReq += ",\"SplitAccInfoItems\":";
                            strReq += JSON.WriteDictionarys(dicSplitAccInfo);
                        }
						
						// Two closing braces end the tail. Nothing in this method opens them, so
						// keep the count as it is.
						strReq += "}}";
						
						//拼接交易请求
						string strRequest = JSON.WriteDictionary(dicRequest);
					    // The comma joins the serialized dicRequest to the Order tail, so the
					    // request-level keys come first in the output.
					    strRequest += ",";
						strRequest += strReq;

						return strRequest;
					}
					catch (System.Exception e)
					{
						// Wraps every serialization failure as code 1304, keeping only the
						// original message.
						throw new TrxException("1304", "解压缩交易记录时发生错误", e.Message);
					}
				}
				
			}
		}
	////////查询客户经营信息
	public class QueryCustomTransDetail : TrxRequest
	{
		/// <summary>
		/// SubCustomNo, SelType, SDate and EDate are required by checkRequest. Status and OrderNo
		/// are sent even when left empty.
		/// </summary>
		public QueryCustomTransDetail() : base("EBUS")
		{
            merchantInfoRequest = new Dictionary<string, string>
            {
                {   "SubCustomNo",""}, 
                {   "SelType",""}, 
                {   "SDate", ""}, 
                {   "EDate",""}, 
                {   "Status",""}, 
                {   "OrderNo",""},
                {  "TrxType",  "QueryCustomTransDetail"  } 
            };
            dic = new Dictionary<int, Dictionary<string, string>>();
		}
        //账户信息
        public Dictionary<int, Dictionary<string, string>> dic { get; set; }
        public decimal iSumAmount = 0;
        //信息录入
		public Dictionary<string,string> merchantInfoRequest = null;

		/// <summary>
		/// Checks for a null dictionary first, then for empty required values in a fixed order.
		/// Only exact "" is rejected; date formats are not validated here.
		/// </summary>
		protected internal override void  checkRequest()
		{
            if (merchantInfoRequest == null)
            {
                throw new TrxException("1101", "商户提交的交易资料不合法", "请求信息不允许为空");
            }
            if (merchantInfoRequest["SubCustomNo"].ToString().Equals(""))
				throw new TrxException("1101", "商户提交的交易资料不合法", "二级客户编号未设定！");

            if (merchantInfoRequest["SelType"].ToString().Equals(""))
                throw new TrxException("1101", "商户提交的交易资料不合法", "交易类型未设定！");

            if (merchantInfoRequest["SDate"].ToString().Equals(""))
                throw new TrxException("1101", "商户提交的交易资料不合法", "开始日期未设定！"); 

            if (merchantInfoRequest["EDate"].ToString().Equals(""))
                throw new TrxException("1101", "商户提交的交易资料不合法", "结束日期未设定！");
		}

		/// <summary>
		/// Serializes the single dictionary and appends one closing brace, the same pattern the
		/// other single-dictionary requests use.
		/// </summary>
		protected internal override string RequestJSONMessage
		{
			get
			{
				try
				{
				    //客户信息的JSON请求串

					string strReq = JSON.WriteDictionary(merchantInfoRequest);
					strReq += "}";
			        return strReq;
					
				}
				catch (System.Exception e)
				{
					throw new TrxException("1304", "解压缩交易记录时发生错误", e.Message);
				}
			}			
		}
	}//class

	////////查询客户信息
	public class QueryCustomInfo : TrxRequest
	{
		/// <summary>
		/// Carries a single business key, SubCustomId, which is the only value checkRequest
		/// requires.
		/// </summary>
		public QueryCustomInfo() : base("EBUS")
		{
            merchantInfoRequest = new Dictionary<string, string>
            {
                {   "SubCustomId", ""},
                {  "TrxType",  "QueryCustomInfo"  } 
            };
            dic = new Dictionary<int, Dictionary<string, string>>();
		}
        //账户信息
        public Dictionary<int, Dictionary<string, string>> dic { get; set; }
        public decimal iSumAmount = 0;
        //信息录入
		public Dictionary<string,string> merchantInfoRequest = null;

		/// <summary>
		/// A null dictionary is reported as 1101 rather than as a NullReferenceException from the
		/// lookup below.
		/// </summary>
		protected internal override void  checkRequest()
		{
            if (merchantInfoRequest == null)
            {
                throw new TrxException("1101", "商户提交的交易资料不合法", "请求信息不允许为空");
            }
            if (merchantInfoRequest["SubCustomId"].ToString().Equals(""))
				throw new TrxException("1101", "商户提交的交易资料不合法", "二级客户编号未设定！");
		}

		protected internal override string RequestJSONMessage
		{
			get
			{
				try
				{
				    //客户信息的JSON请求串
					string strReq = JSON.WriteDictionary(merchantInfoRequest);
					strReq += "}";
			        return strReq;
					
				}
				catch (System.Exception e)
				{
					throw new TrxException("1304", "解压缩交易记录时发生错误", e.Message);
				}
			}			
		}
	}//class

	////////查询客户余额信息
	public class QueryCustomAccDetail : TrxRequest
	{
		/// <summary>
		/// JrnNo and NumEntryRec are optional. SubCustomNo and AccDate are required, and AccDate is
		/// only tested for being non-empty.
		/// </summary>
		public QueryCustomAccDetail() : base("EBUS")
		{
            merchantInfoRequest = new Dictionary<string, string>
            {
                {   "SubCustomNo",""}, 
                {   "AccDate", ""}, 
                {   "JrnNo", ""}, 
                {   "NumEntryRec",""},
                {  "TrxType",  "QueryCustomAccDetail"  } 
            };
            dic = new Dictionary<int, Dictionary<string, string>>();
		}
        //账户信息
        public Dictionary<int, Dictionary<string, string>> dic { get; set; }
        public decimal iSumAmount = 0;
        //信息录入
		public Dictionary<string,string> merchantInfoRequest = null;

		/// <summary>
		/// Both required keys are tested in order, so a request missing both reports the customer
		/// number first.
		/// </summary>
		protected internal override void  checkRequest()
		{
            if (merchantInfoRequest == null)
            {
                throw new TrxException("1101", "商户提交的交易资料不合法", "请求信息不允许为空");
            }
            if (merchantInfoRequest["SubCustomNo"].ToString().Equals(""))
				throw new TrxException("1101", "商户提交的交易资料不合法", "二级客户号未设定！");

            if (merchantInfoRequest["AccDate"].ToString().Equals(""))
                throw new TrxException("1101", "商户提交的交易资料不合法", "会计日期未设定！"); 
		}

		protected internal override string RequestJSONMessage
		{
			get
			{
				try
				{
				    //客户信息的JSON请求串
					string strReq = JSON.WriteDictionary(merchantInfoRequest);
					strReq += "}";
					return strReq;
					
				}
				catch (System.Exception e)
				{
					throw new TrxException("1304", "解压缩交易记录时发生错误", e.Message);
				}
			}			
		}
	}//class

    ////////二级客户注册
    public class RegSubCustomerInfo : TrxRequest
    {
        /// <summary>
        /// Seeds twenty-two business keys plus TrxType. checkRequest requires thirteen of them;
        /// CompanyCertType, SubMerId, NotifyUrl, SerialNo and the other remaining keys are sent
        /// even if empty.
        /// </summary>
        public RegSubCustomerInfo()
            : base("EBUS")
        {
            merchantInfoRequest = new Dictionary<string, string>
            {
                {  "BankName", ""},
                {   "Account", ""}, 
                {   "CompanyCertType", ""}, 
                {   "Address", ""}, 
                {   "SubMerType", ""}, 
                {   "SubMerSort", ""}, 
                {   "Announce",""}, 
                {   "SubMerName",""}, 
                {   "CertificateNo",""}, 
                {   "AccountType",""}, 
                {   "MobilePhone",""}, 
                {   "CompanyCertNo",""}, 
                {   "Remark",""}, 
                {   "CertificateType",""}, 
                {   "CompanyName",""}, 
                {   "SubMerId",""}, 
                {   "NotifyUrl",""}, 
                {   "MerMobilePhone",""}, 
                {   "ContactName",""}, 
                {   "AccountName",""},
                {   "SerialNo",""},
                {   "ReplacedAccount",""},
                {  "TrxType",  "RegSubCustomerInfo"  } 
            };
            dic = new Dictionary<int, Dictionary<string, string>>();
        }
        //账户信息
        public Dictionary<int, Dictionary<string, string>> dic { get; set; }
        public decimal iSumAmount = 0;
        //信息录入
        public Dictionary<string, string> merchantInfoRequest = null;

        /// <summary>
        /// Each required field has its own message and only the first missing one is reported, so
        /// fixing one field can expose the next.
        /// </summary>
        protected internal override void checkRequest()
        {
            if (merchantInfoRequest == null)
            {
                throw new TrxException("1101", "商户提交的交易资料不合法", "请求信息不允许为空");
            }
            if (merchantInfoRequest["SubMerName"].ToString().Equals(""))
                throw new TrxException("1101", "商户提交的交易资料不合法", "二级客户名称未设定！");
            if (merchantInfoRequest["SubMerType"].ToString().Equals(""))
                throw new TrxException("1101", "商户提交的交易资料不合法", "二级客户类型未设定！");
            if (merchantInfoRequest["SubMerSort"].ToString().Equals(""))
                throw new TrxException("1101", "商户提交的交易资料不合法", "二级客户种类未设定！");
            if (merchantInfoRequest["ContactName"].ToString().Equals(""))
                throw new TrxException("1101", "商户提交的交易资料不合法", "法人/经营者姓名未设定！");
            if (merchantInfoRequest["CertificateType"].ToString().Equals(""))
                throw new TrxException("1101", "商户提交的交易资料不合法", "法人/经营者证件类型未设定！");
            if (merchantInfoRequest["CertificateNo"].ToString().Equals(""))
                throw new TrxException("1101", "商户提交的交易资料不合法", "法人/经营者证件编号未设定！");
            if (merchantInfoRequest["Account"].ToString().Equals(""))
                throw new TrxException("1101", "商户提交的交易资料不合法", "银行账号未设定！");
            if (merchantInfoRequest["AccountName"].ToString().Equals(""))
                throw new TrxException("1101", "商户提交的交易资料不合法", "银行账户户名未设定！");
            if (merchantInfoRequest["BankName"].ToString().Equals(""))
                throw new TrxException("1101", "商户提交的交易资料不合法", "开户银行名称未设定！");
            if (merchantInfoRequest["MobilePhone"].ToString().Equals(""))
                throw new TrxException("1101", "商户提交的交易资料不合法", "银行预留手机号未设定！"); 
            if (merchantInfoRequest["AccountType"].ToString().Equals(""))
                throw new TrxException("1101", "商户提交的交易资料不合法", "账户类型未设定！");
            if (merchantInfoRequest["Address"].ToString().Equals(""))
                throw new TrxException("1101", "商户提交的交易资料不合法", "地址未设定！"); 
            if (merchantInfoRequest["Announce"].ToString().Equals(""))
                throw new TrxException("1101", "商户提交的交易资料不合法", "声明已签署三方协议未设定！"); 
        }

        protected internal override string RequestJSONMessage
        {
            get
            {
                try
                {
                    
                    //客户信息的JSON请求串

                    string strReq = JSON.WriteDictionary(merchantInfoRequest);
                    strReq += "}";
                    return strReq;

                }
                catch (System.Exception e)
                {
                    throw new TrxException("1304", "解压缩交易记录时发生错误", e.Message);
                }
            }
        }
    }//class
    
    ////////查询二级客户审核状态
    public class QrySubCustomReviewStatus : TrxRequest
    {
        /// <summary>
        /// Both SubCustomNo and SerialNo must be set for this query to pass checkRequest.
        /// </summary>
        public QrySubCustomReviewStatus()
            : base("EBUS")
        {
            merchantInfoRequest = new Dictionary<string, string>
            {
                {   "SubCustomNo",""}, 
                {   "SerialNo", ""}, 
                {  "TrxType",  "QrySubCustomReviewStatus"  } 
            };
            dic = new Dictionary<int, Dictionary<string, string>>();
        }
        //账户信息
        public Dictionary<int, Dictionary<string, string>> dic { get; set; }
        public decimal iSumAmount = 0;
        //信息录入
        public Dictionary<string, string> merchantInfoRequest = null;

        /// <summary>
        /// The null check precedes the indexer reads, so an unset dictionary gives a 1101 error
        /// instead of a crash.
        /// </summary>
        protected internal override void checkRequest()
        {
            if (merchantInfoRequest == null)
            {
                throw new TrxException("1101", "商户提交的交易资料不合法", "请求信息不允许为空");
            }
            if (merchantInfoRequest["SubCustomNo"].ToString().Equals(""))
                throw new TrxException("1101", "商户提交的交易资料不合法", "二级客户编号未设定！");

            if (merchantInfoRequest["SerialNo"].ToString().Equals(""))
                throw new TrxException("1101", "商户提交的交易资料不合法", "申请单号未设定！");

        }

        protected internal override string RequestJSONMessage
        {
            get
            {
                try
                {
                    //客户信息的JSON请求串
                    string strReq = JSON.WriteDictionary(merchantInfoRequest);
                    strReq += "}";

                    return strReq;

                }
                catch (System.Exception e)
                {
                    throw new TrxException("1304", "解压缩交易记录时发生错误", e.Message);
                }
            }
        }
    }//class


    ////////二级客户的终端号和收款账户绑定注册
    public class RegSubMerEndInfo : TrxRequest
    {
        /// <summary>
        /// SubMerchantNo, MerchantNo and the other device fields not named in checkRequest are
        /// optional. The account list goes in dic, not in merchantInfoRequest.
        /// </summary>
        public RegSubMerEndInfo()
            : base("EBUS")
        {
            merchantInfoRequest = new Dictionary<string, string>
            {
                {   "SubMerchantNo", ""},
                {   "MerchantNo", ""},
                {   "DeviceSource", ""},
                {   "DeviceType", ""}, 
                {   "DeviceSeqId", ""}, 
                {   "DeviceManufacturer", ""}, 
                {   "DeviceModel", ""}, 
                {   "EnablePosition",""}, 
                {   "DeviceAddress",""}, 
                {   "DeviceLongitude",""}, 
                {   "DeviceLatitude",""}, 
                {   "DeviceState",""}, 
                {   "ShopName",""},
                {  "TrxType",  "RegSubMerEndInfo"  }
            };
            dic = new Dictionary<int, Dictionary<string, string>>();
        }
        //账户信息
        public Dictionary<int, Dictionary<string, string>> dic { get; set; }
        public decimal iSumAmount = 0;
        //信息录入
        public Dictionary<string, string> merchantInfoRequest = null;

        /// <summary>
        /// Requires only the five device fields named below, all as non-empty strings; longitude
        /// and latitude are not range-checked.
        /// </summary>
        protected internal override void checkRequest()
        {
            if (merchantInfoRequest == null)
            {
                throw new TrxException("1101", "商户提交的交易资料不合法", "商户信息不允许为空");
            }

            if (merchantInfoRequest["DeviceSource"].ToString().Equals(""))
                throw new TrxException("1101", "商户提交的交易资料不合法", "终端来源不允许为空！");
            if (merchantInfoRequest["DeviceType"].ToString().Equals(""))
                throw new TrxException("1101", "商户提交的交易资料不合法", "终端类型不允许为空！");
            if (merchantInfoRequest["DeviceAddress"].ToString().Equals(""))
                throw new TrxException("1101", "商户提交的交易资料不合法", "终端布放地址不允许为空！");
            if (merchantInfoRequest["DeviceLongitude"].ToString().Equals(""))
                throw new TrxException("1101", "商户提交的交易资料不合法", "终端位置经度不允许为空！");
            if (merchantInfoRequest["DeviceLatitude"].ToString().Equals(""))
                throw new TrxException("1101", "商户提交的交易资料不合法", "终端位置纬度不允许为空！");
        }

        /// <summary>
        /// Output is the merchant dictionary JSON, a comma, then an AccountItems member, then one
        /// closing brace. AccountItems is always present: serialized from dic, or an empty array
        /// when dic has no entries.
        /// </summary>
        protected internal override string RequestJSONMessage
        {
            get
            {
                try
                {
                    string strRequest = "";
                    // With at least one entry, dic is serialized through WriteDictionarys, the
                    // same helper ScanPayOrderReq uses for its item lists.
                    if (dic.Count>0)
                    {
                        strRequest += "\"AccountItems\":";
                        strRequest += JSON.WriteDictionarys(dic);
                    }
                    else 
                    {
                        // Writes the empty array literal directly, so the member exists even with
                        // no accounts.
                        strRequest += "\"AccountItems\":[]";
                    }

                    //客户信息的JSON请求串
                    string strReq = JSON.WriteDictionary(merchantInfoRequest);
                    // The comma separates the serialized dictionary from the AccountItems member,
                    // which relies on the dictionary JSON ending without a closing brace.
                    strReq += ",";
                    strReq += strRequest;
                    strReq += "}";

                    return strReq;
                }
                catch (System.Exception e)
                {
                    throw new TrxException("1304", "解压缩交易记录时发生错误", e.Message);
                }
            }
        }
    }//class

	////////查询清分文件同步
	public class SettleQuery : TrxRequest
	{
		/// <summary>
		/// DataOfClearance is the only business key and starts empty, so it must be set before
		/// checkRequest.
		/// </summary>
		public SettleQuery() : base("EBUS")
		{     
			dicRequest = new Dictionary<string,string> 
			{
				{"DataOfClearance", ""}, {"TrxType", "SettleQuery"}
			};
		}
		//前台交易
		public Dictionary<string,string> dicRequest = null;


		protected internal override void  checkRequest()
		{
			
			// Uses isValidDateNew rather than the isValidDate used for orders, so the accepted
			// date format may differ from OrderDate's. There is no null check on dicRequest before
			// the lookup.
			if (!DataVerifier.isValidDateNew(dicRequest["DataOfClearance"].ToString()))
				throw new TrxException("1101", "商户提交的交易资料不合法", "对账日期不合法！");
				      
		}

		protected internal override string RequestJSONMessage
		{
			get
			{
				try
				{

					//交易的JSON请求串
					string strRequest = JSON.WriteDictionary(dicRequest);
					strRequest += "}";
					
					return strRequest;
				}
				catch (System.Exception e)
				{
					throw new TrxException("1304", "解压缩交易记录时发生错误", e.Message);
				}
			}
			
		}
	}//class

    ////////圈存/圈提类接口 FRC2型
    public class TransferRefund : TrxRequest
    {
        /// <summary>
        /// Has the same fields and checks as PlatSubCustomPay below, under its own TrxType.
        /// </summary>
        public TransferRefund()
            : base("EBUS")
        {
            // TrxType is fixed to "TransferRefund"; the other keys start empty, and Remark may
            // stay empty.
            merchantInfoRequest = new Dictionary<string, string>
            {
                {   "OrderNo", ""},
                {   "PlatSubCustomNo", ""}, 
                {   "PlatSubMerchantNo", ""}, 
                {   "Amount", ""}, 
                {   "Remark", ""},
               {   "TrxType", "TransferRefund"  }
            };
            dic = new Dictionary<int, Dictionary<string, string>>();
        }
        //账户信息
        public Dictionary<int, Dictionary<string, string>> dic { get; set; }
        public decimal iSumAmount = 0;
        //信息录入
        public Dictionary<string, string> merchantInfoRequest = null;

        /// <summary>
        /// Amount is only tested for being non-empty; its numeric format is not checked here.
        /// </summary>
        protected internal override void checkRequest()
        {
            if (merchantInfoRequest == null)
            {
                throw new TrxException("1101", "商户提交的交易资料不合法", "请求信息不允许为空");
            }
            if (merchantInfoRequest["OrderNo"].ToString().Equals(""))
                throw new TrxException("1101", "商户提交的交易资料不合法", "交易流水号未设定！");

            if (merchantInfoRequest["PlatSubCustomNo"].ToString().Equals(""))
                throw new TrxException("1101", "商户提交的交易资料不合法", "转出方二级客户编号未设定！");

            if (merchantInfoRequest["PlatSubMerchantNo"].ToString().Equals(""))
                throw new TrxException("1101", "商户提交的交易资料不合法", "转入方二级商户编号未设定！");

            if (merchantInfoRequest["Amount"].ToString().Equals(""))
                throw new TrxException("1101", "商户提交的交易资料不合法", "交易金额未设定！"); 
        }

        protected internal override string RequestJSONMessage
        {
            get
            {
                try
                {
                    
                    //交易的JSON请求串
                    string strReq = JSON.WriteDictionary(merchantInfoRequest);
                    strReq += "}";
                    return strReq;

                }
                catch (System.Exception e)
                {
                    throw new TrxException("1304", "解压缩交易记录时发生错误", e.Message);
                }
            }
        }
    }//class


    ////////电子账户入账类接口
    public class PlatSubCustomPay : TrxRequest
    {
        /// <summary>
        /// Has the same fields and checks as TransferRefund.
        /// </summary>
        public PlatSubCustomPay()
            : base("EBUS")
        {
            // TrxType "PlatSubCustomPay" is the only value that tells this message apart from a
            // TransferRefund message.
            merchantInfoRequest = new Dictionary<string, string>
            {
                {   "OrderNo", ""},
            {   "PlatSubCustomNo", ""}, 
            {   "PlatSubMerchantNo", ""}, 
                {   "Amount", ""}, 
                {   "Remark", ""},
               {   "TrxType", "PlatSubCustomPay"  }
            };
            dic = new Dictionary<int, Dictionary<string, string>>();
        }
        //账户信息
        public Dictionary<int, Dictionary<string, string>> dic { get; set; }
        public decimal iSumAmount = 0;
        //信息录入
        public Dictionary<string, string> merchantInfoRequest = null;

        /// <summary>
        /// The same four required keys, in the same order, with the same messages as
        /// TransferRefund.
        /// </summary>
        protected internal override void checkRequest()
        {
            if (merchantInfoRequest == null)
            {
                throw new TrxException("1101", "商户提交的交易资料不合法", "请求信息不允许为空");
            }
            if (merchantInfoRequest["OrderNo"].ToString().Equals(""))
                throw new TrxException("1101", "商户提交的交易资料不合法", "交易流水号未设定！");

            if (merchantInfoRequest["PlatSubCustomNo"].ToString().Equals(""))
                throw new TrxException("1101", "商户提交的交易资料不合法", "转出方二级客户编号未设定！");

            if (merchantInfoRequest["PlatSubMerchantNo"].ToString().Equals(""))
                throw new TrxException("1101", "商户提交的交易资料不合法", "转入方二级商户编号未设定！");

            if (merchantInfoRequest["Amount"].ToString().Equals(""))
                throw new TrxException("1101", "商户提交的交易资料不合法", "交易金额未设定！"); 
        }

        protected internal override string RequestJSONMessage
        {
            get
            {
                try
                {
                    
                    //交易的JSON请求串
                    string strReq = JSON.WriteDictionary(merchantInfoRequest);
                    strReq += "}";
                    return strReq;

                }
                catch (System.Exception e)
                {
                    throw new TrxException("1304", "解压缩交易记录时发生错误", e.Message);
                }
            }
        }
    }//class

    /// <summary>
    /// 实时注册申请结果查询接口
    /// </summary>
    public class QueryRealTimeRegister : TrxRequest
    {
        /// <summary>
        /// All three business keys start empty, and checkRequest requires all three.
        /// </summary>
        public QueryRealTimeRegister()
            : base("EBUS")
        {
            merchantInfoRequest = new Dictionary<string, string>
            {
                {"RequestNo",""},
                {"OrderNo",""},
                {"SubMerchantNo",""},
                {  "TrxType",  "QueryRealTimeRegister"  } 
            };
            dic = new Dictionary<int, Dictionary<string, string>>();
        }
        //账户信息
        public Dictionary<int, Dictionary<string, string>> dic { get; set; }
        public decimal iSumAmount = 0;
        //信息录入
        public Dictionary<string, string> merchantInfoRequest = null;

        /// <summary>
        /// Tests RequestNo, OrderNo, then SubMerchantNo, reporting only the first that is empty.
        /// </summary>
        protected internal override void checkRequest()
        {
            if (merchantInfoRequest == null)
            {
                throw new TrxException("1101", "商户提交的交易资料不合法", "请求信息不允许为空");
            }
            if (merchantInfoRequest["RequestNo"].ToString().Equals(""))
                throw new TrxException("1101", "商户提交的交易资料不合法", "请求流水号未设定！");

            if (merchantInfoRequest["OrderNo"].ToString().Equals(""))
                throw new TrxException("1101", "商户提交的交易资料不合法", "交易编号未设定！");

            if (merchantInfoRequest["SubMerchantNo"].ToString().Equals(""))
                throw new TrxException("1101", "商户提交的交易资料不合法", "二级商户号未设定！");
        }

        protected internal override string RequestJSONMessage
        {
            get
            {
                try
                {
                    //客户信息的JSON请求串
                    string strReq = JSON.WriteDictionary(merchantInfoRequest);
                    strReq += "}";

                    return strReq;
                }
                catch (System.Exception e)
                {
                    throw new TrxException("1304", "解压缩交易记录时发生错误", e.Message);
                }
            }
        }
    }//class

    /// <summary>
    /// 第三方确认交易流水接口
    /// </summary>
    public class ThirdConfirmTranslog : TrxRequest
    {
        public ThirdConfirmTranslog() : base("EBUS")
        {
            // SplitAccInfoItems is a plain string value here, not an int-keyed map as in
            // ScanPayOrderReq, so it is serialized as a single dictionary entry.
            merchantInfoRequest = new Dictionary<string, string>
            {
               { "OrderNo",""},
                {"BatchNo",""},
               { "Remark",""},
               { "SplitMerchantID",""},
               { "SplitAmount",""},
               { "SplitAccInfoItems",""},
               { "TrxType",  "ThirdConfirmTranslog"  } 
            };
            dic = new Dictionary<int, Dictionary<string, string>>();
        }
        //账户信息
        public Dictionary<int, Dictionary<string, string>> dic { get; set; }
        public decimal iSumAmount = 0;
        //信息录入
        public Dictionary<string, string> merchantInfoRequest = null;

        /// <summary>
        /// Only OrderNo and BatchNo are required. The split merchant, amount and items may stay
        /// empty and are sent as they are.
        /// </summary>
        protected internal override void checkRequest()
        {
            if (merchantInfoRequest == null)
            {
                throw new TrxException("1101", "商户提交的交易资料不合法", "请求信息不允许为空");
            }
            if (merchantInfoRequest["OrderNo"].ToString().Equals(""))
                throw new TrxException("1101", "商户提交的交易资料不合法", "原订单编号未设定！");

            if (merchantInfoRequest["BatchNo"].ToString().Equals(""))
                throw new TrxException("1101", "商户提交的交易资料不合法", "流水号未设定！"); 
        }

        protected internal override string RequestJSONMessage
        {
            get
            {
                try
                {
                    //客户信息的JSON请求串
                    string strReq = JSON.WriteDictionary(merchantInfoRequest);
                    strReq += "}";

                    return strReq;
                }
                catch (System.Exception e)
                {
                    throw new TrxException("1304", "解压缩交易记录时发生错误", e.Message);
                }
            }
        }
    }//class

    /// <summary>
    /// 内转结果查询接口
    /// </summary>
    public class QueryInternalTransfer : TrxRequest
    {
        /// <summary>
        /// TransferNo is the only business key and is required by checkRequest.
        /// </summary>
        public QueryInternalTransfer()
            : base("EBUS")
        {
            merchantInfoRequest = new Dictionary<string, string>
            {
                {"TransferNo",""},
                {  "TrxType",  "QueryInternalTransfer"  } 
            };
            dic = new Dictionary<int, Dictionary<string, string>>();
        }
        //账户信息
        public Dictionary<int, Dictionary<string, string>> dic { get; set; }
        public decimal iSumAmount = 0;
        //信息录入
        public Dictionary<string, string> merchantInfoRequest = null;

        /// <summary>
        /// Rejects a null dictionary, then an empty TransferNo, each with code 1101.
        /// </summary>
        protected internal override void checkRequest()
        {
            if (merchantInfoRequest == null)
            {
                throw new TrxException("1101", "商户提交的交易资料不合法", "请求信息不允许为空");
            }
            if (merchantInfoRequest["TransferNo"].ToString().Equals(""))
                throw new TrxException("1101", "商户提交的交易资料不合法", "内转请求流水号未设定！");
        }

        protected internal override string RequestJSONMessage
        {
            get
            {
                try
                {
                    //客户信息的JSON请求串
                    string strReq = JSON.WriteDictionary(merchantInfoRequest);
                    strReq += "}";

                    return strReq;
                }
                catch (System.Exception e)
                {
                    throw new TrxException("1304", "解压缩交易记录时发生错误", e.Message);
                }
            }
        }
    }//class
}
