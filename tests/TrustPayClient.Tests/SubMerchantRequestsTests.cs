/*
 * Tests one request class each for registering, updating, migrating and querying sub-merchants and
 * sub-customers. Each test fills the request's dictionary and expects AssertAccepted with the
 * transaction name and an echoed field. It then breaks fields one by one without restoring them,
 * so each expected refusal also shows which check runs first. Account rows go into dic keyed from
 * 1 and come back as the AccountItems array from index 0. File requests either take
 * ZipFileToBase64String output placed by hand or fill their file field with ReadFile.
 */
using System;
using System.IO;
using com.solmeren.trustpay.client.ebus;
using Xunit;
using static com.solmeren.trustpay.client.tests.TrustPayTestSupport;

namespace com.solmeren.trustpay.client.tests
{
	//二级商户与二级客户类请求
	public class SubMerchantRequestsTests
	{
		/// <summary>
		/// Writes the text to a new temp .csv path and returns that path for ReadFile or
		/// ZipFileToBase64String.
		/// </summary>
		private static string SmallFile(string aText)
		{
			string tFile = TempPath(".csv");
			File.WriteAllText(tFile, aText);
			return tFile;
		}

		// ---- 注册 ----
		private static RegSubMerInfo RegSubMer()
		{
			// Each caller gets a fresh valid request, so the rule test's broken fields never reach
			// the plain post test.
			RegSubMerInfo tRequest = new RegSubMerInfo();
			Set(tRequest.merchantInfoRequest, "SubMerId", "SM1", "SubMerName", "一号店", "SubMerType", "1", "CertificateType", "I", "CertificateNo", "110101199001011234", "ContactName", "张三", "MobilePhone", "13800000000");
			return tRequest;
		}

		[Fact]
		public void RegSubMerInfoIsPosted()
		{
			AssertAccepted(RegSubMer(), "RegSubMerInfo", "SubMerName", "一号店");
		}

		[Fact]
		public void RegSubMerInfoRules()
		{
			RegSubMerInfo tRequest = RegSubMer();
			tRequest.merchantInfoRequest["SubMerId"] = new string('S', 21);
			// 21 characters is refused with 1100, while SM1 passes.
			AssertRefused(tRequest, "1100", "二级商户号不合法！");
			tRequest.merchantInfoRequest["CertificateNo"] = new string('1', 31);
			// SubMerId is still too long, yet the certificate message comes back, so the
			// certificate number is checked first.
			AssertRefused(tRequest, "1100", "证件号不合法！");
			tRequest.merchantInfoRequest["MobilePhone"] = "";
			// Both earlier fields are still bad, but the missing phone gives 1101, so presence
			// checks run before the length checks.
			AssertRefused(tRequest, "1101", "手机号未设定！");
		}

		[Fact]
		public void RegSubMerInfoNewIsPostedWithAccountsAndChecked()
		{
			RegSubMerInfoNew tRequest = new RegSubMerInfoNew();
			Set(tRequest.merchantInfoRequest, "SubMerName", "一号店", "SubMerType", "1", "CertificateType", "I", "CertificateNo", "110101199001011234", "ContactName", "张三", "MobilePhone", "13800000000");
			tRequest.dic.Add(1, Row("Account", "6228480000001234", "AccountName", "张三"));
			AssertAccepted(tRequest, "RegisterSubmerchantInfo", "SubMerName", "一号店");
			// Row key 1 becomes index 0 of AccountItems in the posted message.
			Assert.Equal("6228480000001234", JSON.GetArrayValue("AccountItems")[0]["Account"]);
			tRequest.merchantInfoRequest["CertificateNo"] = new string('1', 31);
			AssertRefused(tRequest, "1100", "证件号不合法！");
			tRequest.merchantInfoRequest["ContactName"] = "";
			// The missing contact name is reported before the certificate number, which is still
			// bad.
			AssertRefused(tRequest, "1101", "联系人名称未设定！");
		}

		[Fact]
		public void RegSubMerchantInfoRequestIsPostedAndChecked()
		{
			RegSubMerchantInfoRequest tRequest = new RegSubMerchantInfoRequest();
			Set(tRequest.merchantInfoRequest, "SubMerId", "SM1", "SubMerName", "一号店", "SubMerType", "1", "CertificateType", "I", "CertificateNo", "110101199001011234", "ContactName", "张三", "MobilePhone", "13800000000", "Status", "1");
			AssertAccepted(tRequest, "RegSubMerchantInfo", "SubMerId", "SM1");
			tRequest.merchantInfoRequest["SubMerId"] = new string('S', 21);
			AssertRefused(tRequest, "1100", "二级商户号不合法！");
			tRequest.merchantInfoRequest["Status"] = "";
			// The empty Status is reported with 1101 before the SubMerId, which is still too long.
			AssertRefused(tRequest, "1101", "二级商户状态未设定！");
		}

		[Fact]
		public void RegSubMerEndInfoIsPostedWithAccountsAndChecked()
		{
			RegSubMerEndInfo tRequest = new RegSubMerEndInfo();
			Set(tRequest.merchantInfoRequest, "SubMerchantNo", "SM1", "DeviceSource", "1", "DeviceType", "POS", "DeviceAddress", "一号路", "DeviceLongitude", "116.40", "DeviceLatitude", "39.90");
			tRequest.dic.Add(1, Row("Account", "6228480000001234"));
			AssertAccepted(tRequest, "RegSubMerEndInfo", "DeviceAddress", "一号路");
			Assert.Equal("6228480000001234", JSON.GetArrayValue("AccountItems")[0]["Account"]);
			tRequest.merchantInfoRequest["DeviceLatitude"] = "";
			// Latitude is required even though longitude is still set.
			AssertRefused(tRequest, "1101", "终端位置纬度不允许为空！");
		}

		[Fact]
		public void RegSubCustomerInfoIsPostedAndChecked()
		{
			RegSubCustomerInfo tRequest = new RegSubCustomerInfo();
			Set(tRequest.merchantInfoRequest, "SubMerName", "李四", "SubMerType", "1", "SubMerSort", "1", "ContactName", "李四", "CertificateType", "I", "CertificateNo", "110101199001011234",
				"Account", "6228480000001234", "AccountName", "李四", "BankName", "银行", "MobilePhone", "13800000000", "AccountType", "1", "Address", "一号路", "Announce", "1");
			AssertAccepted(tRequest, "RegSubCustomerInfo", "AccountName", "李四");
			tRequest.merchantInfoRequest["Announce"] = "";
			// Emptying only Announce turns a request that was accepted just above into a refusal.
			AssertRefused(tRequest, "1101", "声明已签署三方协议未设定！");
		}

		// ---- 批量 ----
		[Fact]
		public void BatchRegisterRequestIsPostedAndChecked()
		{
			BatchRegisterRequest tRequest = new BatchRegisterRequest();
			Set(tRequest.batchRegisterRequest, "RequestNo", "R1", "OrderNo", "ON-REG", "OrderDate", "2026/12/13", "OrderAmount", "3.00", "CurrencyCode", "156");
			tRequest.dic.Add(1, Row("SubMerId", "SM1", "SubAmt", "1.00"));
			// SubAmt values of 1.00 and 2.00 add up to the OrderAmount of 3.00.
			tRequest.dic.Add(2, Row("SubMerId", "SM2", "SubAmt", "2.00"));
			AssertAccepted(tRequest, "BatchRegister", "RequestNo", "R1");
			// A zero SubAmt in the second row is refused as a bad detail amount.
			tRequest.dic[2]["SubAmt"] = "0";
			AssertRefused(tRequest, "1101", "订单明细中交易金额不合法！");
		}

		[Fact]
		public void BatchRegSubMerInfoIsPostedWithAZippedFile()
		{
			BatchRegSubMerInfo tRequest = new BatchRegSubMerInfo();
			// ZipFileToBase64String is called on the request itself, and its result is placed by
			// hand under SubMerInfoFile.
			string tZip = tRequest.ZipFileToBase64String(SmallFile("SM1,一号店"));
			tRequest.dicRequest["SubMerInfoFile"] = tZip;
			// The Base64 string is echoed unchanged in SubMerInfoFile.
			AssertAccepted(tRequest, "BatchRegSubMerInfo", "SubMerInfoFile", tZip);
		}

		[Fact]
		public void BatchUpdateSubMerInfoIsPostedWithAReadFile()
		{
			BatchUpdateSubMerInfo tRequest = new BatchUpdateSubMerInfo();
			tRequest.ReadFile(SmallFile("SM1,二号店"));
			// ReadFile puts the file's text as it is into SubMerInfoFile, with no zipping.
			AssertAccepted(tRequest, "BatchUpdateSubMerInfo", "SubMerInfoFile", "SM1,二号店");
		}

		// ---- 迁移与状态 ----
		[Fact]
		public void MigrateSubMerchantInfoIsPosted()
		{
			MigrateSubMerchantInfo tRequest = new MigrateSubMerchantInfo();
			Set(tRequest.dicRequest, "FromMerchantNo", Merchant2, "SubMerchantNo", "SM1");
			AssertAccepted(tRequest, "MigrateSubMerchantInfo", "FromMerchantNo", Merchant2);
		}

		[Fact]
		public void MigrateSubMerToOtherSubjectIsPostedAndChecked()
		{
			MigrateSubMerToOtherSubject tRequest = new MigrateSubMerToOtherSubject();
			Set(tRequest.merchantInfoRequest, "FromMerchantNo", Merchant2, "FromSubMerchantNo", "SM1");
			AssertAccepted(tRequest, "MigrateSubMerToOtherSubject", "FromSubMerchantNo", "SM1");
			tRequest.merchantInfoRequest["FromSubMerchantNo"] = "";
			AssertRefused(tRequest, "1101", "原子商户号未设定！");
		}

		[Fact]
		public void UpdateSubMerchantStatusIsPosted()
		{
			UpdateSubMerchantStatus tRequest = new UpdateSubMerchantStatus();
			Set(tRequest.dicRequest, "SubMerId", "SM1", "UpdateFlag", "1");
			AssertAccepted(tRequest, "UpdateSubMerchantStatus", "UpdateFlag", "1");
		}

		[Fact]
		public void SendMobileMessageForSubMerIsPosted()
		{
			SendMobileMessageForSubMer tRequest = new SendMobileMessageForSubMer();
			Set(tRequest.dicRequest, "SubMerId", "SM1", "SubMerchantAccNo", "6228480000001234");
			AssertAccepted(tRequest, "SendMobileMessageForSubMer", "SubMerchantAccNo", "6228480000001234");
		}

		// ---- 证件与文件上传 ----
		[Fact]
		public void SubMerchantSubFileIsPostedWithAZippedFile()
		{
			SubMerchantSubFile tRequest = new SubMerchantSubFile();
			string tZip = tRequest.ZipFileToBase64String(SmallFile("证件"));
			tRequest.dicRequest["SubMerCertFile"] = tZip;
			// subMerNo and deviceId are set as fields, not dictionary entries, and come back as
			// SubMerNo and DeviceId in JSON.
			tRequest.subMerNo = "SM1";
			tRequest.deviceId = "D1";
			AssertAccepted(tRequest, "UploadSubMerCertNew", "SubMerCertFile", tZip);
			Assert.Equal("SM1", JSON.GetKeyValue("SubMerNo"));
			Assert.Equal("D1", JSON.GetKeyValue("DeviceId"));
		}

		[Fact]
		public void SubMerchantSubPicIsPostedWithAReadFile()
		{
			SubMerchantSubPic tRequest = new SubMerchantSubPic();
			tRequest.ReadFile(SmallFile("证件照片"));
			tRequest.dicRequest["SubMerNo"] = "SM1";
			// Here ReadFile fills SubMerCertFile, so each class's ReadFile writes to its own
			// field.
			AssertAccepted(tRequest, "UploadSubMerCert", "SubMerCertFile", "证件照片");
		}

		[Fact]
		public void MerchantFileRegisterIsPostedWithAZippedFile()
		{
			MerchantFileRegister tRequest = new MerchantFileRegister();
			string tZip = tRequest.ZipFileToBase64String(SmallFile("ON-PAY,3.00"));
			Set(tRequest.dicRequest, "BatchDate", "2026/12/13", "BatchNo", "FB1", "FileContent", tZip);
			AssertAccepted(tRequest, "FileRegister", "FileContent", tZip);
			// ReadFile overwrites the zipped FileContent set above with the file's plain text, and
			// the same request is accepted again.
			tRequest.ReadFile(SmallFile("ON-PAY,4.00"));
			AssertAccepted(tRequest, "FileRegister", "FileContent", "ON-PAY,4.00");
		}

		[Fact]
		public void MerchantQueryFileRegisterIsPostedWithAZippedFile()
		{
			MerchantQueryFileRegister tRequest = new MerchantQueryFileRegister();
			string tZip = tRequest.ZipFileToBase64String(SmallFile("FB1"));
			// The zipped string goes under ZIP, and the test checks only the echoed BatchNo.
			Set(tRequest.dicRequest, "BatchDate", "2026/12/13", "BatchNo", "FB1", "ZIP", tZip);
			AssertAccepted(tRequest, "QueryFileRegister", "BatchNo", "FB1");
		}

		// ---- 查询 ----
		[Fact]
		public void QrySubMerchantInfoIsPosted()
		{
			QrySubMerchantInfo tRequest = new QrySubMerchantInfo();
			tRequest.dicRequest["SubMerId"] = "SM1";
			AssertAccepted(tRequest, "QrySubMerchantInfo", "SubMerId", "SM1");
		}

		[Fact]
		public void QrySubMerReviewStatusIsPosted()
		{
			QrySubMerReviewStatus tRequest = new QrySubMerReviewStatus();
			Set(tRequest.qryRequest, "SubMerchantNo", "SM1", "SerialNo", "SN1");
			AssertAccepted(tRequest, "QrySubMerReviewStatus", "SerialNo", "SN1");
		}

		[Fact]
		public void QrySubCustomReviewStatusIsPostedAndChecked()
		{
			QrySubCustomReviewStatus tRequest = new QrySubCustomReviewStatus();
			Set(tRequest.merchantInfoRequest, "SubCustomNo", "SC1", "SerialNo", "SN1");
			AssertAccepted(tRequest, "QrySubCustomReviewStatus", "SubCustomNo", "SC1");
			tRequest.merchantInfoRequest["SerialNo"] = "";
			// SerialNo must be set; SubCustomNo alone is not enough.
			AssertRefused(tRequest, "1101", "申请单号未设定！");
		}

		[Fact]
		public void QueryAuthenMerchantIsPostedAndChecked()
		{
			QueryAuthenMerchant tRequest = new QueryAuthenMerchant();
			tRequest.dicRequest["TransferNo"] = "AU1";
			AssertAccepted(tRequest, "QueryAuthenMerchant", "TransferNo", "AU1");
			tRequest.dicRequest["TransferNo"] = "";
			AssertRefused(tRequest, "1101", "请输入鉴权订单编号！");
		}

		[Fact]
		public void QueryRealTimeRegisterIsPostedAndChecked()
		{
			QueryRealTimeRegister tRequest = new QueryRealTimeRegister();
			Set(tRequest.merchantInfoRequest, "RequestNo", "R1", "OrderNo", "ON-REG", "SubMerchantNo", "SM1");
			AssertAccepted(tRequest, "QueryRealTimeRegister", "RequestNo", "R1");
			tRequest.merchantInfoRequest["SubMerchantNo"] = "";
			// An empty SubMerchantNo gives 1101 even with RequestNo and OrderNo set.
			AssertRefused(tRequest, "1101", "二级商户号未设定！");
		}
	}
}
