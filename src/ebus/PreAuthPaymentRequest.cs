/*
 * Builds a message under the PreAuthCancelConfirm code. Callers fill the public dicOrder by key,
 * and every expected key starts out holding an empty string. checkRequest throws a TrxException at
 * the first value that fails. RequestJSONMessage joins the TrxType dictionary and the order into
 * one JSON text.
 */
using System;
using System.Collections.Generic;

namespace com.solmeren.trustpay.client.ebus
{
    public class PreAuthPaymentRequest : TrxRequest
    {
        public Dictionary<String, String> dicOrder = null;
        /// <summary>
        /// Holds only TrxType, which the constructor fixes. It becomes the outer part of the
        /// message, and the order is appended after it.
        /// </summary>
        public Dictionary<String, String> preAuthPaymentRequest = null;

        public PreAuthPaymentRequest()
            : base("EBUS")
        {
            dicOrder = new Dictionary<String, String>() {
                { "OperateType" , ""},
                { "OrderDate" , ""},
                { "OrderTime" , ""},
                { "OrderNo" , ""},
                { "OriginalOrderNo" , ""},
                { "CurrencyCode" , ""},
                { "OrderAmount" , ""},
                { "Fee" , ""},
                { "MerchantRemarks" , ""}
                
            };
            preAuthPaymentRequest = new Dictionary<String, String>();

            preAuthPaymentRequest.Add("TrxType", TrnxType.TRX_TYPE_EBUS_PREAUTHCANCELCONFIRM_REQ);
        }



        protected internal override void checkRequest()
        {
            // The match is exact and case-sensitive, so "cancel" or " Cancel" is refused. Fee and
            // MerchantRemarks are never checked, but they are still sent.
            if (!dicOrder["OperateType"].ToString().Equals("Cancel") && !dicOrder["OperateType"].ToString().Equals("Confirm"))
                throw new TrxException("1100", "商户提交的交易资料不合法", "交易类型不合法");
            if (!DataVerifier.isValidString(dicOrder["OrderNo"].ToString(), ILength.ORDERID_LEN))
                throw new TrxException("1100", "商户提交的交易资料不合法", "交易编号不合法");
            if (!DataVerifier.isValidString(dicOrder["OriginalOrderNo"].ToString(), ILength.ORDERID_LEN))
                throw new TrxException("1100", "商户提交的交易资料不合法", "原交易编号不合法");
            if (!DataVerifier.isValidDate(dicOrder["OrderDate"].ToString()))
                throw new TrxException("1100", "商户提交的交易资料不合法", "订单日期不合法");
            if (!DataVerifier.isValidTime(dicOrder["OrderTime"].ToString()))
                throw new TrxException("1100", "商户提交的交易资料不合法", "订单时间不合法");
            // An empty amount is refused, so OrderAmount must be set even when cancelling.
            if (!DataVerifier.isValidAmount(dicOrder["OrderAmount"].ToString(), 2))
                throw new TrxException("1100", "商户提交的交易资料不合法", "订单金额不合法");
            // Only the literal "156" passes, so an empty or space-padded value fails.
            if (dicOrder["CurrencyCode"].ToString() != "156")
                throw new TrxException("1100", "商户提交的交易资料不合法", "交易币种不合法");
        }

        protected internal override String RequestJSONMessage
        {
            get
            {
                try
                {

                    String resultJson;

                    // The result is the request text, then ",\"Order\":", then the order text,
                    // then two closing braces, appended in that order.
                    resultJson = JSON.WriteDictionary(preAuthPaymentRequest);

                    String sOrder = ",\"Order\":";
                    sOrder += JSON.WriteDictionary(dicOrder);
                    sOrder += "}";
                    resultJson += sOrder;

                    resultJson += "}";

                    return resultJson;
                }
                catch (Exception e)
                {
                    // Any exception raised while building is rethrown as TrxException "1304", and
                    // only the original message is kept.
                    throw new TrxException("1304", "解压缩交易记录时发生错误", e.Message);
                }
            }
        }

    }
}
