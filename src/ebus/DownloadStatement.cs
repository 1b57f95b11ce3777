/*
 * Builds a DownloadStatement request. The caller sets StatementDate, StatementType and Zip in
 * merchantInfoRequest, and checkRequest requires each to be non-empty. RequestJSONMessage
 * serializes that dictionary and closes it with a brace.
 */
namespace com.solmeren.trustpay.client.ebus
{
    using com.solmeren.trustpay.client;
    using System;
    using System.Collections.Generic;

    public class DownloadStatement : TrxRequest
    {
        //商户设定的交易内容
        public Dictionary<int, Dictionary<string, string>> dic { get; set; }
        //商户端庄家兼对账用交易金额明细汇总
        public decimal iSumAmount = 0;

        //商户提交的请求信息
        public Dictionary<string, string> merchantInfoRequest = null;

        public DownloadStatement()
            : base("EBUS")
        {
            // TrxType is fixed; the three other keys start empty, which checkRequest rejects.
            merchantInfoRequest = new Dictionary<string, string>(){
                {"TrxType", "DownloadStatement"},
                 {"StatementDate", ""},//对账单日期
                 {"StatementType", ""},
                 {"Zip", ""}
             };

            dic = new Dictionary<int, Dictionary<string, string>>();
        }

        protected internal override void checkRequest()
        {
            // merchantInfoRequest is a public field, so a caller can replace it with null, which
            // is reported here rather than as a null reference; a replacement lacking one of the
            // keys makes the lookups below throw KeyNotFoundException.
            if (merchantInfoRequest == null)
                throw new com.solmeren.trustpay.client.TrxException("1101", "商户提交的交易资料不合法", "对账单信息不允许为空");
            // Only emptiness is checked; the date format and the values of the type and Zip fields
            // are not validated here.
            if (merchantInfoRequest["StatementDate"].ToString().Equals(""))
                throw new com.solmeren.trustpay.client.TrxException("1101", "商户提交的交易资料不合法", "对账单日期未设定！");
            if (merchantInfoRequest["StatementType"].ToString().Equals(""))
                throw new com.solmeren.trustpay.client.TrxException("1101", "商户提交的交易资料不合法", "对账单类型未设定！");
            if (merchantInfoRequest["Zip"].ToString().Equals(""))
                throw new com.solmeren.trustpay.client.TrxException("1101", "商户提交的交易资料不合法", "压缩标识未设定！");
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
