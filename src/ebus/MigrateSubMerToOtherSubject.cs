/*
 * Builds a MigrateSubMerToOtherSubject request naming a source merchant, its sub-merchant and a
 * target sub-merchant. checkRequest requires the dictionary and both source numbers, but does not
 * check CustomToSubMerchantNo. RequestJSONMessage serializes the dictionary and closes it with a
 * brace.
 */
namespace com.solmeren.trustpay.client.ebus
{
    using com.solmeren.trustpay.client;
    using System;
    using System.Collections.Generic;

    public class MigrateSubMerToOtherSubject : TrxRequest
    {
        //商户设定的交易内容
        public Dictionary<int, Dictionary<string, string>> dic { get; set; }
        //商户端庄家兼对账用交易金额明细汇总
        public decimal iSumAmount = 0;

        //商户提交的请求信息
        public Dictionary<string, string> merchantInfoRequest = null;

        public MigrateSubMerToOtherSubject()
            : base("EBUS")
        {
            // TrxType is fixed; all three merchant numbers start empty.
            merchantInfoRequest = new Dictionary<string, string>(){
                {"FromMerchantNo", ""}, //母商户号
                 {"FromSubMerchantNo", ""},//原子商户号 
                 {"CustomToSubMerchantNo", ""},//子商户账户迁移关系到新的子商户下
                 {"TrxType", "MigrateSubMerToOtherSubject"}
             };

            dic = new Dictionary<int, Dictionary<string, string>>();
        }

        protected internal override void checkRequest()
        {
            // Covers a caller setting the public field to null; a replacement lacking a key would
            // make the lookups below throw KeyNotFoundException.
            if (merchantInfoRequest == null)
                throw new com.solmeren.trustpay.client.TrxException("1101", "商户提交的交易资料不合法", "原商户信息不允许为空");
            if (merchantInfoRequest["FromMerchantNo"].ToString().Equals(""))
                throw new com.solmeren.trustpay.client.TrxException("1101", "商户提交的交易资料不合法", "原商户号未设定！");
            // CustomToSubMerchantNo is not validated, so an empty target goes out as set.
            if (merchantInfoRequest["FromSubMerchantNo"].ToString().Equals(""))
                throw new com.solmeren.trustpay.client.TrxException("1101", "商户提交的交易资料不合法", "原子商户号未设定！");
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
