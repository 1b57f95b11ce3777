/*
 * Builds a fuzzy query by order number: the caller sets FuzzyOrderNo in dicRequest, checkRequest
 * rejects it when null or empty, and RequestJSONMessage serializes the map with the fixed TrxType
 * FuzzyQuery.
 */
using System;
using System.Collections.Generic;
using System.Web;
using com.solmeren.trustpay.client;
using com.solmeren.trustpay.client.ebus;


//模糊查询
namespace com.solmeren.trustpay.client.ebus
{
    public class FuzzyQuery : TrxRequest
    {
        public Dictionary<string, string> dicRequest = null;
        public FuzzyQuery()
            : base("EBUS")
        {
            dicRequest = new Dictionary<string, string>
                       {
                           {"FuzzyOrderNo", ""},
                           {"TrxType","FuzzyQuery"}
                       };

        }

        protected internal override void checkRequest()
        {

            // Only emptiness is tested; any non-empty text, even whitespace, passes.
            if (string.IsNullOrEmpty(dicRequest["FuzzyOrderNo"]))
                throw new TrxException("1101",
                    "商户提交的交易资料不合法",
                    "请输入模糊查询订单号交易编号！");
        }

        protected internal override String RequestJSONMessage
        {
            get
            {
                try
                {
                    // The serialized map gets one closing brace appended; errors surface as
                    // TrxException 1304.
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
