/*
 * Builds an EBUS ABCQRPayReq request. dicRequest holds transaction-level settings, dicOrder the
 * order, dic the item rows, and dicSplitAccInfo optional split-account rows. checkRequest runs
 * isValid, which returns the first failing rule as a message, or an empty string when all pass.
 * isValid also removes keys that do not apply (UnionPayLinkType, InstallmentCode and
 * InstallmentNum), so JSON produced afterwards omits them. The JSON holds the request fields, then
 * an Order object, an OrderItems array, and a SplitAccInfoItems array only when split rows exist.
 */
using System;
using System.Collections.Generic;

namespace com.solmeren.trustpay.client.ebus
{
    public class QRPayCode : TrxRequest
    {
        //交易请求
        public Dictionary<int, Dictionary<string, string>> dic { get; set; }
        public Dictionary<int, Dictionary<string, string>> dicSplitAccInfo { get; set; }
        //订单信息
        public Dictionary<string, string> dicOrder = null;
        //交易请求信息
        public Dictionary<string, string> dicRequest = null;

        public QRPayCode()
            : base("EBUS")
        {
            //订单信息
            dicOrder = new Dictionary<string, string>
			{
                { "PayTypeID", ""},
				{"OrderNo", ""},
                { "ExpiredDate","" },
				{"OrderAmount", ""},
                { "SubsidyAmount",""},
                { "Fee",""},
				{"AccountNo", ""},
                { "CurrencyCode","" },
                { "ReceiverAddress",""},
                { "InstallmentMark",""},
                { "InstallmentCode",""},
                { "InstallmentNum",""},
                { "BuyIP",""},
				{"OrderDesc", ""},
				{"OrderURL",""},
				{"OrderDate", ""},
				{"OrderTime", ""},
				{"orderTimeoutDate", ""},
				{"CommodityType",""},
                {"QRPayCode",""},
				{"Pid",""}

			};

            // IsBreakAccount starts empty, and isValid rejects anything but "0" or "1", so the
            // caller must set it.
            dicRequest = new Dictionary<string, string>
			{
				{"TrxType",		"ABCQRPayReq"},
				{"PaymentType", ""},
				{"PaymentLinkType",""},
                {"UnionPayLinkType", ""},
                { "ReceiveAccount",""},
                { "ReceiveAccName",""},
                { "NotifyType",""},
				{"ResultNotifyURL", ""},
				{"MerchantRemarks", ""},
                {"ReceiveMark",""},
                {"ReceiveMerchantType",""},
                { "TerminalNo",""},//终端号
                { "IsBreakAccount",""},//是否分账
			    { "SplitAccTemplate",""}//分账模板id


			};
            dic = new Dictionary<int, Dictionary<string, string>>();
            dicSplitAccInfo = new Dictionary<int, Dictionary<string, string>>();
        }
        protected internal override void checkRequest()
        {
            string sMsg = isValid();
            if (sMsg.Length != 0)
                throw new TrxException("1101", "商户提交的交易资料不合法", "订单信息不合法！[" + sMsg + "]");
        }

        virtual public string isValid()
        {
            // Rules run in order and the first failure wins. A null URL is caught here before the
            // string checks below call methods on it.
            if (dicRequest["ResultNotifyURL"] == null)
                return "未设定支付结果回传网址！";

            // UnionPayLinkType is validated only for PaymentType "6" with PaymentLinkType "2",
            // where it must be "0" or "1". In every other case the key is removed from dicRequest.
            if (dicRequest["PaymentType"].Equals("6") && dicRequest["PaymentLinkType"].Equals("2"))
            {
                if (!dicRequest["UnionPayLinkType"].Equals("0") && !dicRequest["UnionPayLinkType"].Equals("1"))
                    return "银联跨行移动支付接入方式不合法";
            }
            else
            {
                dicRequest.Remove("UnionPayLinkType");
            }

            if (!dicRequest["NotifyType"].Equals("0") && !dicRequest["NotifyType"].Equals("1"))
                return "支付通知类型不合法！";

            if (!DataVerifier.isValidURL(dicRequest["ResultNotifyURL"].ToString()))
                return "支付结果回传网址不合法！";

            if (dicRequest["ResultNotifyURL"].ToString().Length == 0)
                return "支付结果回传网址不合法！";

            // The URL limit counts bytes from SupportClass.ToByteArray, not characters, against
            // ILength.RESULT_NOTIFY_URL_LEN.
            if (SupportClass.ToByteArray(dicRequest["ResultNotifyURL"].ToString()).Length > ILength.RESULT_NOTIFY_URL_LEN)
                return "支付结果回传网址不合法！";

            if (dicRequest["MerchantRemarks"].ToString().Length > ILength.REMARKS_LEN)
            {
                return "附言长度大于100";
            }
            if (dicRequest["IsBreakAccount"] != "1"&& dicRequest["IsBreakAccount"] != "0")
            {
                return "交易是否分账设置异常，必须为：0或1";
            }

            //判断交易类型
            string sPayTypeID = dicOrder["PayTypeID"].ToString();
            // Only ImmediatePay, PreAuthPay and DividedPay are accepted, compared
            // case-sensitively.
            if (!sPayTypeID.Equals("ImmediatePay") && !sPayTypeID.Equals("PreAuthPay") && !sPayTypeID.Equals("DividedPay"))
                return "设定交易类型错误";

            // For DividedPay the installment fields are required. InstallmentMark must be "1" and
            // InstallmentCode exactly 8 characters, such as "12345678". InstallmentNum must be
            // accepted by DataVerifier.isValid and have at most two characters, so "12" passes the
            // length test and "120" fails it.
            if (sPayTypeID.Equals("DividedPay"))
            {
                #region 分期支付必选字段有效性校验
                // 分期标识 		必试输入1
                if (!dicOrder["InstallmentMark"].ToString().Equals("1"))
                {
                    return "分期标识为空或输入非法";
                }
                // 分期代码 		输入长度为8字节
                if (dicOrder["InstallmentCode"].ToString().Length != 8 || string.IsNullOrEmpty(dicOrder["InstallmentCode"].ToString()))
                {
                    return "分期代码长度应该为8位";
                }
                // 分期期数 		值要求为有效非零数字
                if (!DataVerifier.isValid(dicOrder["InstallmentNum"].ToString()) || dicOrder["InstallmentNum"].ToString().Length > 2)
                {
                    return "分期期数非有效数字或者长度超过2";
                }
                #endregion
            }
            else //非分期支付
            //为避免影响其他业务约束，用Remove方法在分期相关属性有输入时置空
            {
                // Outside DividedPay the installment code and count are dropped so they never
                // reach the JSON; InstallmentMark stays and is checked next.
                dicOrder.Remove("InstallmentCode");
                dicOrder.Remove("InstallmentNum");
            }

            //自动校验，支付类型为直接支付或预授权支付时，分期标识的值不允许置1
            if ((sPayTypeID.Equals("ImmediatePay") || sPayTypeID.Equals("PreAuthPay")) & dicOrder["InstallmentMark"].ToString().Equals("1"))
                return "交易类型为直接支付或预授权支付时，分期标识不允许输入为“1”";

            if (!DataVerifier.isValidString(dicOrder["OrderNo"].ToString(), ILength.ORDERID_LEN))
                return "交易编号不合法";

            if (!DataVerifier.isValidDate(dicOrder["OrderDate"].ToString()))
                return "订单日期不合法";

            if (!DataVerifier.isValidTime(dicOrder["OrderTime"].ToString()))
                return "订单时间不合法";

            if (dicOrder["CommodityType"].ToString().Length != 4)
                return "商品种类不合法";

            if (!DataVerifier.isValidAmount(dicOrder["OrderAmount"].ToString(), 2))
                return "订单金额不合法";

            if (dicOrder["CurrencyCode"].ToString() != "156")
                return "设定交易币种错误";

            // AccountNo is optional, but a non-empty value needs at least 10 characters.
            if (!string.IsNullOrEmpty(dicOrder["AccountNo"]) && dicOrder["AccountNo"].ToString().Length < 10)
                return "支付账户长度不能少于10位！";

            // At least one item row is required, and each needs a ProductName within
            // ILength.PRODUCT_NAME_LEN. A row without that key throws KeyNotFoundException.
            if (dic.Count == 0) return "商品明细为空";

            foreach (int i in dic.Keys)
            {
                if (!DataVerifier.isValidString(dic[i]["ProductName"].ToString(), ILength.PRODUCT_NAME_LEN))
                    return "产品名称非法";
            }

            // Split rows are allowed only when IsBreakAccount is "1"; with "0" any split row
            // fails.
            if ("0".Equals(dicRequest["IsBreakAccount"]) && !dicSplitAccInfo.Count.Equals(0))
            {
                return  "分账标志为0时，不能设置分账信息";
            }

            return "";
        }

        protected internal override string RequestJSONMessage
        {
            get
            {
                //交易端点与交易类型
                try
                {

                    string sOrderJSON = "\"Order\":";
                    sOrderJSON += JSON.WriteDictionary(dicOrder);
                    sOrderJSON += ",\"OrderItems\":";
                    sOrderJSON += JSON.WriteDictionarys(dic);

                    //分账信息
                    if (dicSplitAccInfo.Count != 0)
                    {
                        // The SplitAccInfoItems key is written only when split rows exist, so a
                        // request without splitting carries no empty array.
                        sOrderJSON += ",\"SplitAccInfoItems\":";
                        sOrderJSON += JSON.WriteDictionarys(dicSplitAccInfo);
                    }
                    sOrderJSON += "}}";

                    string sRequestJSON = JSON.WriteDictionary(dicRequest);
                    sRequestJSON += ",";
                    sRequestJSON += sOrderJSON;

                    return sRequestJSON;
                }
                catch (Exception ex)
                {
                    throw new TrxException("1304", "解压缩交易记录时发生错误", ex.Message);
                }
            }
        }
    }
}
