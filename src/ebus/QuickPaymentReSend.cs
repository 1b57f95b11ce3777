/*
 * Builds a KPayResendReq message. dicOrder holds the order values and dicRequest holds only
 * TrxType. checkRequest turns the first message from isValid into a TrxException.
 * RequestJSONMessage nests the order under an "Order" member placed after the request fields.
 */
using System;
using System.Collections.Generic;

namespace com.solmeren.trustpay.client.ebus
{
    public class QuickPaymentReSend : TrxRequest
    {
        public Dictionary<String, String> dicOrder = null;
        public Dictionary<String, String> dicRequest = null;

        public QuickPaymentReSend()
            : base("EBUS")
        {
            dicOrder = new Dictionary<String, String>() {
                { "OrderNo" , ""},
                { "CurrencyCode" , ""},
                { "OrderAmount" , ""},
                { "OrderDate" , ""} ,
                { "OrderTime" , ""}
            };

            dicRequest = new Dictionary<String, String>();
            dicRequest.Add("TrxType", TrnxType.TRX_TYPE_KPAYRESEND_REQ);
        }

        protected internal override void checkRequest()
        {
            // dicOrder is a public field, so a caller can replace it with null. This check reports
            // that case before isValid's indexer would fail on it.
            if (dicOrder == null) 
                throw new TrxException("1100", "商户提交的交易资料不完整", "未设定订单信息！");
                
            String strMsg = isValid();
            if (strMsg.Length != 0)
                throw new TrxException("1101", "商户提交的交易资料不合法", "订单信息不合法！[" + strMsg + "]");
        }

        /// <summary>
        /// Checks order number, date, time, amount and currency, in that order, and returns the
        /// message of the first failure. It returns an empty string when all pass. The currency
        /// must be the literal "156". Because the method is public, callers can get the message
        /// without the exception wrapping.
        /// </summary>
        public virtual String isValid()
        {
            if (!DataVerifier.isValidString(dicOrder["OrderNo"].ToString(), ILength.ORDERID_LEN)) 
                return "交易编号不合法";
            
            else if (!DataVerifier.isValidDate(dicOrder["OrderDate"].ToString())) 
                return "订单日期不合法";
            else if (!DataVerifier.isValidTime(dicOrder["OrderTime"].ToString())) 
                return "订单时间不合法";
            else if (!DataVerifier.isValidAmount(dicOrder["OrderAmount"].ToString(), 2)) 
                return "订单金额不合法";
            else if (dicOrder["CurrencyCode"].ToString() != "156") 
                return "设定交易币种错误";
            
            else 
                return "";
        }

        protected internal override String RequestJSONMessage
        {
            get
            {
                try
                {

                    String sOrder = "\"Order\":";
                    sOrder += JSON.WriteDictionary(dicOrder);
                    sOrder += "}}";

                    String resultJson;

                    // The message is the request text, a comma, "\"Order\":", the order text and
                    // two closing braces, in that order.
                    resultJson = JSON.WriteDictionary(dicRequest);
                    resultJson += ",";
                    resultJson += sOrder;

                    return resultJson;
                }
                catch (Exception e)
                {
                    throw new TrxException("1304", "解压缩交易记录时发生错误", e.Message);
                }
            }
        }
    }
}
