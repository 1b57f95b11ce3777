/*
 * Builds an AliPayOrderReq request for the ALI_ payment types. Data sits in four collections:
 * dicRequest for request-level fields, dicOrder for the order, dic for numbered product lines and
 * dicSplitAccInfo for optional split-account lines. checkRequest delegates to isValid, which walks
 * a fixed chain of checks and returns the first error text. RequestJSONMessage nests the order and
 * its lines under an Order member inside the request object.
 */
namespace com.solmeren.trustpay.client.ebus
{
    using System;
    using System.Collections.Generic;
    using com.solmeren.trustpay.client;

    public class AlipayRequest : TrxRequest
    {
        //商户设定的交易内容
        public Dictionary<int, Dictionary<string, string>> dic { get; set; }
        //分账信息
        public Dictionary<int, Dictionary<string, string>> dicSplitAccInfo { get; set; }

        // 订单信息
        public Dictionary<string, string> dicOrder = null;

        //商户提交的请求信息
        public Dictionary<string, string> dicRequest = null;

        public AlipayRequest()
            : base("EBUS")
        {
            // Order keys start empty. TIMEOUT_EXPRESS is not among them, so for ALI_PC, ALI_WAP
            // and ALI_APP the caller must add it before validation.
            dicOrder = new Dictionary<string, string>(){
                 {"PayTypeID", ""},//交易类型
                 {"OrderNo", ""}, //交易编号
                {"ExpiredDate", ""}, //订单有效日期               
            {"PAYED_RETURN_URL", ""}, //支付结果回传网址       
            {"OrderAmount", ""},   //订单金额       
            {"SubsidyAmount", ""}, //补贴金额
            {"Fee", ""},   //手续费       
            {"AccountNo", ""},    //支付账户        
            {"CurrencyCode", ""}, //交易币种
            {"ReceiverAddress", ""}, //账单地址
            {"InstallmentMark", ""},//分期标识  
            {"InstallmentCode", ""}, //分期代码        
            {"InstallmentNum", ""}, //分期期数        
            {"BuyIP", ""},  //服务器IP地址     
            {"OrderDesc", ""},   //商品描述
            {"OrderDate", ""},   //订单日期        
            {"OrderTime", ""},   //订单时间        
            {"orderTimeoutDate", ""}, //订单超时日期
            {"TerminalNo", ""}  //受理终端号
             };
            // TrxType is fixed and the other request-level keys start empty, so NotifyType,
            // IsBreakAccount and CommodityType fail validation until they are set.
            dicRequest = new Dictionary<string, string>(
            ){
            {"CommodityType", ""}, //商品种类
            {"TrxType", "AliPayOrderReq"},  //交易类型        
                 {"PaymentType", ""}, //支付类型
                 {"PaymentLinkType", ""}, //交易接入类型
                 {"ReceiveAccount", ""}, //收款账号            
                 {"ReceiveAccName", ""}, //收款账户名        
                 {"NotifyType", ""}, //通知类型        
                 {"ResultNotifyURL", ""},   //结果通知网址    
                 {"MerchantRemarks", ""},   //附言      
                 {"IsBreakAccount", ""},//分账标识   
                 {"SplitAccTemplate", ""}, //分账模板号
                 {"LimitPay", ""}, //支付方式
        };
            dic = new Dictionary<int, Dictionary<string, string>>();
            dicSplitAccInfo = new Dictionary<int, Dictionary<string, string>>();
        }

        protected internal override void checkRequest()
        {
            String strErrInfo = isValid();
            if (strErrInfo.Length != 0)
                throw new TrxException("1101", "商户提交的交易资料不合法", "订单信息不合法！[" + strErrInfo + "]");
        }

        public virtual String isValid()
        {
            // Request-level fields are checked first, in an else-if chain: notify type, callback
            // URL (format, non-empty, byte length), remarks length, split flag and commodity type.
            // The first failure returns its message.
            if (!dicRequest["NotifyType"].Equals("0") && !dicRequest["NotifyType"].Equals("1"))
                return "支付通知类型不合法！";

            //支付结果回传网址验证
            else if (!DataVerifier.isValidURL(dicRequest["ResultNotifyURL"].ToString()))
                return "支付结果回传网址不合法！";

            else if (dicRequest["ResultNotifyURL"].ToString().Length == 0)
                return "支付结果回传网址不合法！";
            //支付结果回传网址长度验证
            else if (SupportClass.ToByteArray(dicRequest["ResultNotifyURL"].ToString()).Length > ILength.RESULT_NOTIFY_URL_LEN)
                return "支付结果回传网址不合法！";

                //附言长度验证
            else if (dicRequest["MerchantRemarks"].ToString().Length > ILength.REMARKS_LEN)
            {
                // The remarks limit is ILength.REMARKS_LEN characters; unlike the URL check, which
                // measures the bytes from SupportClass.ToByteArray, this one uses string length.
                return "附言长度大于100";
            }
            //分账标志和分帐信息检验
            else if (dicRequest["IsBreakAccount"] != "1" && dicRequest["IsBreakAccount"] != "0")
            {
                // Only "0" or "1" reach the order checks, so an unset IsBreakAccount stops
                // validation here.
                return "交易是否分账设置异常，必须为：0或1";
            }


            else if (!(dicRequest["CommodityType"].ToString().Length == 4))
                return "商品种类不合法";

            else
            {
                // PayTypeID must be one of the six ALI_ values listed below; any other value,
                // empty included, returns an error before the order fields are read.
                string PayTypeID = dicOrder["PayTypeID"].ToString();
                if (!PayTypeID.Equals("ALI_PC")
                    && !PayTypeID.Equals("ALI_WAP") && !PayTypeID.Equals("ALI_APP")
                     && !PayTypeID.Equals("ALI_PRECREATE") //扫码支付模式
                      && !PayTypeID.Equals("ALI_CREATE")
                       && !PayTypeID.Equals("ALI_PAY"))
                    return "设定交易类型错误"; 

               
                //分期标志限制
                if (PayTypeID.Equals("DividedPay"))
                {
                    if (!dicOrder["InstallmentMark"].ToString().Equals("1"))
                    {
                        return "分期标识为空或输入非法";
                    }
                    if (dicOrder["InstallmentCode"].ToString().Length != 8 || String.IsNullOrEmpty(dicOrder["InstallmentCode"].ToString()))
                    { 
                        return "分期代码长度应该为8位";

                    }
                    if (!DataVerifier.isValid(dicOrder["InstallmentNum"].ToString()) || (dicOrder["InstallmentNum"].ToString()).Length > 2)
                    {
                        return "分期期数非有效数字或者长度超过2";
                    }
                }
                else
                { 
                }

                // From here an else-if chain checks order number, date, time, amount, currency,
                // account, timeout and product lines in that order. AccountNo may be empty, but
                // when given it needs at least ten characters, and TIMEOUT_EXPRESS is required
                // only for ALI_PC, ALI_WAP and ALI_APP.
                if ((PayTypeID.Equals("ImmediatePay") || PayTypeID.Equals("PreAuthPay")) & (dicOrder["InstallmentMark"].ToString().Equals("1")))
                    return "交易类型为直接支付或预授权支付时，分期标识不允许输入为“1”";
                else if (!DataVerifier.isValidString(dicOrder["OrderNo"].ToString(), ILength.ORDERID_LEN))
                    return "交易编号不合法";
                else if (!DataVerifier.isValidDate(dicOrder["OrderDate"].ToString()))
                    return "订单日期不合法";
                else if (!DataVerifier.isValidTime(dicOrder["OrderTime"].ToString()))
                    return "订单时间不合法";

                else if (!DataVerifier.isValidAmount(dicOrder["OrderAmount"].ToString(), 2))
                {
                    return "订单金额不合法";

                }
                else if (dicOrder["CurrencyCode"].ToString() != "156")
                    return "设定交易币种错误";
                else if (!string.IsNullOrEmpty(dicOrder["AccountNo"]) && dicOrder["AccountNo"].ToString().Length < 10)
                    return "支付账户长度不能少于10位！";

                else if ((!dicOrder.ContainsKey("TIMEOUT_EXPRESS") || String.IsNullOrEmpty(dicOrder["TIMEOUT_EXPRESS"])) && (PayTypeID.Equals("ALI_PC") || PayTypeID.Equals("ALI_WAP") || PayTypeID.Equals("ALI_APP")))
                    return "timeout_express字段必须设定";
                else if (dic.Count == 0)
                    return "商品明细为空";

                // Reached only when dic has at least one line; each line needs a ProductName key,
                // or the indexer throws.
                foreach (int k in dic.Keys)
                {

                    // Each product name must pass isValidString within ILength.PRODUCT_NAME_LEN.
                    if (!DataVerifier.isValidString(dic[k]["ProductName"].ToString(), ILength.PRODUCT_NAME_LEN))
                        return "产品名称非法";
                }

                // With IsBreakAccount "0" no split lines may exist; with "1" the code here does
                // not demand any.
                if ("0".Equals(dicRequest["IsBreakAccount"]) && !dicSplitAccInfo.Count.Equals(0))
                {
                    return "分账标志为0时，不能设置分账信息";
                }

                //判断二级商户编号不能重复
                Dictionary<string, string> hashMerSplitInfo = new Dictionary<string, string>();
                // Duplicate SplitMerchantID values are caught by collecting IDs as dictionary
                // keys; e.g. lines with IDs A, B, A fail on the third. Each line needs
                // SplitMerchantID and SplitAmount keys, or the lookups throw.
                foreach(Dictionary<string, string> temp in this.dicSplitAccInfo.Values)
                {
                    if (hashMerSplitInfo.ContainsKey(temp["SplitMerchantID"]))
                    {
                        return  "二级商户编号不能重复";
                    }

                    hashMerSplitInfo.Add(temp["SplitMerchantID"], temp["SplitAmount"]);
              
                }
           
                // An empty string means valid; checkRequest treats any non-empty result as an
                // error.
                return "";
            }
        }

        protected internal override string RequestJSONMessage
        {
            get
            {
                try
                {
                    // The Order member holds dicOrder's fields followed by OrderItems and the
                    // optional SplitAccInfoItems.
                    string orderJSON = "\"Order\":";
                    orderJSON += JSON.WriteDictionary(dicOrder);
                    orderJSON += ",\"OrderItems\":";
                    orderJSON += JSON.WriteDictionarys(dic);

                    if (dicSplitAccInfo.Count != 0)
                        { 
                        orderJSON += ",\"SplitAccInfoItems\":";
                        orderJSON += JSON.WriteDictionarys(dicSplitAccInfo);
                    }

                    // The two braces close the Order object and then the outer request object.
                    orderJSON += "}}";

                    // Request fields come first, then a comma and the Order member, giving:
                    // request members, Order:{order members, items}}.
                    string requestJSON = JSON.WriteDictionary(dicRequest);
                    requestJSON += ",";
                    requestJSON += orderJSON;
                    return requestJSON;
                }
                catch (Exception e)
                {
                    // Any failure while writing is rethrown as TrxException code 1304 with the
                    // inner message.
                    throw new TrxException("1304", "解压缩交易记录时发生错误", e.Message);
                }
            }
        }
    }

}
