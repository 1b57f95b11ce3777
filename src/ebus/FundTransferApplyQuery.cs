/*
 * Builds an EBUS "FundTransferApplyQuery" request from one dictionary. Its only checked value is
 * SerialNumber, which must not be empty, and the request is serialized as a single flat JSON
 * object.
 */
using System;
using System.Collections.Generic;

namespace com.solmeren.trustpay.client.ebus
{
    public class FundTransferApplyQuery : com.solmeren.trustpay.client.TrxRequest
    {
        /// <summary>
        /// The caller fills SerialNumber. TrxType is preset by the constructor.
        /// </summary>
        public Dictionary<string, string> fundTransferApplyQuery = null;
        public FundTransferApplyQuery()
            : base(TrxRequest.EC_MERCHANT_TYPE_EBUS)
        {//ECMerchantType
            // SerialNumber starts as "", so checkRequest fails until it is set.
            fundTransferApplyQuery = new Dictionary<string, string> { { "TrxType", "FundTransferApplyQuery" }, { "SerialNumber", "" } };
        }

        // implements interface
        /// <summary>	检查请求对象是否符合接口规范
        /// </summary>
        /// <exception cref="com.solmeren.trustpay.client.TrxException">检查有任一项目不符合接口规范，则会报错误讯息收集器。
        /// </exception>
        protected internal override void checkRequest()
        {
            // Only an empty string is rejected. The format of the number is not checked.
            if (fundTransferApplyQuery["SerialNumber"].ToString().Equals(""))
                throw new TrxException("1101", "商户提交的交易资料不合法", "序号未设定！");
            
        }

        protected internal override string RequestJSONMessage
        {
            get
            {
                try
                {

                    // For example, this yields
                    // {"TrxType":"FundTransferApplyQuery","SerialNumber":"123"} once the closing
                    // brace below is added.
                    String sRequestJSON = JSON.WriteDictionary(fundTransferApplyQuery);
                    sRequestJSON += "}";
                    
                    return sRequestJSON;
                }
                catch (Exception e)
                {
                    throw new TrxException("1304", "解压缩交易记录时发生错误", e.Message);
                }
            }
        }
    }
}
