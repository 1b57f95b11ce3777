/*
 * Sends customer type, name, card number, certificate and mobile number under the
 * StaticIdentifyVerifyReq code, all held in one flat dicRequest. checkRequest throws a
 * TrxException at the first bad value, and RequestJSONMessage serializes the dictionary.
 */
using System;
using System.Collections.Generic;


namespace com.solmeren.trustpay.client.ebus
{
    public class QuickIdentityVerifyRequest : TrxRequest
    {
        public Dictionary<String, String> dicRequest = null;

        public QuickIdentityVerifyRequest() : base("EBUS")
        {
            // CustomNo is sent without any check.
            dicRequest = new Dictionary<String, String>() {
                { "CustomType" , ""},
                { "ClientName" , ""},
                { "AccNo" , ""},
                { "CertificateNo" , ""},
                { "CertificateType" , ""} ,
                { "MobileNo" , ""} ,
                { "CustomNo" , ""} ,
                {"TrxType" , TrnxType.TRX_TYPE_STATIC_IDENTITY_VERIFY_REQ }
            };
        }

        protected internal override void checkRequest()
        {
            String CustomType=dicRequest["CustomType"].ToString();


            // Only "0" or "1" is accepted. This failure uses code "1100", while the later checks
            // use "1101".
            if (!CustomType.Equals("0") && !CustomType.Equals("1"))
                throw new TrxException("1100", "商户提交的交易资料不合法", "客户类型不合法");

            if (!DataVerifier.isValidBankCardNo(dicRequest["AccNo"].ToString()))
            {
                throw new TrxException("1101", "商户提交的交易资料不合法", "银行卡号不合法");
            }

            if (!DataVerifier.isValidCertificate(dicRequest["CertificateType"].ToString(), dicRequest["CertificateNo"].ToString()))
            {
                throw new TrxException("1101", "商户提交的交易资料不合法", "证件类型、证件号码不合法");
            }
            // IsNullOrEmpty rejects only null and "", so a name made of spaces passes.
            if (String.IsNullOrEmpty(dicRequest["ClientName"].ToString()))
            {
                throw new TrxException("1101", "商户提交的交易资料不合法", "客户姓名不合法");
            }

            // MobileNo goes through DataVerifier.isValid, the same call the other requests use for
            // mobile numbers.
            if (!DataVerifier.isValid(dicRequest["MobileNo"].ToString()))
            {
                throw new TrxException("1101", "商户提交的交易资料不合法", "手机号不合法！");
            }
        }

        protected internal override String RequestJSONMessage
        {
            get
            {
                try
                {
                    String resultJson;

                    // The serialized dictionary gets one closing brace appended, and any exception
                    // becomes TrxException "1304".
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
