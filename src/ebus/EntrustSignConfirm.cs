/*
 * Builds an EntrustSignConfirm request that pairs an agreement's SignNo with the SMS verification
 * code. The caller sets both in merchantInfoRequest. checkRequest rejects a null dictionary, then
 * an empty SignNo, then an empty code, and RequestJSONMessage serializes the dictionary and closes
 * it.
 */
namespace com.solmeren.trustpay.client.ebus
{
    using com.solmeren.trustpay.client;
    using System;
    using System.Collections.Generic;

    public class EntrustSignConfirm : TrxRequest
    {
        //商户设定的交易内容
        public Dictionary<int, Dictionary<string, string>> dic { get; set; }
        //商户端庄家兼对账用交易金额明细汇总
        public decimal iSumAmount = 0;

        //商户提交的请求信息
        public Dictionary<string, string> merchantInfoRequest = null;

        public EntrustSignConfirm()
            : base("EBUS")
        {
            // TrxType is fixed; SignNo and VerificationCode start empty and fail checkRequest
            // until set.
            merchantInfoRequest = new Dictionary<string, string>(){
                {"SignNo", ""},//签约号
                 {"VerificationCode", ""},//短信验证码
                 {"TrxType", "EntrustSignConfirm"}
             };

            dic = new Dictionary<int, Dictionary<string, string>>();
        }

        protected internal override void checkRequest()
        {
            if (merchantInfoRequest == null)
                throw new com.solmeren.trustpay.client.TrxException("1101", "商户提交的交易资料不合法", "签约信息不允许为空");
            if (merchantInfoRequest["SignNo"].ToString().Equals(""))
                throw new com.solmeren.trustpay.client.TrxException("1101", "商户提交的交易资料不合法", "签约编号未设定！");
            // Only the presence of the code is checked, not its length or characters.
            if (merchantInfoRequest["VerificationCode"].ToString().Equals(""))
                throw new com.solmeren.trustpay.client.TrxException("1101", "商户提交的交易资料不合法", "短信验证码未设定！");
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
