/*
 * Tests one request class each for queries, statements and settlement. Each test fills the
 * request's dictionary, often with Set taking key/value pairs. It then expects AssertAccepted with
 * the transaction name and one echoed field, and finally breaks fields and expects AssertRefused
 * with a code and message. Broken values stay broken for the next step, so when two fields are bad
 * the expected message shows which check the class runs first. Statement builds a valid
 * DownloadStatement that two tests share.
 */
using com.solmeren.trustpay.client.ebus;
using Xunit;
using static com.solmeren.trustpay.client.tests.TrustPayTestSupport;

namespace com.solmeren.trustpay.client.tests
{
	//查询、对账单与清算类请求
	public class QueryRequestsTests
	{
		// ---- 订单与批次查询 ----
		[Fact]
		public void QueryOrderRequestIsPostedAndChecked()
		{
			QueryOrderRequest tRequest = new QueryOrderRequest();
			Set(tRequest.queryRequest, "PayTypeID", "ImmediatePay", "OrderNo", "ON-PAY", "QueryDetail", "true");
			AssertAccepted(tRequest, "Query", "QueryDetail", "true");
			// Upper-case TRUE is refused while true is accepted, so the value is compared
			// case-sensitively.
			tRequest.queryRequest["QueryDetail"] = "TRUE";
			AssertRefused(tRequest, "1100", "QueryType设定非法！");
			tRequest.queryRequest["OrderNo"] = "";
			// QueryDetail is still TRUE here, yet the order-number message comes back, so the
			// order number is checked first.
			AssertRefused(tRequest, "1100", "设定交易编号不合法！");
		}

		[Fact]
		public void QueryBatchRequestIsPostedAndChecked()
		{
			QueryBatchRequest tRequest = new QueryBatchRequest();
			Set(tRequest.queryBatchRequest, "BatchDate", "2026/12/13", "BatchTime", "10:00:00", "SerialNumber", "B-REFUND");
			AssertAccepted(tRequest, "QueryBatchRefund", "SerialNumber", "B-REFUND");
			tRequest.queryBatchRequest["SerialNumber"] = "";
			AssertRefused(tRequest, "1101", "批量编号不合法！");
			tRequest.queryBatchRequest["BatchTime"] = "";
			// SerialNumber is still empty, but the time message comes back with 1100, so the time
			// is checked before the serial number.
			AssertRefused(tRequest, "1100", "订单时间不合法！");
		}

		[Fact]
		public void QueryTrnxRecordsIsPosted()
		{
			QueryTrnxRecords tRequest = new QueryTrnxRecords();
			Set(tRequest.queryRequest, "SettleDate", "2026/12/13", "SettleStartHour", "8", "SettleEndHour", "17", "ZIP", "0");
			AssertAccepted(tRequest, "QueryTrnxRecords", "SettleEndHour", "17");
		}

		/// <summary>
		/// An empty start hour or a three-digit end hour fails the first hour check. A start of 18
		/// after an end of 17, or an end of 24, passes that check and fails the second one. A ZIP
		/// of 2 and a date without slashes each fail on their own, with the other fields valid.
		/// </summary>
		[Theory]
		[InlineData("2026/12/13", "", "17", "0", "查询起止时间不合法")]
		[InlineData("2026/12/13", "8", "100", "0", "查询起止时间不合法")]
		[InlineData("2026/12/13", "18", "17", "0", "对账起止时间不合法")]
		[InlineData("2026/12/13", "8", "24", "0", "对账起止时间不合法")]
		[InlineData("2026/12/13", "8", "17", "2", "压缩标识不合法！")]
		[InlineData("20261213", "8", "17", "0", "对账日期不合法！")]
		public void QueryTrnxRecordsRules(string aDate, string aStartHour, string aEndHour, string aZip, string aReason)
		{
			QueryTrnxRecords tRequest = new QueryTrnxRecords();
			Set(tRequest.queryRequest, "SettleDate", aDate, "SettleStartHour", aStartHour, "SettleEndHour", aEndHour, "ZIP", aZip);
			AssertRefused(tRequest, "1101", aReason);
		}

		[Fact]
		public void FuzzyQueryIsPostedAndChecked()
		{
			FuzzyQuery tRequest = new FuzzyQuery();
			tRequest.dicRequest["FuzzyOrderNo"] = "ON-";
			AssertAccepted(tRequest, "FuzzyQuery", "FuzzyOrderNo", "ON-");
			tRequest.dicRequest["FuzzyOrderNo"] = "";
			AssertRefused(tRequest, "1101", "请输入模糊查询订单号交易编号！");
		}

		[Fact]
		public void AgentBatchPaymentQueryRequestIsPostedAndChecked()
		{
			AgentBatchPaymentQueryRequest tRequest = new AgentBatchPaymentQueryRequest();
			Set(tRequest.agentBatchQueryRequest, "BatchNo", "B-AGENT", "BatchDate", "2026/12/13");
			AssertAccepted(tRequest, "AgentBatchQuery", "BatchNo", "B-AGENT");
			tRequest.agentBatchQueryRequest["BatchDate"] = "20261213";
			// Only the slash form 2026/12/13 is accepted for BatchDate.
			AssertRefused(tRequest, "1101", "批次日期格式不正确");
		}

		[Fact]
		public void EntrustBatchPaymentQueryRequestIsPostedAndChecked()
		{
			EntrustBatchPaymentQueryRequest tRequest = new EntrustBatchPaymentQueryRequest();
			Set(tRequest.agentBatchQueryRequest, "BatchNo", "B-ENTRUST", "BatchDate", "2026/12/13");
			AssertAccepted(tRequest, "EntrustBatchQuery", "BatchNo", "B-ENTRUST");
			// 61 characters is refused while B-ENTRUST passes; the message covers both this length
			// limit and the empty case.
			tRequest.agentBatchQueryRequest["BatchNo"] = new string('B', 61);
			AssertRefused(tRequest, "1101", "批次号长度超过限制或为空");
		}

		[Fact]
		public void GetReceiptRequestIsPostedAndChecked()
		{
			GetReceiptRequest tRequest = new GetReceiptRequest();
			Set(tRequest.receiptRequest, "SubMerchantNo", "SM1", "OrderNo", "ON-PAY");
			AssertAccepted(tRequest, "GetReceipt", "SubMerchantNo", "SM1");
			// A 16-character SubMerchantNo is refused with 1100, while SM1 passes.
			tRequest.receiptRequest["SubMerchantNo"] = new string('S', 16);
			AssertRefused(tRequest, "1100", "设定二级商户号不合法！");
		}

		[Fact]
		public void QuerySubsidyIsPostedAndChecked()
		{
			QuerySubsidy tRequest = new QuerySubsidy();
			tRequest.dicRequest["InternalTransferNo"] = "IT1";
			AssertAccepted(tRequest, "QuerySubsidy", "InternalTransferNo", "IT1");
			tRequest.dicRequest["InternalTransferNo"] = "";
			// The message nests the field rule inside the order-information message.
			AssertRefused(tRequest, "1101", "订单信息不合法！[交易编号不合法！]");
		}

		// ---- 二级客户与二级商户查询 ----
		[Fact]
		public void QueryCustomInfoIsPostedAndChecked()
		{
			QueryCustomInfo tRequest = new QueryCustomInfo();
			tRequest.merchantInfoRequest["SubCustomId"] = "SC1";
			AssertAccepted(tRequest, "QueryCustomInfo", "SubCustomId", "SC1");
			tRequest.merchantInfoRequest["SubCustomId"] = "";
			AssertRefused(tRequest, "1101", "二级客户编号未设定！");
		}

		[Fact]
		public void QueryCustomAccDetailIsPostedAndChecked()
		{
			QueryCustomAccDetail tRequest = new QueryCustomAccDetail();
			Set(tRequest.merchantInfoRequest, "SubCustomNo", "SC1", "AccDate", "20261213");
			AssertAccepted(tRequest, "QueryCustomAccDetail", "AccDate", "20261213");
			tRequest.merchantInfoRequest["AccDate"] = "";
			AssertRefused(tRequest, "1101", "会计日期未设定！");
		}

		[Fact]
		public void QueryCustomTransDetailIsPostedAndChecked()
		{
			QueryCustomTransDetail tRequest = new QueryCustomTransDetail();
			Set(tRequest.merchantInfoRequest, "SubCustomNo", "SC1", "SelType", "1", "SDate", "20261201", "EDate", "20261213");
			AssertAccepted(tRequest, "QueryCustomTransDetail", "SDate", "20261201");
			tRequest.merchantInfoRequest["EDate"] = "";
			AssertRefused(tRequest, "1101", "结束日期未设定！");
		}

		[Fact]
		public void MerchantQuerySubMerTransDetailIsPosted()
		{
			MerchantQuerySubMerTransDetail tRequest = new MerchantQuerySubMerTransDetail();
			Set(tRequest.dicRequest, "SubMerchantNo", "SM1", "selType", "1", "sDate", "20261201", "eDate", "20261213");
			AssertAccepted(tRequest, "QuerySubMerTransDetail", "eDate", "20261213");
		}

		[Fact]
		public void SubMerAccDetailQryNewRequestIsPostedAndChecked()
		{
			SubMerAccDetailQryNewRequest tRequest = new SubMerAccDetailQryNewRequest();
			Set(tRequest.dicRequest, "SubMerchantNo", "SM1", "AccDate", "20240229");
			AssertAccepted(tRequest, "CheckSubMerAccDetailNew", "AccDate", "20240229");
			// 2023 is not a leap year, so 20230229 is not a real date, while 20240229 above
			// passes. The date is therefore checked against the calendar, not just its digits.
			tRequest.dicRequest["AccDate"] = "20230229";
			AssertRefused(tRequest, "1101", "会计日期不合法！");
			tRequest.dicRequest["SubMerchantNo"] = "";
			// AccDate is still bad, yet the empty sub-merchant message comes back, so
			// SubMerchantNo is checked first.
			AssertRefused(tRequest, "1101", "二级商户号不能为空！");
		}

		[Fact]
		public void QrySubMerSettleAmountRequestIsPostedAndChecked()
		{
			QrySubMerSettleAmountRequest tRequest = new QrySubMerSettleAmountRequest();
			Set(tRequest.queryRequest, "MerchantNo", Merchant1, "SubMerchantNo", "SM1", "TrxDate", "2026/12/13");
			AssertAccepted(tRequest, "QuerySubMerTdaySettle", "TrxDate", "2026/12/13");
			tRequest.queryRequest["MerchantNo"] = "";
			AssertRefused(tRequest, "1101", "请输入商E付商户号！");
			tRequest.queryRequest["TrxDate"] = "2026-12-13";
			// MerchantNo is still empty, but the date message comes back, so the dash form fails
			// before the merchant number is looked at.
			AssertRefused(tRequest, "1101", "交易日期不合法！");
		}

		// ---- 对账单与清算 ----
		private static DownloadStatement Statement()
		{
			DownloadStatement tRequest = new DownloadStatement();
			Set(tRequest.merchantInfoRequest, "StatementDate", "2026/12/13", "StatementType", "1", "Zip", "1");
			return tRequest;
		}

		[Fact]
		public void DownloadStatementIsPostedAndChecked()
		{
			DownloadStatement tRequest = Statement();
			AssertAccepted(tRequest, "DownloadStatement", "StatementDate", "2026/12/13");
			tRequest.merchantInfoRequest["Zip"] = "";
			AssertRefused(tRequest, "1101", "压缩标识未设定！");
		}

		[Fact]
		public void OnlyDownloadStatementGoesToTheFileUrl()
		{
			// With the transaction URL moved, the statement still gives 0000 while the payment
			// gives 1201, so DownloadStatement posts to a different address.
			Assert.Equal("0000|1201", RunIsolated(PostStatementAndPayment, "TrustPayTrxURL=/elsewhere/TrxReq"));
		}

		private static void PostStatementAndPayment()
		{
			Statement().postJSONRequest();
			// ReturnCode is read before the next post, because each post leaves its own message in
			// JSON.
			string tStatement = JSON.GetKeyValue("ReturnCode");
			SamplePayment("ON-ROUTE").postJSONRequest();
			SetResult(tStatement + "|" + JSON.GetKeyValue("ReturnCode"));
		}

		[Fact]
		public void POSThirdFileDownloadIsPostedAndChecked()
		{
			POSThirdFileDownload tRequest = new POSThirdFileDownload();
			Set(tRequest.queryRequest, "MerchantNo", Merchant1, "SubMerchantNo", "SM1", "FileDate", "2026/12/13");
			AssertAccepted(tRequest, "SettlePOSThirdPartyStatement", "FileDate", "2026/12/13");
			tRequest.queryRequest["SubMerchantNo"] = "";
			AssertRefused(tRequest, "1101", "请输入二级商户号！");
			tRequest.queryRequest["FileDate"] = "13/12/2026";
			// SubMerchantNo is still empty here, so the malformed date is checked before the
			// sub-merchant number.
			AssertRefused(tRequest, "1101", "下载对账单日期不合法！");
			tRequest.queryRequest["FileDate"] = "";
			// An empty date gets its own message, separate from the malformed-date one.
			AssertRefused(tRequest, "1101", "请输入下载对账单日期！");
		}

		[Fact]
		public void SettleQueryIsPostedAndChecked()
		{
			SettleQuery tRequest = new SettleQuery();
			// Unlike the other requests in this file, this one takes dashes, and the slash form
			// below is refused.
			tRequest.dicRequest["DataOfClearance"] = "2026-12-13";
			AssertAccepted(tRequest, "SettleQuery", "DataOfClearance", "2026-12-13");
			tRequest.dicRequest["DataOfClearance"] = "2026/12/13";
			AssertRefused(tRequest, "1101", "对账日期不合法！");
		}

		[Fact]
		public void SettleRequestAliWXDZHIsPostedAndChecked()
		{
			SettleRequestAliWXDZH tRequest = new SettleRequestAliWXDZH();
			Set(tRequest.dicRequest, "SettleDate", "2026/12/13", "ZIP", "1");
			AssertAccepted(tRequest, "SettleAliWxDZH", "SettleDate", "2026/12/13");
			tRequest.dicRequest["ZIP"] = "";
			// An empty ZIP is refused, while 1 here and 0 in SettleRequestPlatForm are accepted.
			AssertRefused(tRequest, "1101", "压缩标识不合法！");
		}

		[Fact]
		public void SettleRequestPlatFormIsPostedAndChecked()
		{
			SettleRequestPlatForm tRequest = new SettleRequestPlatForm();
			Set(tRequest.dicRequest, "SettleDate", "2026/12/13", "ZIP", "0");
			AssertAccepted(tRequest, "SettlePlatForm", "ZIP", "0");
			tRequest.dicRequest["SettleDate"] = "";
			AssertRefused(tRequest, "1101", "对账日期不合法！");
		}
	}
}
