/*
 * Builds an EntrustUnSign request holding SignNo and OrderNo. checkRequest has an empty body, so
 * RequestJSONMessage serializes the dictionary as the caller set it and closes it with a brace.
 */
namespace com.solmeren.trustpay.client.ebus
{
    using System;
    using System.Collections.Generic;
    using com.solmeren.trustpay.client;

    public class EntrustUnSignRequest : TrxRequest
    {
        //商户提交的请求信息
        public Dictionary<string, string> entrustUnSignRequest = null;

        public EntrustUnSignRequest()
            : base("EBUS")
        {
            // Both caller fields start empty and go out empty if never set; TrxType is fixed.
            entrustUnSignRequest = new Dictionary<string, string>(){
                 {"SignNo", ""},//签约号
                 {"OrderNo", ""}, //交易编号   
                 {"TrxType", "EntrustUnSign"}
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
                    string requestJSON = JSON.WriteDictionary(entrustUnSignRequest);
                    // The brace closes the object; errors are rethrown as TrxException code 1304.
                    requestJSON += "}";
                    return requestJSON;
                }
                catch (Exception e)
                {
                    throw new TrxException("1304", "解压缩交易记录时发生错误", e.Message);
                }
            }
        }
    }
}
