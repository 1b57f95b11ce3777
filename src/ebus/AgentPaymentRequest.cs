/*
 * Assembles an AgentPay request from three collections: flat order fields in dicRequest, numbered
 * product lines in dic and optional split-account lines in dicSplitAccInfo. checkRequest validates
 * the order fields and then calls isValid for the product lines. It also removes the installment
 * keys from dicRequest when no installment is requested, so it must run before RequestJSONMessage
 * for those keys to be left out of the message. RequestJSONMessage writes dicRequest's members,
 * then OrderItems and, when present, SplitAccInfoItems, and closes the object.
 */
namespace com.solmeren.trustpay.client.ebus
{
    using System;
    using System.Collections.Generic;
    using com.solmeren.trustpay.client;

    public class AgentPaymentRequest : TrxRequest
    {
        //商户设定的交易内容
        public Dictionary<int, Dictionary<string, string>> dic { get; set; }
        //分账信息
        public Dictionary<int, Dictionary<string, string>> dicSplitAccInfo { get; set; }

        //商户提交的请求信息
        public Dictionary<string, string> dicRequest = null;

        public AgentPaymentRequest()
            : base("EBUS")
        {
            // Every key read by checkRequest exists with an empty value so lookups cannot miss;
            // callers overwrite the values, and TrxType is fixed to AgentPay.
            dicRequest = new Dictionary<string, string>(
            ) {
            {"OrderDate", ""}, 
             {"OrderTime", ""},
              {"OrderNo", ""},
               {"AgentSignNo", ""},
                {"CardNo", ""},
                 {"CurrencyCode", ""},
                  {"Amount", ""},
           {"SubsidyAmount", ""},    
               {"ReceiverAddress", ""}, 
                  {"Fee", ""},
                   {"CertificateNo", ""}, //证件号码
               {"InstallmentMark", ""}, //分期标识
             {"InstallmentCode", ""},
           {"InstallmentNum", ""},
         {"CommodityType", ""},
         {"PaymentLinkType", ""},
       {"BuyIP", ""},
     {"ExpiredDate", ""},
     {"ReceiveAccount", ""},
    {"ReceiveAccName", ""},
   {"MerchantRemarks", ""},
  {"IsBreakAccount", ""},//分账标识   
{"SplitAccTemplate", ""}, //分账模板号      
                   {"TrxType", "AgentPay"}
        };
            // Keys of dic and dicSplitAccInfo are caller-chosen integers; each value is the field
            // map of one line.
            dic = new Dictionary<int, Dictionary<string, string>>();
            dicSplitAccInfo = new Dictionary<int, Dictionary<string, string>>();
        }

        protected internal override void checkRequest()
        {
            if (!DataVerifier.isValidDate(dicRequest["OrderDate"].ToString()))
                throw new TrxException("1101", "商户提交的交易资料不合法", "订单日期格式不正确");
            if (!DataVerifier.isValidTime(dicRequest["OrderTime"].ToString()))
                throw new TrxException("1101", "商户提交的交易资料不合法", "订单时间格式不正确");
            if (!DataVerifier.isValidString(dicRequest["OrderNo"].ToString(), ILength.ORDERID_LEN))
                throw new TrxException("1100", "商户提交的交易资料不合法", "交易编号不合法");

            if (!DataVerifier.isValidString(dicRequest["AgentSignNo"].ToString()))
                throw new TrxException("1100", "商户提交的交易资料不合法", "签约协议号不合法");

            // Only the currency code 156 passes; any other value, the empty default included,
            // throws.
            if (!dicRequest["CurrencyCode"].ToString().Equals("156"))
                throw new TrxException("1100", "商户提交的交易资料不合法", "账单币种不合法");

            // Amount must pass isValidAmount with 2 as its second argument; the CommodityType
            // check that follows requires exactly four characters, so the empty default fails it.
            if (!DataVerifier.isValidAmount(dicRequest["Amount"].ToString(), 2))
                throw new TrxException("1100", "商户提交的交易资料不合法", "账单金额不合法");

            //商品种类验证
            if (!(dicRequest["CommodityType"].ToString().Length == 4))
                throw new TrxException("1100", "商户提交的交易资料不合法", "商品种类不合法");

            //分期标志限制
            if (!dicRequest["InstallmentMark"].ToString().Equals("1") && !dicRequest["InstallmentMark"].ToString().Equals("0") && !string.IsNullOrEmpty(dicRequest["InstallmentMark"].ToString()))
                throw new TrxException("1101", "商户提交的交易资料不合法", "分期标识为空或输入非法");

            // By this point InstallmentMark is "1", "0" or empty. Only "1" requires an
            // eight-character InstallmentCode and an InstallmentNum that passes isValid with at
            // most two characters; e.g. "12" passes the length test and "120" fails it.
            if (!string.IsNullOrEmpty(dicRequest["InstallmentMark"].ToString()) && dicRequest["InstallmentMark"].ToString().Equals("1"))
            {
                if (!(dicRequest["InstallmentCode"].ToString().Length == 8))
                {
                    throw new TrxException("1101", "商户提交的交易资料不合法", "分期代码长度应该为8位");
                }
                if (!DataVerifier.isValid(dicRequest["InstallmentNum"].ToString()) || dicRequest["InstallmentNum"].ToString().Length > 2)
                {
                    throw new TrxException("1101", "商户提交的交易资料不合法", "分期期数非有效数字或者长度超过2");
                }
            }
            else
            {
                // For "0" or empty, both installment keys are removed from dicRequest, so they are
                // absent from the message text.
                dicRequest.Remove("InstallmentCode");
                dicRequest.Remove("InstallmentNum");
            }

            //分账标志和分帐信息检验
            if (dicRequest["IsBreakAccount"] != "1" && dicRequest["IsBreakAccount"] != "0")
            {
                // IsBreakAccount has no usable default: the empty initial value throws here, so
                // callers must set "0" or "1".
                throw new TrxException("1101", "商户提交的交易资料不合法", "交易是否分账设置异常，必须为：0或1");
            }

            // isValid runs last and reports only the first problem it finds, inside the square
            // brackets of the thrown message.
            String strErrInfo = isValid();
            if (strErrInfo.Length != 0)
                throw new TrxException("1101", "商户提交的交易资料不合法", "订单信息不合法！["+strErrInfo+ "]");

        }

        /// <summary>
        /// Returns an empty string when every product line is acceptable, otherwise the first error
        /// text. Each line must hold a ProductName key, or the indexer throws KeyNotFoundException.
        /// It is virtual, so a subclass can change what checkRequest accepts.
        /// </summary>
        public virtual string isValid()
        {
            if (dic.Count == 0)
                return "商品明细为空";

            foreach (int k in dic.Keys)
            {
                if (!DataVerifier.isValidString(dic[k]["ProductName"], ILength.PRODUCT_NAME_LEN))
                    return "产品名称不合法";
            }

            return "";
        }

        protected internal override string RequestJSONMessage
        {
            get
            {
                try
                {
                    string itemsJSON = "\"OrderItems\":";
                    itemsJSON += JSON.WriteDictionarys(dic);

                    // SplitAccInfoItems is written only when at least one split line exists, so an
                    // empty dictionary leaves the member out entirely.
                    if (dicSplitAccInfo.Count != 0)
                    {
                        itemsJSON += ",\"SplitAccInfoItems\":";
                        itemsJSON += JSON.WriteDictionarys(dicSplitAccInfo);
                    }

                    itemsJSON += "}";


                    // dicRequest's members come first and a comma joins the item members, giving:
                    // order members, comma, OrderItems, optional SplitAccInfoItems, closing brace.
                    String requestJSON = JSON.WriteDictionary(dicRequest);
                    requestJSON += ",";
                    requestJSON += itemsJSON;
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
