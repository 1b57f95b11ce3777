/*
 * Builds a status query for an outward transfer: the caller sets TransferNo in dicRequest,
 * checkRequest requires it to be non-empty, and RequestJSONMessage serializes the map with TrxType
 * QueryTransferOut.
 */
using System;
using System.Collections.Generic;
using System.Web;
using com.solmeren.trustpay.client;
using com.solmeren.trustpay.client.ebus;

//外转（出金）交易状态查询
namespace com.solmeren.trustpay.client.ebus
{
    public class QueryTransferOut : TrxRequest
    {
        public Dictionary<string, string> dicRequest = null;
        public QueryTransferOut()
            : base("EBUS")
        {
            dicRequest = new Dictionary<string, string>
                       {
                           {"TransferNo", ""},
                           {"TrxType","QueryTransferOut"}
                       };
        }

        protected internal override void checkRequest()
        {

            // A null or empty TransferNo is rejected with code 1101; any other text passes.
            if (string.IsNullOrEmpty(dicRequest["TransferNo"]))
                throw new TrxException("1101",
                    "商户提交的交易资料不合法",
                    "请输入外转（出金）交易编号！");
        }

        protected internal override String RequestJSONMessage
        {
            get
            {
                try
                {
                    // Serialization failures are rethrown as TrxException 1304.
                    String sbJSON = JSON.WriteDictionary(dicRequest);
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
