/*
 * Builds an EBUS QrySubMerchantInfo request keyed by a single SubMerId. checkRequest checks
 * nothing, so an empty SubMerId is sent as is. RequestJSONMessage returns the dictionary's JSON
 * followed by a closing brace.
 */
using System;
using System.Collections.Generic;

namespace com.solmeren.trustpay.client.ebus
{
    public class QrySubMerchantInfo : TrxRequest
    {
        public Dictionary<string, string> dicRequest = null;

        public QrySubMerchantInfo()
            : base("EBUS")
        {
            dicRequest = new Dictionary<string, string>
			{
                {"SubMerId", ""},
                {"TrxType", "QrySubMerchantInfo"}
			};
        }
        protected internal override void checkRequest()
        {
            
        }

        protected internal override string RequestJSONMessage
        {
            get
            {
                //交易端点与交易类型
                try
                {

                    // The appended brace follows WriteDictionary's output directly, with no nested
                    // objects in between.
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
