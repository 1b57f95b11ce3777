/*
 * Sends an order number and a verification code under the InterfaceAgentSignSubmit code.
 * checkRequest checks both caller values, and RequestJSONMessage writes dicRequest as one flat
 * object that includes TrxType.
 */
using System;
using System.Collections.Generic;

namespace com.solmeren.trustpay.client.ebus
{
    public class QuickAgentSignConfirm : TrxRequest
    {
        public Dictionary<String, String> dicRequest = null;

        public QuickAgentSignConfirm()
            : base("EBUS")
        {
            dicRequest = new Dictionary<String, String>() {
                { "OrderNo" , ""},
                { "VerifyCode" , ""},
                {"TrxType" , TrnxType.TRX_TYPE_EBUS_InterfaceAgentSignSubmit_REQ }
            };
        }

        protected internal override void checkRequest()
        {
            if (!DataVerifier.isValidString(dicRequest["OrderNo"].ToString(), ILength.ORDERID_LEN))
                throw new TrxException("1100", "商户提交的交易资料不合法", "交易编号不合法");

            // VerifyCode is checked without a length. OrderNo, by contrast, is bounded by
            // ILength.ORDERID_LEN.
            if (!DataVerifier.isValidString(dicRequest["VerifyCode"].ToString()))
                throw new TrxException("1100", "商户提交的交易资料不合法", "验证码不合法");
        }

        protected internal override String RequestJSONMessage
        {
            get
            {
                try
                {
                    String resultJson;

                    // A closing brace is appended to the serialized text, and any failure becomes
                    // TrxException "1304".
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
