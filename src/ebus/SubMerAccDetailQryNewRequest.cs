/*
 * Builds an EBUS CheckSubMerAccDetailNew request for a sub-merchant's account details on one
 * accounting date. checkRequest requires SubMerchantNo and an AccDate accepted by
 * DataVerifier.isValidDate8. RequestJSONMessage writes the dictionary followed by a closing brace.
 */
using System;
using System.Collections.Generic;

namespace com.solmeren.trustpay.client.ebus
{
    public class SubMerAccDetailQryNewRequest : TrxRequest
    {
        //原单请求信息
        public Dictionary<string, string> dicRequest = null;

        public SubMerAccDetailQryNewRequest()
            : base("EBUS")
        {
            dicRequest = new Dictionary<string, string>
            {
                 {"SubMerchantNo",""},
                { "AccDate",  ""},
                { "NumEntryRec",""},
                { "JrnNo",""},
				
                //交易端点与交易类型
                { "TrxType", "CheckSubMerAccDetailNew"}

            };
        }

        protected internal override void checkRequest()
        {
            // IsNullOrEmpty rejects both null and empty values. NumEntryRec and JrnNo are not
            // checked and pass through as set.
            if (string.IsNullOrEmpty(dicRequest["SubMerchantNo"]))
                throw new TrxException("1101", "商户提交的交易资料不合法", "二级商户号不能为空！");
            // AccDate uses isValidDate8, a different verifier from the isValidDate used for batch
            // dates in the other requests.
            if (!DataVerifier.isValidDate8(dicRequest["AccDate"].ToString()))
                throw new TrxException("1101", "商户提交的交易资料不合法", "会计日期不合法！");

        }

        protected internal override string RequestJSONMessage
        {
            get
            {
                //交易端点与交易类型
                try
                {

                    string sRequestJSON = JSON.WriteDictionary(dicRequest);
                    sRequestJSON += "}";

                    return sRequestJSON;
                }
                catch (Exception ex)
                {
                    throw new TrxException("1304", "解压缩交易记录时发生错误", ex.Message);
                }
            }
        }
    }
}
