/*
 * Builds a query for the result of an authentication order: the caller sets TransferNo in
 * dicRequest, checkRequest rejects a null or empty value, and RequestJSONMessage serializes the
 * map with TrxType QueryAuthenMerchant.
 */
using System;
using System.Collections.Generic;
using System.Web;
using com.solmeren.trustpay.client;
using com.solmeren.trustpay.client.ebus;

//查询鉴权订单处理结果
namespace com.solmeren.trustpay.client.ebus
{
    public class QueryAuthenMerchant : TrxRequest
    {
        public Dictionary<string, string> dicRequest = null;
        public QueryAuthenMerchant()
            : base("EBUS")
        {
            dicRequest = new Dictionary<string, string>
                       {
                           {"TransferNo", ""},
                           {"TrxType","QueryAuthenMerchant"}
                       };
        }

        protected internal override void checkRequest()
        {

            // Only presence is enforced; the length and format of TransferNo are not examined.
            if (string.IsNullOrEmpty(dicRequest["TransferNo"]))
                throw new TrxException("1101",
                    "商户提交的交易资料不合法",
                    "请输入鉴权订单编号！");
        }

        protected internal override String RequestJSONMessage
        {
            get
            {
                try
                {
                    // Serializer failures are rethrown as TrxException 1304 with the original
                    // message as detail.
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
