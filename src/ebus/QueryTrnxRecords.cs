/*
 * Builds a QueryTrnxRecords message from one flat queryRequest dictionary, which already carries
 * TrxType. Callers set the values, and checkRequest checks the settlement date, an hour window and
 * the ZIP flag. RequestJSONMessage then serializes the dictionary and appends a closing brace.
 */
using System;
using System.Collections.Generic;

namespace com.solmeren.trustpay.client.ebus
{
	public class QueryTrnxRecords : TrxRequest
	{
        public Dictionary<String, String> queryRequest = null;

		public QueryTrnxRecords()
            : base("EBUS")
		{
            queryRequest = new Dictionary<String, String>() {
                { "SettleDate" , ""},
                { "SettleStartHour" , ""},
                { "SettleEndHour" , ""},
                { "ZIP" , ""},
                { "TrxType" , TrnxType.TRX_TYPE_QUERYTRNXRECORDS }
            };
		}

        protected internal override void checkRequest()
        {
            if (!DataVerifier.isValidDate(queryRequest["SettleDate"].ToString()))
                throw new TrxException("1101", "商户提交的交易资料不合法", "对账日期不合法！");

            String settleStartHour = queryRequest["SettleStartHour"].ToString().Trim();
            String settleEndHour = queryRequest["SettleEndHour"].ToString().Trim();
            // After trimming, each hour must be one or two characters long, so blank input fails
            // here.
            if (settleStartHour.Length > 2 || settleStartHour.Length == 0 ||
                settleEndHour.Length > 2 || settleEndHour.Length == 0)
                throw new TrxException("1101", "商户提交的交易资料不合法", "查询起止时间不合法，必输输入0-23之间的有效时间段，且截止时间不小于开始时间！");
            // Padding makes string order follow numeric order for digits. Start "9" and end "10"
            // become "09" and "10", and "09" sorts first, so the window is accepted. Unpadded, "9"
            // would sort after "10". Equal hours also pass. The padded copies are only compared
            // and are never written back to queryRequest.
            settleStartHour = settleStartHour.Length < 2 ? "0" + settleStartHour : settleStartHour;
            settleEndHour = settleEndHour.Length < 2 ? "0" + settleEndHour : settleEndHour;
            if (settleStartHour.CompareTo("0") < 0 || settleStartHour.CompareTo("23") > 0 ||
                settleEndHour.CompareTo("0") < 0 || settleEndHour.CompareTo("23") > 0 ||
                settleStartHour.CompareTo(settleEndHour) > 0)
                throw new TrxException("1101", "商户提交的交易资料不合法", 
                    "对账起止时间不合法，必须输入0-23之间的有效时间段，且截止时间不小于开始时间！");

            // Only "1" or "0" is accepted.
            if (!queryRequest["ZIP"].ToString().Equals("1") && !queryRequest["ZIP"].ToString().Equals("0"))
            {
                throw new TrxException("1101", "商户提交的交易资料不合法", "压缩标识不合法！");
            }
        }

        protected internal override String RequestJSONMessage
		{
			get
			{
				try
				{
				    String resultJson;

				    resultJson = JSON.WriteDictionary(queryRequest);
				    resultJson += "}";

					return resultJson;
				}
					catch (Exception e)
				{
					throw new TrxException("1304", "解压缩交易记录时发生错误", e.Message);
				}
			}
		}
	}
}
