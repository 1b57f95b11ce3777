/*
 * Builds a KPayVerifyReq message from three parts. dicRequest holds the card, mobile, installment
 * and split-account settings plus TrxType, dicOrder holds the order values, and dic and
 * dicSplitAccInfo hold the item entries. checkRequest wraps the first message from isValid in a
 * TrxException. isValid also removes ProjectID and Period from dicRequest when no installment is
 * requested. RequestJSONMessage writes the request fields, the Order member and OrderItems, and
 * adds SplitAccInfoItems only when split entries exist.
 */
using System;
using System.Collections.Generic;
using log4net;


namespace com.solmeren.trustpay.client.ebus
{
    public class QuickPaymentRequest : TrxRequest
    {
        public Dictionary<String, String> dicOrder = null;
        public Dictionary<String, String> dicRequest = null;

        /// <summary>
        /// Order items keyed by Int32. At least one entry is required, and each entry must contain
        /// a "ProductName" key.
        /// </summary>
        public Dictionary<Int32, Dictionary<String, String>> dic { get; set; }

        /// <summary>
        /// Split-account entries. They are allowed only when IsBreakAccount is "1" and are
        /// serialized only when the dictionary is non-empty.
        /// </summary>
        public Dictionary<Int32, Dictionary<String, String>> dicSplitAccInfo { get; set; }

        public QuickPaymentRequest()
            : base("EBUS")
        {
             dicOrder = new Dictionary<String, String>() {
                { "PayTypeID" , "" },
                { "orderTimeoutDate", "" },
                { "OrderNo" , "" },
                { "CurrencyCode" , "" },
                { "OrderAmount" , "" },
                { "ExpiredDate" , "" },
                { "OrderDesc" , "" },
                { "OrderDate" , "" } ,
                { "OrderTime" , "" },
                { "ReceiverAddress" , "" } ,
                { "BuyIP" , "" }
            };

             dicRequest = new Dictionary<String, String>() {
                { "CardNo" , "" },
                { "MobileNo" , "" },
                { "CommodityType" , "" } ,
                { "Installment" , "" } ,
                { "ProjectID" , "" } ,
                { "Period" , "" } ,
                { "PaymentType" , "" } ,
                { "PaymentLinkType" , "" } ,
                { "ReceiveAccount" , "" } ,
                { "ReceiveAccName" , "" } ,
                { "MerchantRemarks" , "" } ,
                { "IsBreakAccount" , "" },
                { "SplitAccTemplate" , "" },
                {"TrxType" , TrnxType.TRX_TYPE_KPAYVERIFY_REQ }
            };
            dic = new Dictionary<Int32, Dictionary<String, String>>();
            dicSplitAccInfo = new Dictionary<Int32, Dictionary<String, String>>();
        }

        protected internal override void checkRequest()
        {
            String strMsg = isValid();
            if (strMsg.Length != 0)
                throw new TrxException("1101", "商户提交的交易资料不合法", "订单信息不合法！[" + strMsg + "]");
        }

        public virtual String isValid()
        {
            // CardNo is tested with IsNumAndEnCh. Each check returns its message at once, so later
            // fields are not looked at.
            if (!DataVerifier.IsNumAndEnCh(dicRequest["CardNo"].ToString()))
                return "支付账户或账户别名不合法，请输入长度为6-30位字母数字的组合";

            if (!DataVerifier.isValid(dicRequest["MobileNo"].ToString()))
                return "手机号不合法！";

            if (dicRequest["CommodityType"].ToString().Length != 4)
                return "商品种类不合法";
            // Installment may be "1", "0" or empty, and anything else fails. An empty value takes
            // the non-installment branch below.
            if (!dicRequest["Installment"].ToString().Equals("1") && !dicRequest["Installment"].ToString().Equals("0")
        && !String.IsNullOrEmpty(dicRequest["Installment"].ToString())) // 分期标志不为空，且为1或是0
                return "分期标识为空或输入非法";

            if (dicRequest["Installment"].ToString().Equals("1"))
            { // 分期标志为1时，即分期时
                // With "1", ProjectID must be exactly 8 characters, and Period must pass isValid
                // with at most 2 characters, for example "12".
                if (dicRequest["ProjectID"].ToString().Length != 8)
                {
                    return "分期代码长度应该为8位";
                }
                else if (!DataVerifier.isValid(dicRequest["Period"].ToString()) || dicRequest["Period"].ToString().Length > 2)
                {
                    return "分期期数非有效数字或者长度超过2";
                }
            }
            else
            { // 分期标志不为1时，即不分期时
                // These removals change dicRequest itself, so the two keys are left out of the
                // JSON. If isValid later runs again with Installment "1", it throws
                // KeyNotFoundException on the missing ProjectID instead of returning a message.
                dicRequest.Remove("ProjectID");
                dicRequest.Remove("Period");
            }

            // From here the checks form one else-if chain, so only the first failure is reported.
            // IsBreakAccount must be "1" or "0", and PayTypeID must be "ImmediatePay" or
            // "DividedPay". The order description limit is compared with the length of the array
            // from SupportClass.ToByteArray. The currency must be the literal "156".
            if (dicRequest["IsBreakAccount"] != "1" && dicRequest["IsBreakAccount"] != "0")
            {
                return "交易是否分账设置异常，必须为：0或1";
            }
            else if (!dicOrder["PayTypeID"].ToString().Equals("ImmediatePay") && !dicOrder["PayTypeID"].ToString().Equals("DividedPay"))
                return "设定交易类型错误";

            
            else if (!DataVerifier.isValidString(dicOrder["OrderNo"].ToString(), ILength.ORDERID_LEN))
                return "交易编号不合法";


            else if (SupportClass.ToByteArray(dicOrder["OrderDesc"].ToString()).Length > ILength.ORDER_DESC_LEN)
                return "订单说明超长";
            else if (!DataVerifier.isValidDate(dicOrder["OrderDate"].ToString()))
                return "订单日期不合法";
            else if (!DataVerifier.isValidTime(dicOrder["OrderTime"].ToString()))
                return "订单时间不合法";
            else if (!DataVerifier.isValidAmount(dicOrder["OrderAmount"].ToString(), 2))
                return "订单金额不合法";
            else if (dicOrder["CurrencyCode"].ToString() != "156")
                return "设定交易币种错误";
            
            else if (dic.Count == 0)
                return "商品明细为空";
            else
            {
                // Every item is checked. An item without a "ProductName" key throws
                // KeyNotFoundException rather than returning a message.
                foreach (Int32 key in dic.Keys)
                {
                    if (!DataVerifier.isValidString(dic[key]["ProductName"].ToString(), ILength.PRODUCT_NAME_LEN))
                        return "产品名称非法";
                }
                // With IsBreakAccount "0", the split list must be empty. With "1", this code does
                // not require any split entries.
                if("0".Equals(dicRequest["IsBreakAccount"]) && !dicSplitAccInfo.Count.Equals(0))
                {
                    return "分账标志为0时，不能设置分账信息";
                }
                return "";
            }


        }

        protected internal override String RequestJSONMessage
        {
            get
            {
                try
                {

                    String sOrder = "\"Order\":";
                    sOrder += JSON.WriteDictionary(dicOrder);

                    String sOrderItems = ",\"OrderItems\":";
                    sOrderItems += JSON.WriteDictionarys(dic);

                    String sSplitAccInfoItems = "";
                    // With no split entries, the SplitAccInfoItems member is left out entirely
                    // rather than sent empty.
                    if (dicSplitAccInfo.Count != 0)
                    {
                        sSplitAccInfoItems = ",\"SplitAccInfoItems\":";
                        sSplitAccInfoItems += JSON.WriteDictionarys(dicSplitAccInfo);
                    }
                    String sEnd = "}}";

                 

                   
                    String resultJson;

                    // Assembly order: the request text, a comma, "\"Order\":" with the order text,
                    // ",\"OrderItems\":" with the items, the optional split member, then two
                    // closing braces.
                    resultJson = JSON.WriteDictionary(dicRequest);
                    resultJson += ",";

                    resultJson += sOrder;

                    resultJson += sOrderItems;
                    resultJson += sSplitAccInfoItems;
                    resultJson += sEnd;

                    return resultJson;
                }
                catch (Exception e)
                {
                    throw new TrxException("1304","解压缩交易记录时发生错误", e.Message);
                }
            }
        }

    }
}
