/*
 * Builds a request to download a third-party POS statement file: queryRequest holds the merchant
 * number, sub-merchant number and file date with TrxType fixed to SettlePOSThirdPartyStatement,
 * checkRequest requires all three fields, and RequestJSONMessage serializes the map.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.IO.Compression;
using com.solmeren.trustpay.client;
using com.solmeren.trustpay.client.ebus;

//刷宝账单下载
namespace com.solmeren.trustpay.client.ebus
{
    public class POSThirdFileDownload : TrxRequest
    {
        public Dictionary<string, string> queryRequest = null;


        public POSThirdFileDownload()
            : base("EBUS")
        {
            
            queryRequest = new Dictionary<string, string>
                       {
                           {"MerchantNo", ""},
                           {"SubMerchantNo",""},
                           {"FileDate", ""},
                           {"TrxType","SettlePOSThirdPartyStatement"}

                       };
         
        }

       
        protected internal override void checkRequest()
        {
             // FileDate is tested for presence first so an empty date gets its own message; only
             // then does DataVerifier.isValidDate judge its format.
             if (string.IsNullOrEmpty(queryRequest["FileDate"]))
                throw new TrxException("1101",
                    "商户提交的交易资料不合法",
                    "请输入下载对账单日期！");

            if (!DataVerifier.isValidDate((queryRequest["FileDate"]).ToString()))
                throw new TrxException("1101",
                    "商户提交的交易资料不合法",
                    "下载对账单日期不合法！");

            // MerchantNo and SubMerchantNo only need to be non-empty, and they are checked after
            // the date, so a bad date is reported first.
            if (string.IsNullOrEmpty(queryRequest["MerchantNo"]))
                throw new TrxException("1101",
                    "商户提交的交易资料不合法",
                    "请输入商E付商户号！");
            if (string.IsNullOrEmpty(queryRequest["SubMerchantNo"]))
                throw new TrxException("1101",
                    "商户提交的交易资料不合法",
                    "请输入二级商户号！");

        }

        protected internal override String RequestJSONMessage
        {
            get
            {
                try
                {
                    // Serializer errors become TrxException 1304; the output gets a closing brace
                    // appended.
                    String sbJSON = JSON.WriteDictionary(queryRequest);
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
