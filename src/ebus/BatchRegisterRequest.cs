/*
 * Builds a batch-register request for the EBUS endpoint. Header fields sit in batchRegisterRequest
 * and detail rows sit in dic, keyed by integer. checkRequest validates each row's SubAmt, and
 * RequestJSONMessage joins the header and the rows into one JSON string.
 */
using System;
using System.Collections.Generic;

namespace com.solmeren.trustpay.client.ebus
{
    public class BatchRegisterRequest : TrxRequest
    {
        //订单信息
        public Dictionary<int, Dictionary<string, string>> dic { get; set; }
        //xml根元素“BatchRegisterRequest“中包含的内容		
        public Dictionary<string, string> batchRegisterRequest = null;

        /**
		 * 构造函数
		 */
        public BatchRegisterRequest()
            : base("EBUS")
        {
            // Every header key starts empty except TrxType, which fixes the transaction type to
            // BatchRegister; callers fill the rest by key.
            batchRegisterRequest = new Dictionary<string, string>
			{
				{"RequestNo",		   ""},
				{"OrderNo",		       ""},
                {"OrderDate" ,     "" },
				{"OrderAmount",		   ""},
				{"TrnxCode",	   ""},
                {"TrnxType",       ""},
                {"CurrencyCode",   "" },
				{"CustomId",	   ""},
				{"ProductName",	   ""},
				{"Remark",     ""},
				
                //交易端点与交易类型
                {"TrxType", "BatchRegister"}
			};

            dic = new Dictionary<int, Dictionary<string, string>>();
        }
        protected internal override void checkRequest()
        {
            // Only detail rows are checked, never header fields. An empty dic passes, and a row
            // lacking SubAmt throws KeyNotFoundException from the indexer rather than
            // TrxException.
            foreach (int i in dic.Keys)
            {
                // Every detail entry must contain SubAmt, a valid amount.
                if (!DataVerifier.isValidAmount(dic[i]["SubAmt"].ToString(), 2))
                    throw new TrxException("1101", "商户提交的交易资料不合法", "订单明细中交易金额不合法！");
            }
        }

        protected internal override string RequestJSONMessage
        {
            get
            {
                //交易端点与交易类型
                try
                {
                    // Output layout is the header fields, a comma, then "OrderData": with all rows
                    // from WriteDictionarys, then a closing brace.
                    string sOrderJSON = "\"OrderData\":";
                    sOrderJSON += JSON.WriteDictionarys(dic);
                    sOrderJSON += "}";
                    string sRequestJSON = JSON.WriteDictionary(batchRegisterRequest);
                    sRequestJSON += ",";
                    sRequestJSON += sOrderJSON;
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
