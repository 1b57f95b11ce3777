/*
 * Builds a UnifiedOrderReq message from request-level settings in dicRequest and order fields in
 * dicOrder. It also takes int-keyed lists of product lines in dic and split-account entries in
 * dicSplitAccInfo, plus optional H5 scene data in dicH5SceneInfo. checkRequest calls isValid,
 * which walks the fields in a fixed order and returns the first reason as text, or "" when
 * everything passes. RequestJSONMessage writes the request fields first, then nests the order, its
 * items and the optional parts under "Order".
 */
namespace com.solmeren.trustpay.client.ebus
{
	using JSON = com.solmeren.trustpay.client.JSON;
	using DataVerifier = com.solmeren.trustpay.client.DataVerifier;
	using TrxException = com.solmeren.trustpay.client.TrxException;
	using TrxRequest = com.solmeren.trustpay.client.TrxRequest;
	/// <summary> 统一下单请求报文</summary>
	public  class UnifiedPaymentRequest:TrxRequest
	{
		/// <summary>
		/// Holds the product lines. At least one is required, and each must contain a ProductName
		/// key, or the indexer in isValid throws KeyNotFoundException.
		/// </summary>
		public System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<string, string>> dic { get; set; }
		/// <summary>
		/// Each entry needs SplitMerchantID and SplitAmount keys, because isValid reads both.
		/// </summary>
		public System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<string, string>> dicSplitAccInfo { get; set; }
		public System.Collections.Generic.Dictionary<string, string> dicOrder = null;
		public System.Collections.Generic.Dictionary<string, string> dicH5SceneInfo = null;
		public System.Collections.Generic.Dictionary<string, string> dicRequest = null;
		public UnifiedPaymentRequest():base("EBUS")
		{
			dicOrder = new System.Collections.Generic.Dictionary<string, string>();
			dicOrder["PayTypeID"] = "";
			dicOrder["OrderNo"] = "";
			dicOrder["ExpiredDate"] = "";
			dicOrder["OrderAmount"] = "";
			dicOrder["SubsidyAmount"] = "";
			dicOrder["Fee"] = "";
			dicOrder["AccountNo"] = "";
			dicOrder["CurrencyCode"] = "";
			dicOrder["ReceiverAddress"] = "";
			dicOrder["InstallmentMark"] = "";
			dicOrder["InstallmentCode"] = "";
			dicOrder["InstallmentNum"] = "";
			dicOrder["BuyIP"] = "";
			dicOrder["OrderDesc"] = "";
			dicOrder["OrderDate"] = "";
			dicOrder["OrderTime"] = "";
			dicOrder["orderTimeoutDate"] = "";
			dicOrder["TerminalNo"] = "";			
			dicRequest = new System.Collections.Generic.Dictionary<string, string>();
			dicRequest["TrxType"] = "UnifiedOrderReq";
			dicRequest["PaymentType"] = "";
			dicRequest["PaymentLinkType"] = "";
			dicRequest["ReceiveAccount"] = "";
			dicRequest["ReceiveAccName"] = "";
			dicRequest["NotifyType"] = "";
			dicRequest["ResultNotifyURL"] = "";
			dicRequest["MerchantRemarks"] = "";
			dicRequest["IsBreakAccount"] = "";
			dicRequest["SplitAccTemplate"] = "";
			dicRequest["LimitPay"] = "";
			dicRequest["CommodityType"] = "";			
			dic = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<string, string>>();
			dicSplitAccInfo = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<string, string>>();
			dicH5SceneInfo = new System.Collections.Generic.Dictionary<string, string>();
		}
		
		/// <summary> 交易请求包检查 </summary>
		protected internal override void  checkRequest()
		{
			string s = this.isValid();
			if (s.Length != 0)
				throw new TrxException("1101", "商户提交的交易资料不合法", "订单信息不合法！[" + s + "]");
		}
		
		public virtual string isValid()
		{
			// The checks stop at the first failure. They cover the notify type, then the callback
			// URL (format, non-empty, and byte length against ILength.RESULT_NOTIFY_URL_LEN via
			// SupportClass.ToByteArray), then remarks length in characters against
			// ILength.REMARKS_LEN, then the split flag.
			if (!dicRequest["NotifyType"].Equals("0") && !dicRequest["NotifyType"].Equals("1"))
				return "支付通知类型不合法！";
			else if (!(DataVerifier.isValidURL(dicRequest["ResultNotifyURL"].ToString())))
				return "支付结果回传网址不合法！";
			else if (dicRequest["ResultNotifyURL"].ToString().Length == 0)
				return "支付结果回传网址不合法！";
			else if (SupportClass.ToByteArray(dicRequest["ResultNotifyURL"].ToString()).Length > ILength.RESULT_NOTIFY_URL_LEN)
				return "支付结果回传网址不合法！";
			else if (dicRequest["MerchantRemarks"].ToString().Length > ILength.REMARKS_LEN)
			{
					return "附言长度大于100";
			}
			else if(dicRequest["IsBreakAccount"] != "1" && dicRequest["IsBreakAccount"] != "0")
			{
				// Only exactly "0" or "1" pass, because C# string != compares content.
				return "交易是否分账设置异常，必须为：0或1";
			}

			// PayTypeID is read only after every request-level check has passed.
			System.String PayTypeID = dicOrder["PayTypeID"].ToString();
			// The match is exact and case-sensitive, so "jsapi" is rejected.
			if (!PayTypeID.Equals("JSAPI") && !PayTypeID.Equals("NATIVE") && !PayTypeID.Equals("APP") && !PayTypeID.Equals("MICROPAY") && !PayTypeID.Equals("MWEB"))
				return "设定交易类型错误";
			else
			{
				 
				 if (PayTypeID.Equals("JSAPI")) 
				{
					 // Only JSAPI requires AccountNo; other types may leave it empty.
					 if (dicOrder["AccountNo"] == null || dicOrder["AccountNo"].ToString().Equals(""))
					{
						return "指定支付账户为空";
					}				 
				 }
				 
				if (PayTypeID.Equals("DividedPay"))
				{
					if (!dicOrder["InstallmentMark"].ToString().Equals("1"))
					{
						return "分期标识为空或输入非法";
					}
					if (dicOrder["InstallmentCode"].ToString().Length != 8 || string.IsNullOrEmpty(dicOrder["InstallmentCode"].ToString()))
					{
						return "分期代码长度应该为8位";
					}
					if (!DataVerifier.isValid(dicOrder["InstallmentNum"].ToString()) || dicOrder["InstallmentNum"].ToString().Length > 2)
					{
						return "分期期数非有效数字或者长度超过2";
					}
				}
				else{}
				
				// The order fields are checked in this sequence: order number against
				// ILength.ORDERID_LEN, date, time, then CommodityType of exactly four characters.
				// After those come the amount with the argument 2 and a CurrencyCode that must
				// equal "156".
				if ((PayTypeID.Equals("ImmediatePay") || PayTypeID.Equals("PreAuthPay")) & dicOrder["InstallmentMark"].ToString().Equals("1"))
					return "交易类型为直接支付或预授权支付时，分期标识不允许输入为“1”";
				else if (!(DataVerifier.isValidString(dicOrder["OrderNo"].ToString(), ILength.ORDERID_LEN)))
					return "交易编号不合法";
				else if (!(DataVerifier.isValidDate(dicOrder["OrderDate"].ToString())))
					return "订单日期不合法";
				else if (!(DataVerifier.isValidTime(dicOrder["OrderTime"].ToString())))
					return "订单时间不合法";
				else if (!(dicRequest["CommodityType"].ToString().Length == 4))	
					return "商品种类不合法";
				else if (!(DataVerifier.isValidAmount(dicOrder["OrderAmount"].ToString(), 2)))
					return "订单金额不合法";
				else if (!(dicOrder["CurrencyCode"].ToString().Equals("156")))
					return "设定交易币种错误";
				else if(!string.IsNullOrEmpty(dicOrder["AccountNo"]) && dicOrder["AccountNo"].Length < 10)
				{
					// AccountNo is optional, but a given value needs at least 10 characters:
					// "123456789" fails, "1234567890" passes.
					return "支付账户长度不能少于10位！";
				}				
					
				else if (dic.Count == 0)
					return "商品明细为空";
				else
				{
					foreach (int i in dic.Keys)
					{
						// Each name is checked against ILength.PRODUCT_NAME_LEN, and the first bad
						// one ends validation.
						if (!(DataVerifier.isValidString(dic[i]["ProductName"].ToString(), ILength.PRODUCT_NAME_LEN)))
							return "产品名称非法";
					} 
					// A flag of "0" with any split entries is rejected; a flag of "1" with no
					// entries passes.
					if(this.dicRequest["IsBreakAccount"].Equals("0") && !this.dicSplitAccInfo.Count.Equals(0))
					 {
						return "分账标志为0时，不能设置分账信息";
					 }
					else
					{ 
					// The keys are the split merchant IDs seen so far. For example, if two entries
					// both use "M1", the second returns the duplicate message.
					System.Collections.Generic.Dictionary<string, string> tempSplitMerchantIDs = new System.Collections.Generic.Dictionary<string, string>(); 
					 foreach(System.Collections.Generic.Dictionary<string, string> splitAccInfo in this.dicSplitAccInfo.Values)
					 {
					  if(tempSplitMerchantIDs.ContainsKey(splitAccInfo["SplitMerchantID"]))
					   {
						return "二级商户编号不能重复";
					   }
						 tempSplitMerchantIDs.Add(splitAccInfo["SplitMerchantID"],splitAccInfo["SplitAmount"]);
					 }//foreach
					return "";
					
					}
				}
			} 
		}
		
		protected internal override string RequestJSONMessage
		{
			get
			{
				try
				{
					// Traced from the concatenation, the result is {request fields,"Order":{order
					// fields,"OrderItems":...,"SplitAccInfoItems":...,"H5SceneInfo":{...}}}. The
					// split and H5 parts therefore sit inside Order.
					var orderinfomsg = "\"Order\":";
					orderinfomsg += JSON.WriteDictionary(dicOrder);
					orderinfomsg += ",\"OrderItems\":";
					// OrderItems is always written; the two optional parts below are left out when
					// their dictionaries are empty.
					orderinfomsg += JSON.WriteDictionarys(dic);
					if (dicSplitAccInfo.Count != 0) 
					{
					orderinfomsg += ",\"SplitAccInfoItems\":";
					orderinfomsg += JSON.WriteDictionarys(dicSplitAccInfo); 
					}
					if (dicH5SceneInfo.Count != 0) 
					{
					orderinfomsg += ",\"H5SceneInfo\":";
					orderinfomsg += JSON.WriteDictionary(dicH5SceneInfo);
					// This brace closes the H5SceneInfo object.
					orderinfomsg += "}";
					}
					// The first brace closes Order and the second closes the whole message.
					orderinfomsg += "}}";
					
					var objstr = JSON.WriteDictionary(dicRequest);
					// The comma joins the request fields to the Order key inside the same outer
					// object.
					objstr += ",";
					objstr += orderinfomsg;
					return objstr;
				}
				catch(System.Exception ex)
				{
					// Serialisation errors become TrxException 1304.
					throw new TrxException("1304", "解压缩交易记录时发生错误", ex.Message);
				}
			}
			
		}
	}
}
