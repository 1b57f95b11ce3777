/*
 * Builds an EBUS MigrateSubMerchantInfo request naming a source merchant and a sub-merchant.
 * checkRequest performs no checks, so both numbers are sent exactly as the caller sets them.
 * RequestJSONMessage writes the dictionary followed by a closing brace.
 */
using System;
using System.Collections.Generic;
using com.solmeren.trustpay.client.ebus;

namespace com.solmeren.trustpay.client.ebus
{
    public class MigrateSubMerchantInfo : TrxRequest
    {
        //迁移原子商户号
        public Dictionary<string, string> dicRequest = null;

        public MigrateSubMerchantInfo()
            : base("EBUS")
        {
            // Both merchant numbers start empty; only TrxType is preset.
            dicRequest = new Dictionary<string, string>
			{
                {"FromMerchantNo", ""},
                {"SubMerchantNo", ""},
                {"TrxType", "MigrateSubMerchantInfo"}
			};
        }

        protected internal override void checkRequest()
        {
            
        }

        protected internal override string RequestJSONMessage
        {
            get
            {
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
