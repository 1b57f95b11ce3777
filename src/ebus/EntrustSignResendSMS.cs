/*
 * Builds an EntrustSignResendSMS request from an agreement number, SignNo, and a card number,
 * CustomAccNo. checkRequest rejects a null dictionary, then an empty SignNo, then an empty
 * CustomAccNo. RequestJSONMessage serializes the dictionary with a closing brace.
 */
namespace com.solmeren.trustpay.client.ebus
{
    using com.solmeren.trustpay.client;
    using System;
    using System.Collections.Generic;

    public class EntrustSignResendSMS : TrxRequest
    {
        //商户设定的交易内容
        public Dictionary<int, Dictionary<string, string>> dic { get; set; }
        //商户端庄家兼对账用交易金额明细汇总
        public decimal iSumAmount = 0;

        //商户提交的请求信息
        public Dictionary<string, string> merchantInfoRequest = null;

        public EntrustSignResendSMS()
            : base("EBUS")
        {
            // TrxType is fixed; the other two keys start empty and fail checkRequest until set.
            merchantInfoRequest = new Dictionary<string, string>(){
                 {"SignNo", ""},//签约号
                 {"CustomAccNo", ""},//签约卡号
                 {"TrxType", "EntrustSignResendSMS"}
             };

            dic = new Dictionary<int, Dictionary<string, string>>();
        }

        protected internal override void checkRequest()
        {
            if (merchantInfoRequest == null)
                throw new com.solmeren.trustpay.client.TrxException("1101", "商户提交的交易资料不合法", "签约信息不允许为空");
            if (merchantInfoRequest["SignNo"].ToString().Equals(""))
                throw new com.solmeren.trustpay.client.TrxException("1101", "商户提交的交易资料不合法", "签约编号未设定！");
            // Only presence is checked; the card number's length and format are not.
            if (merchantInfoRequest["CustomAccNo"].ToString().Equals(""))
                throw new com.solmeren.trustpay.client.TrxException("1101", "商户提交的交易资料不合法", "签约卡号未设定！");
        }

        protected internal override string RequestJSONMessage
        {
            get
            {
                try
                {
                    string requestJSON = JSON.WriteDictionary(merchantInfoRequest);

                    // The brace closes the object whose members WriteDictionary wrote; errors are
                    // rethrown as TrxException code 1304.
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
