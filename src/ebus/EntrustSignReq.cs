/*
 * Collects the fields of an entrustment signing request in merchantInfoRequest, checks that the
 * required ones are filled, and serializes the map as the EBUS request body. The constructor
 * creates every key empty and fixes TrxType to EntrustSignReq, so callers overwrite values rather
 * than add keys; checkRequest and RequestJSONMessage both read that same map.
 */
using System;
using System.Collections.Generic;
using System.Web;
using com.solmeren.trustpay.client;
using com.solmeren.trustpay.client.ebus;

//代收
//创建签约
namespace com.solmeren.trustpay.client.ebus
{
    public class EntrustSignReq : TrxRequest
    {
        public Dictionary<int, Dictionary<string, string>> dic { get; set; }
        // 订单总金额
        public Decimal iSumAmount = 0;
        public Dictionary<string, string> merchantInfoRequest = null;

        public EntrustSignReq()
            : base("EBUS")
        {
            // Pre-seeding every key keeps the indexer lookups in checkRequest from throwing
            // KeyNotFoundException; a caller who removes a key gets that exception instead of a
            // TrxException.
            merchantInfoRequest = new Dictionary<string, string>
                       {
                {"SignNo",""},
                {"BusinessCode",""},
                {"SignChannel",""},
                {"SubMerchantID",""},
                {"SinglePaymentLimit",""},
                {"InValidDate",""},
                {"PayUnit",""},
                {"PayStep",""},
                {"PayFrequency",""},
                {"CustomAccType",""},
                {"CustomAccNo",""},
                {"CustomPhone",""},
                {"CustomName",""},
                {"CustomCertType",""},
                {"CustomCertNo",""},
                {"SignDesc",""},
                { "TrxType","EntrustSignReq"}
                       };
            dic = new Dictionary<Int32, Dictionary<string, String>>();

        }

        /// <summary>
        /// Checks run in a fixed order and stop at the first empty field, so a request missing both
        /// SignNo and CustomPhone reports only the SignNo message. SubMerchantID,
        /// SinglePaymentLimit, PayFrequency and SignDesc are never checked and may stay empty. A
        /// value set to null throws NullReferenceException at its ToString call rather than a
        /// TrxException.
        /// </summary>
        protected internal override void checkRequest()
        {
            // Only a caller assigning null to the public field reaches this branch, since the
            // constructor fills it.
            if (merchantInfoRequest == null)
                throw new TrxException("1101",
                    "商户提交的交易资料不合法",
                    "签约信息不允许为空");
            if (merchantInfoRequest["SignNo"].ToString().Equals(""))
                throw new TrxException("1101",
                    "商户提交的交易资料不合法",
                    "签约编号未设定！");
            if (merchantInfoRequest["BusinessCode"].ToString().Equals(""))
                throw new TrxException("1101",
                    "商户提交的交易资料不合法",
                    "代收业务种类未设定！");
            if (merchantInfoRequest["SignChannel"].ToString().Equals(""))
                throw new TrxException("1101",
                    "商户提交的交易资料不合法",
                    "签约渠道未设定！");
            if (merchantInfoRequest["CustomName"].ToString().Equals(""))
                throw new TrxException("1101",
                    "商户提交的交易资料不合法",
                    "签约账户户名未设定！");
            if (merchantInfoRequest["CustomCertType"].ToString().Equals(""))
                throw new TrxException("1101",
                    "商户提交的交易资料不合法",
                    "客户证件类型未设定！");
            if (merchantInfoRequest["InValidDate"].ToString().Equals(""))
                throw new TrxException("1101",
                    "商户提交的交易资料不合法",
                    "签约有效期未设定！");
            if (merchantInfoRequest["PayUnit"].ToString().Equals(""))
                throw new TrxException("1101",
                    "商户提交的交易资料不合法",
                    "代收扣款时间单位未设定！");
            if (merchantInfoRequest["PayStep"].ToString().Equals(""))
                throw new TrxException("1101",
                    "商户提交的交易资料不合法",
                    "代收扣款时间步长未设定！");
            if (merchantInfoRequest["CustomCertNo"].ToString().Equals(""))
                throw new TrxException("1101",
                    "商户提交的交易资料不合法",
                    "客户证件号未设定！");
            if (merchantInfoRequest["CustomAccType"].ToString().Equals(""))
                throw new TrxException("1101",
                    "商户提交的交易资料不合法",
                    "签约账户类型未设定！");
            if (merchantInfoRequest["CustomAccNo"].ToString().Equals(""))
                throw new TrxException("1101",
                    "商户提交的交易资料不合法",
                    "签约卡号未设定！");
            if (merchantInfoRequest["CustomPhone"].ToString().Equals(""))
                throw new TrxException("1101",
                     "商户提交的交易资料不合法",
                     "签约手机号未设定！");

        }
        protected internal override String RequestJSONMessage
        {
            get
            {
                try
                {
                    // The whole map, empty optional fields included, goes to JSON.WriteDictionary
                    // and one closing brace is appended to its output; a serializer exception
                    // becomes TrxException 1304.
                    String sbJSON = JSON.WriteDictionary(merchantInfoRequest); 
                    sbJSON = sbJSON + "}";
                    return sbJSON;
                }
                catch (Exception e)
                {
                    throw new TrxException("1304", "解压缩交易记录时发生错误", e.Message);
                }
            }
        }
    }
}
