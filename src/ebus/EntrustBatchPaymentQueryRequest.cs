/*
 * Builds a query for a batch of entrust payments identified by BatchNo and BatchDate, validates
 * both in checkRequest, and serialises the single dictionary with a trailing brace. Two helpers
 * translate status codes from the response into Chinese text for display.
 */
using System;
using System.Collections.Generic;

namespace com.solmeren.trustpay.client.ebus
{	
	public class EntrustBatchPaymentQueryRequest : TrxRequest
	{
		//订单信息		
		public Dictionary<string, string> agentBatchQueryRequest = null;  
		
		/**
		 * 构造函数
		 */
		public EntrustBatchPaymentQueryRequest()
			: base("EBUS")
		{
			agentBatchQueryRequest = new Dictionary<string, string> 
			{
				{"BatchNo",		   ""},
				{"BatchDate",		       ""},

                //交易端点与交易类型
                {"TrxType", "EntrustBatchQuery"}
			};
		}
		protected internal override void checkRequest()
		{ 
			// BatchNo is checked against ILength.BATCHNO_LEN first, so a bad number is reported
			// before a bad date.
			if (!DataVerifier.isValidString(agentBatchQueryRequest["BatchNo"].ToString(),ILength.BATCHNO_LEN))
				throw new TrxException("1101", "商户提交的交易资料不合法", "批次号长度超过限制或为空");
			if (!DataVerifier.isValidDate(agentBatchQueryRequest["BatchDate"].ToString()))
				throw new TrxException("1101", "商户提交的交易资料不合法", "批次日期格式不正确"); 
		}

		/**
		 * 批次状态英文转化为中文
		 */
		public string getBatchSatusChinese(string aStatus)
		{
			// Maps batch status codes "0" to "5". Any other string, including an empty one, yields
			// the unknown-status text, and a null argument throws NullReferenceException because
			// Equals is called on it.
			string sDesp = "";
			if (aStatus.Equals("0")) {
				sDesp = "批量待复核";
			} else if (aStatus.Equals("1")) {
				sDesp = "批量复核通过待发送";
			} else if (aStatus.Equals("2")) {
				sDesp = "批量复核被驳回";
			} else if (aStatus.Equals("3")) {
				sDesp = "批量等待处理";
			} else if (aStatus.Equals("4")) {
				sDesp = "批量提交成功";
			} else if (aStatus.Equals("5")) {
				sDesp = "批量提交失败";
			} else {
				sDesp = "未知状态"; 
			}
			return sDesp;		
		}
		
		/**
		 * 批次中每笔交易状态转化为中文
		 */
		public string getBatchDetailStatusChinese(string aStatus)
		{
			string sDesp = "";
			// Detail status uses "X" for not processed and "0" for success, so "0" means something
			// different here than in getBatchSatusChinese.
			if (aStatus.Equals("X")) {
				sDesp = "未处理";
			}else if (aStatus.Equals("0")) {
				sDesp = "处理成功";
			}else if (aStatus.Equals("1")) {
				sDesp = "处理失败";
			} else if (aStatus.Equals("2")) {
				sDesp = "无回应";
			} else {
				sDesp = "未知状态"; 
			}
			return sDesp;
		}

		protected internal override string RequestJSONMessage
		{
			get
			{
				//交易端点与交易类型			
				try
				{
					
					string sAgentBatchJSON = JSON.WriteDictionary(agentBatchQueryRequest);					
					sAgentBatchJSON += "}";
			       
					return sAgentBatchJSON;
				}
				catch (Exception ex)
				{
					throw new TrxException("1304", "解压缩交易记录时发生错误", ex.Message);
				}
			}
		}
	}
}
