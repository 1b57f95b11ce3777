/*
 * Sends card, holder, certificate and validity details under the InterfaceAgentSignReq code, all
 * in one flat dicRequest. checkRequest runs its checks in a fixed order and throws at the first
 * failure. RequestJSONMessage serializes the dictionary with TrxType included. CVV2 and
 * CardDueDate are checked only when CardType is "3". PaymentLinkType, MerCustomNo and AgentSignNo
 * are sent without any check.
 */
using System;
using System.Collections.Generic;

namespace com.solmeren.trustpay.client.ebus
{
    public class QuickAgentSignContractRequest : TrxRequest
    {
        public Dictionary<String, String> dicRequest = null;

        public QuickAgentSignContractRequest()
            : base("EBUS")
        {
            // The key "InvaidDate" is spelled here exactly as the checks read it. Assigning
            // through a differently spelled key would add a new entry rather than fill this one.
            dicRequest = new Dictionary<String, String>() {
                { "OrderDate" , ""},
                { "OrderTime" , ""},
                { "OrderNo" , ""},
                { "PaymentLinkType" , ""},
                { "MerCustomNo" , ""} ,
                { "AgentSignNo" , ""},
                { "CardNo" , ""} ,
                { "CardType" , ""} ,
                { "MobileNo" , ""} ,
                { "InvaidDate" , ""} ,
                { "IsSign" , ""} ,
                { "AccName" , ""} ,
                { "CertificateNo" , ""},
                { "CertificateType" , ""},
                { "CardDueDate" , ""},
                { "CVV2" , ""},
                {"TrxType" , TrnxType.TRX_TYPE_EBUS_InterfaceAgentSignContract_REQ }
            };
        }

        protected internal override void checkRequest()
        {
            if (!DataVerifier.isValidString(dicRequest["OrderNo"].ToString(), ILength.ORDERID_LEN))
                throw new TrxException("1100", "商户提交的交易资料不合法", "交易编号不合法");

            if (!DataVerifier.isValidBankCardNo(dicRequest["CardNo"].ToString()))
                throw new TrxException("1100", "商户提交的交易资料不合法", "签约账号不合法");

            if (!DataVerifier.isValidString(dicRequest["CardType"].ToString()))
                throw new TrxException("1100", "商户提交的交易资料不合法", "本行卡类型不合法");

            if (!DataVerifier.isValid(dicRequest["MobileNo"].ToString()))
                throw new TrxException("1100", "商户提交的交易资料不合法", "签约手机号不合法");

            if (!DataVerifier.isValidDate(dicRequest["OrderDate"].ToString()))
                throw new TrxException("1101", "商户提交的交易资料不合法", "订单日期格式不正确");

            if (!DataVerifier.isValidTime(dicRequest["OrderTime"].ToString()))
                throw new TrxException("1101", "商户提交的交易资料不合法", "订单时间格式不正确");

            if (!DataVerifier.isValidDate(dicRequest["InvaidDate"].ToString()))
                throw new TrxException("1101", "商户提交的交易资料不合法", "签约有效期格式不正确");

            // CardType is checked for content earlier and for its value here: only "1", "3" or "A"
            // pass. This runs after the date and time checks, so errors in those fields are
            // reported first.
            if (!dicRequest["CardType"].Equals("1") && !dicRequest["CardType"].Equals("3")
                && !dicRequest["CardType"].Equals("A"))
            {
                throw new TrxException("1101", "商户提交的交易资料不合法", "本行卡类型不合法");
            }

            // Both values go into one call, so the error cannot say which of the two was wrong.
            if (!DataVerifier.isValidCertificate(dicRequest["CertificateType"].ToString(), dicRequest["CertificateNo"].ToString()))
            {
                throw new TrxException("1101", "商户提交的交易资料不合法", "证件类型、证件号码不合法");
            }

            // Only the exact value "Sign" is accepted.
            if (!dicRequest["IsSign"].ToString().Equals("Sign"))
                throw new TrxException("1101", "商户提交的交易资料不合法", "设置签约标识不合法");

            if (!DataVerifier.isValidString(dicRequest["AccName"].ToString()))
                throw new TrxException("1100", "商户提交的交易资料不完整", "客户姓名未设置");

            // For CardType "3", CVV2 must pass isValidString with length 3 and CardDueDate with
            // length 4. For "1" or "A", both fields are sent as set, unchecked.
            if (dicRequest["CardType"].Equals("3"))
            {
                if (!DataVerifier.isValidString(dicRequest["CVV2"].ToString(), 3))
                    throw new TrxException("1100", "商户提交的交易资料不完整", "贷记卡CVV2未设置");
                if (!DataVerifier.isValidString(dicRequest["CardDueDate"].ToString(), 4))
                    throw new TrxException("1100", "商户提交的交易资料不完整", "贷记卡有效期不合法");
            }
        }

        protected internal override String RequestJSONMessage
        {
            get
            {
                try
                {
                    String resultJson;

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
