/*
 * Builds an EBUS RegSubMerInfo request registering a sub-merchant. merchantInfoRequest holds the
 * merchant, company and settlement-account fields, and dic holds optional account rows.
 * checkRequest requires a set of fields to be non-empty, then checks the certificate number and
 * sub-merchant number with DataVerifier.isValidString, throwing TrxException at the first failure.
 * RequestJSONMessage writes the merchant fields followed by an AccountItems array.
 */
using System;
using System.Collections.Generic;

namespace com.solmeren.trustpay.client.ebus
{
    public class RegSubMerInfo : TrxRequest
    {
        public Dictionary<int, Dictionary<string, string>> dic { get; set; }
        public decimal iSumAmount = 0m;
        public Dictionary<string, string> merchantInfoRequest = null;

        public RegSubMerInfo()
            : base("EBUS")
        {
            // SubMerSort defaults to "1"; every other field apart from TrxType starts empty.
            merchantInfoRequest = new Dictionary<string, string>
            {
                {"SubMerId", ""},
                {"SubMerName", ""},
                {"SubMerType",""},
                { "SubMerSort","1"},
                {"CertificateType", ""},
                {"CertificateNo", ""},
                {"ContactName", ""},
                { "MobileNo","" },
                { "Remark","" },

                { "CompanyName","" },
                { "CompanyCertType","" },
                { "CompanyCertNo","" },

                { "AccountName","" },
                { "Account","" },
                { "BankName","" },
                { "MobilePhone","" },
                { "AccountType","" },
                { "ReplacedAccount","" },
                { "Address","" },
                { "NotifyUrl","" },
                { "Announce","" },
                 { "MerMobilePhone","" },

                { "TrxType", "RegSubMerInfo" }
            };

            dic = new Dictionary<int, Dictionary<string, string>>();
        }

        protected internal override void checkRequest()
        {
            if (merchantInfoRequest == null)
                throw new TrxException("1101", "商户提交的交易资料不合法", "商户信息不允许为空");

            // Required, in this order: SubMerId, SubMerName, SubMerType, CertificateType,
            // CertificateNo, ContactName and MobilePhone. MobileNo, MerMobilePhone and the company
            // and account fields are not checked.
            if (merchantInfoRequest["SubMerId"].ToString().Equals(""))
                throw new TrxException("1101", "商户提交的交易资料不合法", "二级商户号未设定！");

            if (merchantInfoRequest["SubMerName"].ToString().Equals(""))
                throw new TrxException("1101", "商户提交的交易资料不合法", "二级商户名称未设定！");

            if (merchantInfoRequest["SubMerType"].ToString().Equals(""))
                throw new TrxException("1101", "商户提交的交易资料不合法", "二级商户类型未设定！");

            if (merchantInfoRequest["CertificateType"].ToString().Equals(""))
                throw new TrxException("1101", "商户提交的交易资料不合法", "证件类型未设定！");

            if (merchantInfoRequest["CertificateNo"].ToString().Equals(""))
                throw new TrxException("1101", "商户提交的交易资料不合法", "证件号未设定！");

            if (merchantInfoRequest["ContactName"].ToString().Equals(""))
                throw new TrxException("1101", "商户提交的交易资料不合法", "联系人名称未设定！");

            if (merchantInfoRequest["MobilePhone"].ToString().Equals(""))
                throw new TrxException("1101", "商户提交的交易资料不合法", "手机号未设定！");

            // Format checks come after the emptiness checks and use code 1100 instead of 1101.
            // SubMerId is checked against a literal 20 rather than an ILength constant.
            if (!DataVerifier.isValidString(merchantInfoRequest["CertificateNo"].ToString(), ILength.CERTIFICATENO_LEN))
                throw new TrxException("1100", "商户提交的交易资料不完整", "证件号不合法！");

            if (!DataVerifier.isValidString(merchantInfoRequest["SubMerId"].ToString(), 20))
                throw new TrxException("1100", "商户提交的交易资料不完整", "二级商户号不合法！");

        }

        protected internal override string RequestJSONMessage
        {
            get
            {
                //交易端点与交易类型			
                try
                {
                    string sOrderItemJSON = "";
                    // With no rows, AccountItems is written as an empty array, so the key is
                    // present in every output.
                    if (dic.Count > 0)
                    {
                        sOrderItemJSON += "\"AccountItems\":";
                        sOrderItemJSON += JSON.WriteDictionarys(dic);
                    }
                    else
                    {
                        sOrderItemJSON += "\"AccountItems\":[]";
                    }

                    // Field order is the merchant fields, a comma, AccountItems, then a closing
                    // brace.
                    string sMerchantInfoRequestJSON = JSON.WriteDictionary(merchantInfoRequest);
                    sMerchantInfoRequestJSON += ",";
                    sMerchantInfoRequestJSON += sOrderItemJSON;
                    sMerchantInfoRequestJSON += "}";

                    return sMerchantInfoRequestJSON;
                }
                catch (Exception ex)
                {
                    throw new TrxException("1304", "解压缩交易记录时发生错误", ex.Message);
                }
            }
        }
    }
}
