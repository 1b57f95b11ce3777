/*
 * Builds an AgentSign request for signing an agent payment contract. The caller fills
 * agentSignRequest, and checkRequest validates it field by field, throwing a TrxException on the
 * first failure. RequestJSONMessage serializes the same dictionary and closes it with a brace.
 */
namespace com.solmeren.trustpay.client.ebus
{
    using System;
    using System.Collections.Generic;
    using com.solmeren.trustpay.client;

    public class AgentSignContractRequest : TrxRequest
    {
        //商户提交的请求信息
        public Dictionary<string, string> agentSignRequest = null;

        public AgentSignContractRequest()
            : base("EBUS")
        {
            // Every key is created up front so the lookups in checkRequest cannot miss;
            // PaymentLinkType and MerCustomNo are not checked there and go out as set. TrxType is
            // preset to AgentSign.
            agentSignRequest = new Dictionary<string, string>(){
                 {"CertificateNo", ""},//证件号码
                 {"CertificateType", ""}, //证件类型              
                 {"NotifyType", ""}, //支付通知方式
                 {"ResultNotifyURL", ""},   //支付结果回传网址    
                 {"OrderNo", ""}, //交易编号
                 {"PaymentLinkType", ""}, //支付交易接入方式
                 {"MerCustomNo", ""},    //账户会员号      
                 {"CardType", ""},  //农行卡类型   
                 {"OrderDate", ""},   //订单日期        
                 {"OrderTime", ""},    //订单时间      
                 {"InvaidDate", ""},  //有效期   
                 {"IsSign", ""},    //设置签约        
                 {"TrxType", "AgentSign"}
             };
        }

        protected internal override void checkRequest()
        {
            if (!DataVerifier.isValidString(agentSignRequest["OrderNo"].ToString(), ILength.ORDERID_LEN))
                throw new TrxException("1100", "商户提交的交易资料不合法", "交易编号不合法");

            Boolean blnValidResult = false;
            // NotifyType must be exactly "0" or "1"; the empty default throws.
            if (!agentSignRequest["NotifyType"].ToString().Equals("0") && !agentSignRequest["NotifyType"].ToString().Equals("1"))
                throw new TrxException("1101", "商户提交的交易资料不合法", "通知类型未定义！");

            //证件号码验证
            blnValidResult = DataVerifier.isValidCertificate(agentSignRequest["CertificateType"].ToString(),agentSignRequest["CertificateNo"].ToString());
            // Type and number are validated together by isValidCertificate, so a number that suits
            // one certificate type can fail under another.
            if (!blnValidResult)
                throw new TrxException("1101", "商户提交的交易资料不合法", "证件类型、证件号码不合法");

            //支付结果回传网址验证
            blnValidResult = DataVerifier.isValidURL(agentSignRequest["ResultNotifyURL"].ToString());
            // ResultNotifyURL must pass isValidURL; the empty default is rejected only if
            // isValidURL rejects it.
            if (!blnValidResult)
                throw new TrxException("1101", "商户提交的交易资料不合法", "结果回传网址不合法");

            if (!DataVerifier.isValidString(agentSignRequest["OrderNo"].ToString(), ILength.ORDERID_LEN))
                throw new TrxException("1101", "商户提交的交易资料不合法", "交易编号长度超过限制或为空");
            if (!DataVerifier.isValidDate(agentSignRequest["OrderDate"].ToString()))
                throw new TrxException("1101", "商户提交的交易资料不合法", "订单日期格式不正确");
            if (!DataVerifier.isValidTime(agentSignRequest["OrderTime"].ToString()))
                throw new TrxException("1101", "商户提交的交易资料不合法", "订单时间格式不正确");
            // The validity date InvaidDate goes through the same date check as OrderDate.
            if (!DataVerifier.isValidDate(agentSignRequest["InvaidDate"].ToString()))
                throw new TrxException("1101", "商户提交的交易资料不合法", "有效期日期格式不正确");

            // CardType is compared as a string, so only "1", "3" or "A" pass; e.g. "a" fails
            // because Equals is case-sensitive.
            if (!agentSignRequest["CardType"].Equals("1") && !agentSignRequest["CardType"].Equals("3") && !agentSignRequest["CardType"].Equals("A"))
                throw new TrxException("1101", "商户提交的交易资料不合法", "农行卡类型不合法");

            // IsSign must be exactly "Sign", so the empty default throws.
            if (!agentSignRequest["IsSign"].ToString().Equals("Sign"))
                throw new TrxException("1101", "商户提交的交易资料不合法", "设置签约/标识不合法");
        }

        protected internal override string RequestJSONMessage
        {
            get
            {
                try
                {
                    string requestJSON = JSON.WriteDictionary(agentSignRequest);
                    // The brace closes the object; errors during writing become TrxException code
                    // 1304.
                    requestJSON += "}";
                    return requestJSON;
                }
                catch (Exception e)
                {
                    throw new TrxException("1304", "解压缩交易记录时发生错误", e.Message);
                }
            }
        }
    }
}
