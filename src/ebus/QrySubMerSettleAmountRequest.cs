/*
 * Builds a query for the same-day settlement amount of a given trade date: queryRequest carries
 * merchant, sub-merchant and TrxDate, checkRequest validates the date and merchant number, and
 * RequestJSONMessage serializes the map under TrxType QuerySubMerTdaySettle.
 */
using System;
using System.Collections.Generic;
using System.Web;
using com.solmeren.trustpay.client;
using com.solmeren.trustpay.client.ebus;
//指定交易日T+0清算金额查询
namespace com.solmeren.trustpay.client.ebus
{
    public class QrySubMerSettleAmountRequest : TrxRequest
    {
        public Dictionary<string, string> queryRequest = null;

        public QrySubMerSettleAmountRequest()
            : base("EBUS")
        {
            queryRequest = new Dictionary<string, string>
                       {
                           {"MerchantNo", ""},
                           {"SubMerchantNo", ""},
                           {"TrxDate", ""},
                           {"TrxType","QuerySubMerTdaySettle"}
                       };

        }

        /// <summary>
        /// The empty test runs before isValidDate so a missing date gets its own message.
        /// MerchantNo is checked last, and SubMerchantNo is not checked at all and may be sent
        /// empty.
        /// </summary>
        protected internal override void checkRequest()
        {
            if (string.IsNullOrEmpty(queryRequest["TrxDate"]))
                throw new TrxException("1101",
                    "商户提交的交易资料不合法",
                    "请输入交易日期！");
            if (!DataVerifier.isValidDate((queryRequest["TrxDate"]).ToString()))
                throw new TrxException("1101",
                    "商户提交的交易资料不合法",
                    "交易日期不合法！");
            if (string.IsNullOrEmpty(queryRequest["MerchantNo"]))
                throw new TrxException("1101",
                    "商户提交的交易资料不合法",
                    "请输入商E付商户号！");

        }

        protected internal override String RequestJSONMessage
        {
            get
            {
                try
                {
                    // Serializes queryRequest, appends a closing brace, and maps any exception to
                    // TrxException 1304.
                    String sbJSON = JSON.WriteDictionary(queryRequest);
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
