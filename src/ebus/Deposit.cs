/*
 * Builds an EBUS Deposit request. dicRequest carries the transaction-level fields and dicOrder the
 * order fields, and RequestJSONMessage writes them as request fields followed by an "Order"
 * object. checkRequest relies on the virtual isValid, whose version here returns an empty string,
 * so validation passes unless a subclass overrides it.
 */
using System;
using System.Collections.Generic;

namespace com.solmeren.trustpay.client.ebus
{
	public class Deposit : TrxRequest
	{
		public Dictionary<int, Dictionary<string, string>> dic { get; set; }
		public Dictionary<int, Dictionary<string, string>> dicSplitAccInfo { get; set; }

		public Dictionary<string, string> dicOrder = null;

		public Dictionary<string, string> dicRequest = null;

		public Deposit()
			: base("EBUS")
		{
			dicOrder = new Dictionary<string, string>
			{
				{"orderTimeoutDate", ""},
				{"OrderNo", ""},
				{"OrderAmount", ""},
				{"OrderDesc", ""}
			};

			dicRequest = new Dictionary<string, string>
			{
				{"TrxType", "Deposit"},
				{"PaymentLinkType",""},
                { "ReceiveSubMerchantNo",""},
				{"ResultNotifyURL", ""},
				{"MerchantRemarks", ""}
			};

			dic = new Dictionary<int, Dictionary<string, string>>();
            dicSplitAccInfo = new Dictionary<int, Dictionary<string, string>>();
		}
		protected internal override void checkRequest()
		{
			string sMsg = isValid();
			if (sMsg.Length != 0)
				throw new TrxException("1101", "商户提交的交易资料不合法", "订单信息不合法！[" + sMsg + "]");
		}

		/// <summary>
		/// Returns an empty message meaning valid. A subclass returns a non-empty message to make
		/// checkRequest throw code 1101 with that text in brackets.
		/// </summary>
		virtual public string isValid()
		{
			return "";
		}

		protected internal override string RequestJSONMessage
		{
			get
			{
				//交易端点与交易类型
				try
				{

					string sOrderJSON = "\"Order\":";
					sOrderJSON += JSON.WriteDictionary(dicOrder);
					// Two braces are appended after the order fields, where the single-dictionary
					// requests append one.
					sOrderJSON += "}}";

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
