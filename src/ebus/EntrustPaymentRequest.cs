/*
 * Builds an EntrustPay request under a signed entrust agreement. Order fields go in dicRequest and
 * optional split-account lines in dicSplitAccInfo. checkRequest validates date, time, order
 * number, agreement number, currency, amount and split flag in that order, throwing on the first
 * failure. RequestJSONMessage writes the request fields, appends SplitAccInfoItems only when lines
 * exist, and closes the object.
 */
namespace com.solmeren.trustpay.client.ebus
{
    using System;
    using System.Collections.Generic;
    using com.solmeren.trustpay.client;

    public class EntrustPaymentRequest : TrxRequest
    {
        //分账信息
        public Dictionary<int, Dictionary<string, string>> dicSplitAccInfo { get; set; }

        //商户提交的请求信息
        public Dictionary<string, string> dicRequest = null;

        public EntrustPaymentRequest()
            : base("EBUS")
        {
            // Every key starts empty except TrxType; fields that checkRequest does not read, such
            // as CardNo, Fee or Scene, go out as set.
            dicRequest = new Dictionary<string, string>(
            ) {
            {"TrxType", "EntrustPay"}, 
            {"OrderDate", ""},
             {"OrderTime", ""}, 
              {"OrderNo", ""},
               {"EntrustSignNo", ""},
                {"CardNo", ""},
                 {"CurrencyCode", ""},
                  {"Amount", ""},
                   {"Fee", ""},
                    {"PaymentLinkType", ""},
               {"BusinessCode", ""},
             {"BuyIP", ""},
             {"ReceiveAccount", ""},
              {"ReceiveAccName", ""},
               {"ReceiverAddress", ""},
           {"MerchantRemarks", ""},
         {"IsBreakAccount", ""},
         {"Scene", ""}
        };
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

            // EntrustSignNo goes through isValidString with no length argument, unlike OrderNo
            // above.
            if (!DataVerifier.isValidString(dicRequest["EntrustSignNo"].ToString()))
                throw new TrxException("1100", "商户提交的交易资料不合法", "签约协议号不合法");

            // Only the currency code 156 is accepted.
            if (!dicRequest["CurrencyCode"].ToString().Equals("156"))
                throw new TrxException("1100", "商户提交的交易资料不合法", "账单币种不合法");

            if (!DataVerifier.isValidAmount(dicRequest["Amount"].ToString(), 2))
                throw new TrxException("1100", "商户提交的交易资料不合法", "账单金额不合法");

             //分账标志和分帐信息检验
            if (dicRequest["IsBreakAccount"] != "1" && dicRequest["IsBreakAccount"] != "0")
                throw new TrxException("1101", "商户提交的交易资料不合法", "交易是否分账设置异常，必须为：0或1");
         }

        protected internal override string RequestJSONMessage
        {
            get
            {
                try
                {
                    string requestJSON = JSON.WriteDictionary(dicRequest);
                    // splitJSON always ends with the closing brace, so with no split lines the
                    // output is the request members followed by a brace.
                    string splitJSON = "";
                    if (dicSplitAccInfo.Count != 0)
                    {
                        splitJSON += ",\"SplitAccInfoItems\":";
                        splitJSON += JSON.WriteDictionarys(dicSplitAccInfo);
                    }
                    splitJSON += "}";
                    requestJSON += splitJSON;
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
