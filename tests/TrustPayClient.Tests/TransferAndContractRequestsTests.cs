/*
 * Tests for the transfer, payout, agent-signing, entrust-signing and identity-verification request
 * types. Each builder fills a request's dictionary through Set. AssertAccepted then posts it to
 * the platform as merchant 1 and expects ReturnCode "0000", plus the expected TrxType and one
 * field read back from the reply. AssertRefused corrupts fields and expects checkRequest to throw
 * a TrxException with a given code and detail text. Some tests break several fields one after
 * another on the same object. Those pass only if checkRequest tests each newly broken field before
 * the ones broken earlier, so the order of their steps matters.
 */
using com.solmeren.trustpay.client.ebus;
using Xunit;
using static com.solmeren.trustpay.client.tests.TrustPayTestSupport;

namespace com.solmeren.trustpay.client.tests
{
	//转账、代付、签约与身份验证类请求
	public class TransferAndContractRequestsTests
	{
		// ---- 转账与代付 ----
		private static InnerPaymentRequest InnerPayment()
		{
			InnerPaymentRequest tRequest = new InnerPaymentRequest();
			// Set takes alternating key and value arguments, so this fills four fields; each
			// builder call returns a fresh, valid request.
			Set(tRequest.dicRequest, "RemitterSubMerchantNo", "SM1", "RemitteeSubMerchantNo", "SM2", "Amount", "10.00", "InternalTransferNo", "IT1");
			return tRequest;
		}

		[Fact]
		public void InnerPaymentRequestIsPosted()
		{
			// The reply must report TrxType "InternalTransfer" and echo the payee sub-merchant
			// number that was sent.
			AssertAccepted(InnerPayment(), "InternalTransfer", "RemitteeSubMerchantNo", "SM2");
		}

		[Fact]
		public void InnerPaymentRequestRules()
		{
			// The faults below accumulate on one request. Each assertion therefore also fixes the
			// order in which checkRequest tests these fields: remitter before transfer number, and
			// transfer number before amount.
			InnerPaymentRequest tRequest = InnerPayment();
			tRequest.dicRequest["Amount"] = "";
			// An empty amount and an amount of "0" give different detail messages under the same
			// code 1101.
			AssertRefused(tRequest, "1101", "转账金额不能为空！");
			tRequest.dicRequest["Amount"] = "0";
			AssertRefused(tRequest, "1101", "交易金额不合法！");
			// A 61-character transfer number is refused with code 1100 even though Amount is still
			// "0", so the number is checked before the amount's value.
			tRequest.dicRequest["InternalTransferNo"] = new string('T', 61);
			AssertRefused(tRequest, "1100", "交易编号不合法！");
			tRequest.dicRequest["RemitterSubMerchantNo"] = "";
			// With every earlier fault still present, the expected message is the one for the
			// empty remitter sub-merchant.
			AssertRefused(tRequest, "1101", "转出方子商户Id不能为空！");
		}

		[Fact]
		public void OutPaymentRequestIsPostedAndChecked()
		{
			OutPaymentRequest tRequest = new OutPaymentRequest();
			Set(tRequest.dicRequest, "OrderNo", "ON-OUT", "SubMerId", "SM1", "Account", "6228480000001234", "AccountName", "张三", "TrxAmount", "10.00");
			// The request is posted first and then reused for the local check, so a successful
			// post must not stop checkRequest from running again on the same object.
			AssertAccepted(tRequest, "PayForAnother", "AccountName", "张三");
			tRequest.dicRequest["AccountName"] = "";
			AssertRefused(tRequest, "1101", "收款户名！");
		}

		[Fact]
		public void PayForAnotherApplyIsPostedAndChecked()
		{
			PayForAnotherApply tRequest = new PayForAnotherApply();
			// This type keeps its fields in payForAnotherApply rather than dicRequest.
			Set(tRequest.payForAnotherApply, "OrderNo", "ON-APPLY", "SubMerId", "SM1", "Account", "6228480000001234", "AccountName", "张三", "TrxAmount", "10.00");
			// IsAutoPay is never set by the test, yet the reply must echo it as "0".
			AssertAccepted(tRequest, "PayForAnotherApply", "IsAutoPay", "0");
			tRequest.payForAnotherApply["TrxAmount"] = "";
			AssertRefused(tRequest, "1101", "交易金额未设定！");
		}

		[Fact]
		public void TransferRequestSMSIsPosted()
		{
			TransferRequestSMS tRequest = new TransferRequestSMS();
			Set(tRequest.dicRequest, "RemitterSubMerchantNo", "SM1", "TransferNo", "TN1", "MobileNo", "13800000000");
			// The TrxType read back is "VerifycodeRequest", not the class name.
			AssertAccepted(tRequest, "VerifycodeRequest", "TransferNo", "TN1");
		}

		[Fact]
		public void TransferRefundIsPostedAndChecked()
		{
			TransferRefund tRequest = new TransferRefund();
			// TransferRefund, PlatSubCustomPay, ThirdConfirmTranslog and the Entrust requests fill
			// merchantInfoRequest instead of dicRequest.
			Set(tRequest.merchantInfoRequest, "OrderNo", "ON-FRC2", "PlatSubCustomNo", "SC1", "PlatSubMerchantNo", "SM1", "Amount", "10.00");
			AssertAccepted(tRequest, "TransferRefund", "PlatSubCustomNo", "SC1");
			tRequest.merchantInfoRequest["Amount"] = "";
			AssertRefused(tRequest, "1101", "交易金额未设定！");
		}

		[Fact]
		public void PlatSubCustomPayIsPostedAndChecked()
		{
			PlatSubCustomPay tRequest = new PlatSubCustomPay();
			Set(tRequest.merchantInfoRequest, "OrderNo", "ON-EPAY", "PlatSubCustomNo", "SC1", "PlatSubMerchantNo", "SM1", "Amount", "10.00");
			AssertAccepted(tRequest, "PlatSubCustomPay", "PlatSubMerchantNo", "SM1");
			tRequest.merchantInfoRequest["PlatSubMerchantNo"] = "";
			// Blanking only the payee second-level merchant number is enough to fail the check.
			AssertRefused(tRequest, "1101", "转入方二级商户编号未设定！");
		}

		[Fact]
		public void OrderCanTransferRequestIsPostedAndChecked()
		{
			OrderCanTransferRequest tRequest = new OrderCanTransferRequest();
			Set(tRequest.dicRequest, "SubMerchantNo", "SM1", "StartDate", "20261201", "EndDate", "20261213");
			AssertAccepted(tRequest, "GetOrderCanTransfer", "EndDate", "20261213");
			tRequest.dicRequest["EndDate"] = "";
			AssertRefused(tRequest, "1101", "截止日不能为空！");
		}

		[Fact]
		public void FundTransferApplyQueryIsPostedAndChecked()
		{
			FundTransferApplyQuery tRequest = new FundTransferApplyQuery();
			// SerialNumber is the only field set, and it is enough for the post to be accepted.
			tRequest.fundTransferApplyQuery["SerialNumber"] = "SN1";
			AssertAccepted(tRequest, "FundTransferApplyQuery", "SerialNumber", "SN1");
			tRequest.fundTransferApplyQuery["SerialNumber"] = "";
			AssertRefused(tRequest, "1101", "序号未设定！");
		}

		[Fact]
		public void QueryTransferOutIsPostedAndChecked()
		{
			QueryTransferOut tRequest = new QueryTransferOut();
			tRequest.dicRequest["TransferNo"] = "TO1";
			AssertAccepted(tRequest, "QueryTransferOut", "TransferNo", "TO1");
			tRequest.dicRequest["TransferNo"] = "";
			// An empty TransferNo gives code 1101 with the outward-transfer message.
			AssertRefused(tRequest, "1101", "请输入外转（出金）交易编号！");
		}

		[Fact]
		public void QueryInternalTransferIsPostedAndChecked()
		{
			QueryInternalTransfer tRequest = new QueryInternalTransfer();
			tRequest.merchantInfoRequest["TransferNo"] = "IT1";
			AssertAccepted(tRequest, "QueryInternalTransfer", "TransferNo", "IT1");
			tRequest.merchantInfoRequest["TransferNo"] = "";
			// QueryInternalTransfer stores TransferNo in merchantInfoRequest and has its own
			// message for the empty case.
			AssertRefused(tRequest, "1101", "内转请求流水号未设定！");
		}

		[Fact]
		public void QueryPlatformConfirmIsPosted()
		{
			QueryPlatformConfirm tRequest = new QueryPlatformConfirm();
			// OrignalOrderNo is the key spelled exactly as the request type reads it.
			Set(tRequest.dicRequest, "OrderNo", "ON-PC", "SubMerchantNo", "SM1", "OrignalOrderNo", "ON-PAY");
			AssertAccepted(tRequest, "QueryPlatformConfirm", "OrignalOrderNo", "ON-PAY");
		}

		[Fact]
		public void ThirdConfirmTranslogIsPostedAndChecked()
		{
			ThirdConfirmTranslog tRequest = new ThirdConfirmTranslog();
			Set(tRequest.merchantInfoRequest, "OrderNo", "ON-PAY", "BatchNo", "BN1", "SplitMerchantID", "SM1", "SplitAmount", "1.00");
			AssertAccepted(tRequest, "ThirdConfirmTranslog", "BatchNo", "BN1");
			tRequest.merchantInfoRequest["BatchNo"] = "";
			AssertRefused(tRequest, "1101", "流水号未设定！");
		}

		// ---- 代收签约 ----
		private static AgentSignContractRequest AgentSign()
		{
			AgentSignContractRequest tRequest = new AgentSignContractRequest();
			// The dates use slash-separated and colon-separated forms; the rules below show that
			// InvaidDate without slashes is refused.
			Set(tRequest.agentSignRequest, "CertificateNo", "110101199001011234", "CertificateType", "I", "NotifyType", "0", "ResultNotifyURL", "http://127.0.0.1/merchant/sign",
				"OrderNo", "ON-SIGN", "PaymentLinkType", "1", "MerCustomNo", "C1", "CardType", "1", "OrderDate", "2026/12/13", "OrderTime", "10:00:00", "InvaidDate", "2027/12/31", "IsSign", "Sign");
			return tRequest;
		}

		[Fact]
		public void AgentSignContractRequestIsPosted()
		{
			// The reply must carry TrxType "AgentSign" and echo MerCustomNo.
			AssertAccepted(AgentSign(), "AgentSign", "MerCustomNo", "C1");
		}

		/// <summary>
		/// Each row starts from a fresh valid request and breaks exactly one field, so the rows do
		/// not depend on each other.
		/// </summary>
		[Theory]
		[InlineData("NotifyType", "2", "1101", "通知类型未定义！")]
		[InlineData("CertificateNo", "1101011990010112", "1101", "证件类型、证件号码不合法")]
		[InlineData("ResultNotifyURL", "127.0.0.1/merchant/sign", "1101", "结果回传网址不合法")]
		[InlineData("InvaidDate", "20271231", "1101", "有效期日期格式不正确")]
		[InlineData("CardType", "2", "1101", "农行卡类型不合法")]
		[InlineData("IsSign", "UnSign", "1101", "设置签约/标识不合法")]
		[InlineData("OrderNo", "", "1100", "交易编号不合法")]
		public void AgentSignContractRequestRules(string aKey, string aValue, string aCode, string aReason)
		{
			AgentSignContractRequest tRequest = AgentSign();
			tRequest.agentSignRequest[aKey] = aValue;
			AssertRefused(tRequest, aCode, aReason);
		}

		[Fact]
		public void AgentUnSignRequestIsPostedAndChecked()
		{
			AgentUnSignRequest tRequest = new AgentUnSignRequest();
			// Request date and time here keep the same slash and colon formats as the signing
			// request.
			Set(tRequest.dicRequest, "OrderNo", "ON-UNSIGN", "AgentSignNo", "AS1", "RequestDate", "2026/12/13", "RequestTime", "10:00:00");
			AssertAccepted(tRequest, "AgentUnSign", "AgentSignNo", "AS1");
			tRequest.dicRequest["AgentSignNo"] = "";
			AssertRefused(tRequest, "1101", "设置签约协议号不合法");
		}

		[Fact]
		public void QueryAgentSignRequestIsPostedAndChecked()
		{
			QueryAgentSignRequest tRequest = new QueryAgentSignRequest();
			tRequest.dicRequest["OrderNo"] = "ON-SIGN";
			AssertAccepted(tRequest, "QueryAgentSign", "OrderNo", "ON-SIGN");
			tRequest.dicRequest["OrderNo"] = "";
			// As for agent signing, an empty OrderNo gives code 1100.
			AssertRefused(tRequest, "1100", "交易编号不合法");
		}

		private static QuickAgentSignContractRequest QuickAgentSign()
		{
			QuickAgentSignContractRequest tRequest = new QuickAgentSignContractRequest();
			// Unlike AgentSignContractRequest, this request carries the card number, mobile number
			// and account name directly in dicRequest.
			Set(tRequest.dicRequest, "OrderDate", "2026/12/13", "OrderTime", "10:00:00", "OrderNo", "ON-QSIGN", "PaymentLinkType", "1", "CardNo", "6228480000001234", "CardType", "1",
				"MobileNo", "13800000000", "InvaidDate", "2027/12/31", "IsSign", "Sign", "AccName", "张三", "CertificateNo", "110101199001011234", "CertificateType", "I");
			return tRequest;
		}

		[Fact]
		public void QuickAgentSignContractRequestIsPosted()
		{
			AssertAccepted(QuickAgentSign(), "InterfaceAgentSignReq", "AccName", "张三");
		}

		[Fact]
		public void QuickAgentSignContractRequestRules()
		{
			QuickAgentSignContractRequest tRequest = QuickAgentSign();
			// CardType "3" makes CVV2 required. Without it the check fails with code 1100 before
			// any due date is looked at.
			tRequest.dicRequest["CardType"] = "3";
			AssertRefused(tRequest, "1100", "贷记卡CVV2未设置");
			// With CVV2 present, the check moves on to CardDueDate: "12/27" is refused.
			Set(tRequest.dicRequest, "CVV2", "123", "CardDueDate", "12/27");
			AssertRefused(tRequest, "1100", "贷记卡有效期不合法");
			tRequest.dicRequest["CardDueDate"] = "1227";
			// "1227" passes, so checkRequest must return without throwing here.
			tRequest.checkRequest();
			// Switching to CardType "2" is refused with code 1101 even though the credit-card
			// fields are now valid.
			tRequest.dicRequest["CardType"] = "2";
			AssertRefused(tRequest, "1101", "本行卡类型不合法");
			// The request is rebuilt so that CVV2, CardDueDate and CardType from the steps above
			// do not carry over.
			tRequest = QuickAgentSign();
			tRequest.dicRequest["AccName"] = "";
			AssertRefused(tRequest, "1100", "客户姓名未设置");
			// AccName is still empty, yet the expected message is about the card number. The
			// hyphenated number is therefore checked before the name.
			tRequest.dicRequest["CardNo"] = "6228-4800";
			AssertRefused(tRequest, "1100", "签约账号不合法");
		}

		[Fact]
		public void QuickAgentSignResendReqIsPostedAndChecked()
		{
			QuickAgentSignResendReq tRequest = new QuickAgentSignResendReq();
			Set(tRequest.dicRequest, "OrderNo", "ON-QSIGN", "CardNo", "6228480000001234");
			AssertAccepted(tRequest, "InterfaceAgentSignResend", "CardNo", "6228480000001234");
			// A 21-digit card number is refused with the same message as a malformed one.
			tRequest.dicRequest["CardNo"] = "622848000000123456789";
			AssertRefused(tRequest, "1100", "签约账号不合法");
		}

		[Fact]
		public void QuickAgentSignConfirmIsPostedAndChecked()
		{
			QuickAgentSignConfirm tRequest = new QuickAgentSignConfirm();
			Set(tRequest.dicRequest, "OrderNo", "ON-QSIGN", "VerifyCode", "123456");
			AssertAccepted(tRequest, "InterfaceAgentSignSubmit", "VerifyCode", "123456");
			tRequest.dicRequest["VerifyCode"] = "";
			// An empty VerifyCode gives code 1100, not 1101.
			AssertRefused(tRequest, "1100", "验证码不合法");
		}

		// ---- 委托代收签约 ----
		[Fact]
		public void EntrustSignForBankRequestIsPosted()
		{
			EntrustSignForBankRequest tRequest = new EntrustSignForBankRequest();
			// InValidDate here has no separators, unlike InvaidDate in the agent-signing requests.
			// Only the accepted case is tested.
			Set(tRequest.entrustSignRequest, "SignNo", "ES1", "BusinessCode", "12345", "SignChannel", "1", "SinglePaymentLimit", "100.00", "InValidDate", "20271231", "NotifyType", "0", "NotifyUrl", "http://127.0.0.1/merchant/sign");
			AssertAccepted(tRequest, "EntrustSign", "SignNo", "ES1");
		}

		[Fact]
		public void EntrustSignReqIsPostedAndChecked()
		{
			EntrustSignReq tRequest = new EntrustSignReq();
			Set(tRequest.merchantInfoRequest, "SignNo", "ES1", "BusinessCode", "12345", "SignChannel", "1", "CustomName", "张三", "CustomCertType", "I", "CustomCertNo", "110101199001011234",
				"InValidDate", "20271231", "PayUnit", "M", "PayStep", "1", "CustomAccType", "1", "CustomAccNo", "6228480000001234", "CustomPhone", "13800000000");
			AssertAccepted(tRequest, "EntrustSignReq", "CustomAccNo", "6228480000001234");
			tRequest.merchantInfoRequest["CustomPhone"] = "";
			// An empty phone number alone is enough to refuse an otherwise complete
			// entrust-signing request.
			AssertRefused(tRequest, "1101", "签约手机号未设定！");
		}

		[Fact]
		public void EntrustSignConfirmIsPostedAndChecked()
		{
			EntrustSignConfirm tRequest = new EntrustSignConfirm();
			Set(tRequest.merchantInfoRequest, "SignNo", "ES1", "VerificationCode", "123456");
			AssertAccepted(tRequest, "EntrustSignConfirm", "VerificationCode", "123456");
			tRequest.merchantInfoRequest["VerificationCode"] = "";
			AssertRefused(tRequest, "1101", "短信验证码未设定！");
		}

		[Fact]
		public void EntrustSignResendSMSIsPostedAndChecked()
		{
			EntrustSignResendSMS tRequest = new EntrustSignResendSMS();
			Set(tRequest.merchantInfoRequest, "SignNo", "ES1", "CustomAccNo", "6228480000001234");
			AssertAccepted(tRequest, "EntrustSignResendSMS", "CustomAccNo", "6228480000001234");
			tRequest.merchantInfoRequest["CustomAccNo"] = "";
			AssertRefused(tRequest, "1101", "签约卡号未设定！");
		}

		[Fact]
		public void EntrustQuerySignIsPostedAndChecked()
		{
			EntrustQuerySign tRequest = new EntrustQuerySign();
			tRequest.merchantInfoRequest["SignNo"] = "ES1";
			AssertAccepted(tRequest, "EntrustQuerySign", "SignNo", "ES1");
			tRequest.merchantInfoRequest["SignNo"] = "";
			AssertRefused(tRequest, "1101", "签约编号未设定！");
		}

		[Fact]
		public void EntrustUnSignRequestIsPosted()
		{
			EntrustUnSignRequest tRequest = new EntrustUnSignRequest();
			// Only SignNo and OrderNo are needed for the unsign post to be accepted.
			Set(tRequest.entrustUnSignRequest, "SignNo", "ES1", "OrderNo", "ON-EUNSIGN");
			AssertAccepted(tRequest, "EntrustUnSign", "OrderNo", "ON-EUNSIGN");
		}

		// ---- 身份验证 ----
		private static IdentityVerifyRequest IdentityVerify()
		{
			IdentityVerifyRequest tRequest = new IdentityVerifyRequest();
			// CertificateType "P" with an 8-character certificate number is accepted; the rules
			// below refuse type "X".
			Set(tRequest.dicRequest, "CustomType", "0", "BankCardNo", "6228480000001234", "CertificateNo", "E1234567", "CertificateType", "P", "ResultNotifyURL", "http://127.0.0.1/merchant/verify",
				"OrderDate", "2026/12/13", "OrderTime", "10:00:00", "PaymentLinkType", "1");
			return tRequest;
		}

		[Fact]
		public void IdentityVerifyRequestIsPosted()
		{
			AssertAccepted(IdentityVerify(), "IdentityVerifyReq", "CertificateNo", "E1234567");
		}

		[Theory]
		[InlineData("CustomType", "2", "1100", "客户类型不合法")]
		[InlineData("BankCardNo", "6228-4800", "1101", "银行卡号不合法")]
		[InlineData("CertificateType", "X", "1101", "证件类型、证件号码不合法")]
		[InlineData("ResultNotifyURL", "127.0.0.1/merchant/verify", "1101", "结果回传网址不合法")]
		[InlineData("PaymentLinkType", "6", "1101", "设定交易渠道错误")]
		public void IdentityVerifyRequestRules(string aKey, string aValue, string aCode, string aReason)
		{
			IdentityVerifyRequest tRequest = IdentityVerify();
			tRequest.dicRequest[aKey] = aValue;
			AssertRefused(tRequest, aCode, aReason);
		}

		[Fact]
		public void QuickIdentityVerifyRequestIsPostedAndChecked()
		{
			QuickIdentityVerifyRequest tRequest = new QuickIdentityVerifyRequest();
			// This request is posted with CustomType "1", while IdentityVerify uses "0".
			Set(tRequest.dicRequest, "CustomType", "1", "ClientName", "张三", "AccNo", "6228480000001234", "CertificateNo", "110101199001011234", "CertificateType", "I", "MobileNo", "13800000000");
			AssertAccepted(tRequest, "StaticIdentifyVerifyReq", "ClientName", "张三");
			// A leading "+" on the mobile number is refused. The following steps keep this fault,
			// which shows the check order: customer type before name, and name before mobile.
			tRequest.dicRequest["MobileNo"] = "+8613800000000";
			AssertRefused(tRequest, "1101", "手机号不合法！");
			tRequest.dicRequest["ClientName"] = "";
			AssertRefused(tRequest, "1101", "客户姓名不合法");
			tRequest.dicRequest["CustomType"] = "";
			// With all three fields broken, the empty customer type is reported first, with code
			// 1100.
			AssertRefused(tRequest, "1100", "客户类型不合法");
		}

		[Fact]
		public void VerifyMessageCodeAndRandomAmountIsPosted()
		{
			VerifyMessageCodeAndRandomAmount tRequest = new VerifyMessageCodeAndRandomAmount();
			// RandomAmount is echoed back unchanged as "0.12".
			Set(tRequest.dicRequest, "SubMerchantNo", "SM1", "VerificationCode", "123456", "RandomAmount", "0.12", "Account", "6228480000001234");
			AssertAccepted(tRequest, "VerifyMessageCodeAndRandomAmount", "RandomAmount", "0.12");
		}
	}
}
