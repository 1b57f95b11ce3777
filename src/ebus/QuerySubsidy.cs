/*
 * Builds a query for a transfer between a merchant and its sub-merchants, keyed by
 * InternalTransferNo: checkRequest asks the virtual isValid for a reason text and throws code 1101
 * when it is non-empty, and RequestJSONMessage serializes dicRequest.
 */
using System;
using System.Collections.Generic;
using com.solmeren.trustpay.client;
using com.solmeren.trustpay.client.ebus;
//商E捷2.0商户子商户转账查询交易
namespace com.solmeren.trustpay.client.ebus
{
    public class QuerySubsidy : TrxRequest
    {
        public Dictionary<string, string> dicRequest = null;
        public QuerySubsidy()
            : base("EBUS")
        {
            dicRequest = new Dictionary<string, string>
                       {
                           {"TrxType","QuerySubsidy"},
                           {"InternalTransferNo",""}
                       };
        }


        protected internal override void checkRequest()
        {
            String sinvalid = isValid();
            if (sinvalid.Length > 0)
                throw new TrxException("1101",
                    "商户提交的交易资料不合法",
                    "订单信息不合法！[" + sinvalid + "]");
        }
        public virtual String isValid()
        {
            // The transfer number and 60 go to DataVerifier.isValidString; a false result becomes
            // the reason that checkRequest wraps. A derived class can override isValid to add
            // rules.
            if (!DataVerifier.isValidString(dicRequest["InternalTransferNo"].ToString(), 60))
                return "交易编号不合法！";

            return "";
        }
        protected internal override String RequestJSONMessage
        {
            get
            {
                try
                {
                    // Serializer errors become TrxException 1304.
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
