/*
 * Builds the QrySubMerReviewStatus request from qryRequest, which starts with an empty
 * SubMerchantNo and SerialNo; RequestJSONMessage serializes that map as it stands.
 */
using System;
using System.Collections.Generic;
using System.Web;
using com.solmeren.trustpay.client;
using com.solmeren.trustpay.client.ebus;

//查询子商户审核状态
namespace com.solmeren.trustpay.client.ebus
{
    public class QrySubMerReviewStatus : TrxRequest
    {
        public Dictionary<int, Dictionary<string, string>> dic { get; set; }
        // 订单总金额
        public Decimal iSumAmount = 0;
        public Dictionary<string, string> qryRequest = null;

        public QrySubMerReviewStatus()
            : base("EBUS")
        {
            qryRequest = new Dictionary<string, string>
                       {
                           {"SubMerchantNo", ""},
                           {"SerialNo", ""},
                            {"TrxType","QrySubMerReviewStatus"}
                       };
            dic = new Dictionary<Int32, Dictionary<string, String>>();

        }

        /// <summary>
        /// No field is checked, so empty SubMerchantNo and SerialNo values are sent unchanged.
        /// </summary>
        protected internal override void checkRequest()
        {
        }

        protected internal override String RequestJSONMessage
        {
            get
            {
                try
                {
                    // Only qryRequest is serialized; dic and iSumAmount play no part in the
                    // message. Serializer failures surface as TrxException 1304.
                    String sbJSON = JSON.WriteDictionary(qryRequest);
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
