/*
 * Builds an entrust batch-payment request: agentBatch holds the batch header, dic holds one row
 * per payment, and dicRequest holds the receiving account and currency. The caller must also set
 * iSumAmount to the sum of the row amounts, because checkRequest compares it with TotalAmount
 * rather than adding up the rows itself. checkRequest checks header count and total, then header
 * formats, currency and every row, throwing TrxException at the first failure. RequestJSONMessage
 * writes the request fields followed by an "EntrustBatch" header object and a "Details" array.
 */
using System;
using System.Collections.Generic;

namespace com.solmeren.trustpay.client.ebus
{	
	public class EntrustBatchPaymentRequest : TrxRequest
	{	
		//批量扣款请求
		public Dictionary<int, Dictionary<string, string>> dic { get; set; }
		//批量交易总金额
		public decimal iSumAmount = 0m;  
		//批量扣款信息	
		public Dictionary<string, string> agentBatch = null;
		//交易端点与交易类型
		public Dictionary<string, string> dicRequest = null;
		
		/**
		 * 构造函数
		 */
		public EntrustBatchPaymentRequest()
			: base("EBUS")
		{
			agentBatch = new Dictionary<string, string> 
			{
				{"BatchNo",		   ""},
				{"BatchDate",		       ""},
                { "BatchTime", "" },
                { "TotalCount", "" },
                { "TotalAmount", "" }
			};

			dicRequest = new Dictionary<string, string> 
			{
				
                //交易端点与交易类型
				{"TrxType", "EntrustBatch"},
                {"ReceiveAccount",""},
                { "ReceiveAccName", "" },
                { "CurrencyCode", "" }
			};
			dic = new Dictionary<int, Dictionary<string, string>>();
		}
		protected internal override void checkRequest()
		{
			//批量授权扣款信息
			if (agentBatch == null)
			    throw new TrxException("1101", "商户提交的交易资料不合法", "批次信息不允许为空");
			
			//批次中的总笔数和批量授权扣款会话编号
			int tTotalCount;
			// TotalCount must parse as an int equal to the row count: with three rows "3" passes,
			// while "4" or "three" fails. tTotalCount is reused by the later TotalCount check.
			if (!int.TryParse(agentBatch["TotalCount"].ToString(), out tTotalCount) || tTotalCount != dic.Count)
			{
			   throw new TrxException("1101", "商户提交的交易资料不合法", "批内明细合计笔数(" + dic.Count + ")与批次的总笔数(" + agentBatch["TotalCount"] + ")不符");
			}
			if (dic.Count > ILength.MAXSUMCOUNT)
			{
			   throw new TrxException("1101", "商户提交的交易资料不合法", "批次的总笔数(" + dic.Count + ")超过最大限制(" + ILength.MAXSUMCOUNT + ")");
			}
			   
            // A decimal.Parse failure becomes code 1100. The comparison below uses decimal
            // equality, which ignores trailing zeros, so "10.50" matches an iSumAmount of 10.5m.
            decimal TotalAmount = 0m;
			try 
			{
				TotalAmount = decimal.Parse(agentBatch["TotalAmount"].ToString());
			}				
			catch (Exception) 
			{
                throw new TrxException("1100", "批量授权扣款总金额不正确");
			}
			//批次中的总金额和批量授权扣款会话编号
			if (TotalAmount != iSumAmount)
			{
                throw new TrxException("1101", "商户提交的交易资料不合法", "批内明细合计金额(" + agentBatch["TotalAmount"] + ")与批次的总金额(" + iSumAmount + ")不符");
			}

            // Format checks run only after the count and sum checks, so a TotalAmount that parses
            // but disagrees with iSumAmount is reported by the sum check before any format
            // message.
            if (!DataVerifier.isValidString(agentBatch["BatchNo"].ToString(), ILength.BATCHNO_LEN))
                throw new TrxException("1101", "商户提交的交易资料不合法", "批次号长度超过限制或为空");
            if (!DataVerifier.isValidDate(agentBatch["BatchDate"].ToString()))
                throw new TrxException("1101", "商户提交的交易资料不合法", "批次日期格式不正确"); 
            if (!DataVerifier.isValidTime(agentBatch["BatchTime"].ToString()))
                throw new TrxException("1101", "商户提交的交易资料不合法", "批次时间格式不正确");
            if (!DataVerifier.isValidAmount(agentBatch["TotalAmount"].ToString(), 2))
                throw new TrxException("1101", "商户提交的交易资料不合法", "批量授权扣款总金额不正确");
            if (!DataVerifier.isValid(agentBatch["TotalCount"].ToString()) || tTotalCount > ILength.MAXSUMCOUNT)
                throw new TrxException("1101", "商户提交的交易资料不合法", "批量授权扣款总笔数不合法");

            // Only currency code "156" is accepted; an empty CurrencyCode fails here.
            if (!dicRequest["CurrencyCode"].ToString().Equals("156"))
                throw new TrxException("1101", "商户提交的交易资料不合法", "币种不合法");

            // Each row must hold SeqNo, OrderNo, EntrustSignNo, OrderAmount and BusinessCode. A
            // missing key throws KeyNotFoundException, and row errors use code 1100 instead of
            // 1101.
            foreach (int i in dic.Keys)
            {
                if (!DataVerifier.isValid(dic[i]["SeqNo"].ToString()))
                    throw new TrxException("1100", "商户提交的交易资料不合法", "序列号不合法");
                if (!DataVerifier.isValidString(dic[i]["OrderNo"].ToString(),ILength.ORDERID_LEN))
                    throw new TrxException("1100", "商户提交的交易资料不合法", "交易编号不合法");
                if (string.IsNullOrEmpty(dic[i]["EntrustSignNo"].ToString()) )
                    throw new TrxException("1100", "商户提交的交易资料不合法", "授权支付签约号不合法");
                if (!DataVerifier.isValidAmount(dic[i]["OrderAmount"].ToString(), 2))
                    throw new TrxException("1100", "商户提交的交易资料不合法", "账单金额不合法");
                if (!DataVerifier.isValid(dic[i]["BusinessCode"].ToString()))
                    throw new TrxException("1100", "商户提交的交易资料不合法", "业务种类不合法");
            }
          
			 
		} 

		protected internal override string RequestJSONMessage
		{
			get
			{
				//交易端点与交易类型
				try
				{

					string sOrderJSON = "\"EntrustBatch\":";					
					sOrderJSON += JSON.WriteDictionary(agentBatch);
					sOrderJSON += "},\"Details\":";					
					sOrderJSON += JSON.WriteDictionarys(dic);
					sOrderJSON += "}";
					
					string sRequestJSON = JSON.WriteDictionary(dicRequest);					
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
