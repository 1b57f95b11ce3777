/*
 * Sends an order number and card number under the InterfaceAgentSignResend code. checkRequest
 * checks both values, and RequestJSONMessage writes dicRequest, TrxType included, as one flat
 * object with a closing brace appended.
 */
using System;
using System.Collections.Generic;

namespace com.solmeren.trustpay.client.ebus
{
    public class QuickAgentSignResendReq : TrxRequest
    {
        public Dictionary<String, String> dicRequest = null;

        public QuickAgentSignResendReq()
            : base("EBUS")
        {
            dicRequest = new Dictionary<String, String>() {
                { "OrderNo" , ""},
                { "CardNo" , ""},
                {"TrxType" , TrnxType.TRX_TYPE_EBUS_InterfaceAgentSignContract_ReSend_REQ }
            };
        }

        protected internal override void checkRequest()
        {
            if (!DataVerifier.isValidString(dicRequest["OrderNo"].ToString(), ILength.ORDERID_LEN))
                throw new TrxException("1100", "商户提交的交易资料不合法", "交易编号不合法");

            // The card number goes through the same isValidBankCardNo call that the sign-up
            // request uses for CardNo.
            if (!DataVerifier.isValidBankCardNo(dicRequest["CardNo"].ToString()))
                throw new TrxException("1100", "商户提交的交易资料不合法", "签约账号不合法");
        }

        protected internal override String RequestJSONMessage
        {
            get
            {
                try
                {
                    String resultJson;

                    // Exceptions raised during serialization come out as TrxException "1304".
                    resultJson = JSON.WriteDictionary(dicRequest);
                    resultJson += "}";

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
