/*
 * Drives the payment and refund request classes through their checks and through one posted round
 * trip. isValid returns an empty string for a passing request, or the text of the rule it breaks.
 * AssertRefused expects a refusal with the given code and text. AssertAccepted is given a type
 * name such as PayReq and a key and value the reply should carry. Most cases start from a fresh
 * valid request and break one field, so the expected text names that field's rule.
 */
using System.Collections.Generic;
using com.solmeren.trustpay.client.ebus;
using Xunit;
using static com.solmeren.trustpay.client.tests.TrustPayTestSupport;

namespace com.solmeren.trustpay.client.tests
{
	//支付与退款类请求
	public class PaymentRequestsTests
	{
		// ---- PaymentRequest ----
		[Fact]
		public void PaymentRequestIsPosted()
		{
			// The reply echoes the members sent, so the posted order number comes back as OrderNo.
			AssertAccepted(SamplePayment("ON-PAY"), "PayReq", "OrderNo", "ON-PAY");
		}

		/// <summary>
		/// Each row breaks one field of the valid sample: order rows change dicOrder, the other
		/// rows change dicRequest. Refused here are NotifyType 2, an ftp notify address, an empty
		/// split flag, an unknown pay type, instalment mark 1 on an immediate payment, an empty
		/// order number, a dashed date, hour 25, a two-character commodity type, three decimals,
		/// another currency code and a nine-digit account.
		/// </summary>
		[Theory]
		[InlineData("request", "NotifyType", "2", "支付通知类型不合法！")]
		[InlineData("request", "ResultNotifyURL", "ftp://127.0.0.1/result", "支付结果回传网址不合法！")]
		[InlineData("request", "IsBreakAccount", "", "交易是否分账设置异常，必须为：0或1")]
		[InlineData("order", "PayTypeID", "Pay", "设定交易类型错误")]
		[InlineData("order", "InstallmentMark", "1", "交易类型为直接支付或预授权支付时，分期标识不允许输入为“1”")]
		[InlineData("order", "OrderNo", "", "交易编号不合法")]
		[InlineData("order", "OrderDate", "2026-12-13", "订单日期不合法")]
		[InlineData("order", "OrderTime", "25:00:00", "订单时间不合法")]
		[InlineData("order", "CommodityType", "02", "商品种类不合法")]
		[InlineData("order", "OrderAmount", "3.001", "订单金额不合法")]
		[InlineData("order", "CurrencyCode", "840", "设定交易币种错误")]
		[InlineData("order", "AccountNo", "123456789", "支付账户长度不能少于10位！")]
		public void PaymentRequestRefusesAFieldThatBreaksARule(string aPart, string aKey, string aValue, string aReason)
		{
			PaymentRequest tRequest = SamplePayment("ON-PAY");
			Set(aPart == "order" ? tRequest.dicOrder : tRequest.dicRequest, aKey, aValue);
			Assert.Equal(aReason, tRequest.isValid());
		}

		[Fact]
		public void PaymentRequestChecksItsItemsAndRemarks()
		{
			PaymentRequest tRequest = SamplePayment("ON-PAY");
			// A failing item rule is refused under 1101, with its text bracketed after the general
			// order message; isValid alone gives the bare text, as the next case shows.
			tRequest.dic[2]["ProductName"] = "";
			AssertRefused(tRequest, "1101", "订单信息不合法！[产品名称非法]");
			tRequest = SamplePayment("ON-PAY");
			tRequest.dic.Clear();
			Assert.Equal("商品明细为空", tRequest.isValid());
			tRequest = SamplePayment("ON-PAY");
			// 101 characters is one over the remark limit.
			tRequest.dicRequest["MerchantRemarks"] = new string('附', 101);
			Assert.Equal("附言长度大于100", tRequest.isValid());
		}

		[Fact]
		public void PaymentRequestInstallmentRules()
		{
			PaymentRequest tRequest = SamplePayment("ON-PAY");
			// DividedPay needs instalment mark 1, and the sample has 0.
			tRequest.dicOrder["PayTypeID"] = "DividedPay";
			Assert.Equal("分期标识为空或输入非法", tRequest.isValid());
			tRequest = SamplePayment("ON-PAY");
			// Once the mark is set, the instalment code must be exactly 8 characters, so 7 fails.
			Set(tRequest.dicOrder, "PayTypeID", "PostponePay", "InstallmentMark", "1", "InstallmentCode", "1234567");
			Assert.Equal("分期代码长度应该为8位", tRequest.isValid());
			tRequest = SamplePayment("ON-PAY");
			// The instalment count must be digits, at most two of them.
			Set(tRequest.dicOrder, "PayTypeID", "DividedPay", "InstallmentMark", "1", "InstallmentCode", "12345678", "InstallmentNum", "1a");
			Assert.Equal("分期期数非有效数字或者长度超过2", tRequest.isValid());
			tRequest = SamplePayment("ON-PAY");
			// When every instalment field is valid, the count is written into the message.
			Set(tRequest.dicOrder, "PayTypeID", "DividedPay", "InstallmentMark", "1", "InstallmentCode", "12345678", "InstallmentNum", "12");
			Assert.Equal("", tRequest.isValid());
			Assert.Contains("\"InstallmentNum\":\"12\"", tRequest.RequestJSONMessage);
			tRequest = SamplePayment("ON-PAY");
			// An immediate payment keeps mark 0, so the instalment fields are accepted but left
			// out of the message.
			Set(tRequest.dicOrder, "InstallmentCode", "12345678", "InstallmentNum", "12");
			Assert.Equal("", tRequest.isValid());
			Assert.DoesNotContain("InstallmentNum", tRequest.RequestJSONMessage);
		}

		[Fact]
		public void PaymentRequestSplitAccountRules()
		{
			// Split rows are refused while IsBreakAccount is 0. The same request passes once the
			// flag is 1, and the reply carries the split merchant.
			PaymentRequest tRequest = SamplePayment("ON-PAY-SPLIT");
			tRequest.dicSplitAccInfo.Add(1, Row("SplitMerchantID", "SM1", "SplitAmount", "3.00"));
			Assert.Equal("分账标志为0时，不能设置分账信息", tRequest.isValid());
			tRequest.dicRequest["IsBreakAccount"] = "1";
			AssertAccepted(tRequest, "PayReq", "SplitMerchantID", "SM1");
		}

		[Fact]
		public void PaymentRequestUnionPayLinkTypeRule()
		{
			PaymentRequest tRequest = SamplePayment("ON-PAY");
			// PaymentType 6 with link type 2 needs UnionPayLinkType; once set, the request passes
			// and the field is written. With the sample's types the same field is accepted but
			// left out.
			Set(tRequest.dicRequest, "PaymentType", "6", "PaymentLinkType", "2");
			Assert.Equal("银联跨行移动支付接入方式不合法", tRequest.isValid());
			tRequest.dicRequest["UnionPayLinkType"] = "1";
			Assert.Equal("", tRequest.isValid());
			Assert.Contains("\"UnionPayLinkType\":\"1\"", tRequest.RequestJSONMessage);
			tRequest = SamplePayment("ON-PAY");
			tRequest.dicRequest["UnionPayLinkType"] = "1";
			Assert.Equal("", tRequest.isValid());
			Assert.DoesNotContain("UnionPayLinkType", tRequest.RequestJSONMessage);
		}

		[Fact]
		public void PaymentRequestUrlLimitCountsBytes()
		{
			PaymentRequest tRequest = SamplePayment("ON-PAY");
			// The prefix is 17 characters, and each 商 is 3 UTF-8 bytes. 62 of them make 203 bytes
			// and fail; 61 make 200 and pass, so the limit counts bytes, not characters.
			tRequest.dicRequest["ResultNotifyURL"] = "http://127.0.0.1/" + new string('商', 62);
			Assert.Equal("支付结果回传网址不合法！", tRequest.isValid());
			tRequest.dicRequest["ResultNotifyURL"] = "http://127.0.0.1/" + new string('商', 61);
			Assert.Equal("", tRequest.isValid());
		}

		// ---- MergePaymentRequest ----
		[Fact]
		public void MergePaymentRequestIsPosted()
		{
			// The merged payment is filled through the same three dictionaries as PaymentRequest.
			MergePaymentRequest tRequest = new MergePaymentRequest();
			FillPayment(tRequest.dicOrder, tRequest.dicRequest, tRequest.dic, "ImmediatePay", "ON-MERGE");
			AssertAccepted(tRequest, "MergePayReq", "OrderNo", "ON-MERGE");
		}

		// ---- UnifiedPaymentRequest ----
		private static UnifiedPaymentRequest Unified(string aPayTypeID)
		{
			UnifiedPaymentRequest tRequest = new UnifiedPaymentRequest();
			FillPayment(tRequest.dicOrder, tRequest.dicRequest, tRequest.dic, aPayTypeID, "ON-UNIFIED");
			return tRequest;
		}

		[Fact]
		public void UnifiedPaymentRequestIsPostedWithSplitsAndScene()
		{
			// A split flag of 1, two split rows and the H5 scene fields all travel. The reply's
			// wap_url and split array confirm them; the array is indexed from 0, so item 1 is the
			// second row.
			UnifiedPaymentRequest tRequest = Unified("MWEB");
			tRequest.dicRequest["IsBreakAccount"] = "1";
			tRequest.dicSplitAccInfo.Add(1, Row("SplitMerchantID", "SM1", "SplitAmount", "1.00"));
			tRequest.dicSplitAccInfo.Add(2, Row("SplitMerchantID", "SM2", "SplitAmount", "2.00"));
			Set(tRequest.dicH5SceneInfo, "type", "Wap", "wap_url", "http://127.0.0.1/shop");
			AssertAccepted(tRequest, "UnifiedOrderReq", "wap_url", "http://127.0.0.1/shop");
			Assert.Equal("SM2", JSON.GetArrayValue("SplitAccInfoItems")[1]["SplitMerchantID"]);
		}

		[Fact]
		public void UnifiedPaymentRequestRules()
		{
			// The unified request refuses ImmediatePay, and JSAPI needs an account; the account
			// accepted is 28 mixed characters, not digits. Two splits for one merchant are
			// refused.
			Assert.Equal("设定交易类型错误", Unified("ImmediatePay").isValid());
			UnifiedPaymentRequest tRequest = Unified("JSAPI");
			Assert.Equal("指定支付账户为空", tRequest.isValid());
			tRequest.dicOrder["AccountNo"] = "oUpF8uMuAJO_M2pxb1Q9zNjWeS6o";
			Assert.Equal("", tRequest.isValid());
			tRequest = Unified("NATIVE");
			tRequest.dicRequest["IsBreakAccount"] = "1";
			tRequest.dicSplitAccInfo.Add(1, Row("SplitMerchantID", "SM1", "SplitAmount", "1.00"));
			tRequest.dicSplitAccInfo.Add(2, Row("SplitMerchantID", "SM1", "SplitAmount", "2.00"));
			Assert.Equal("二级商户编号不能重复", tRequest.isValid());
		}

		// ---- AlipayRequest ----
		private static AlipayRequest Alipay(string aPayTypeID)
		{
			AlipayRequest tRequest = new AlipayRequest();
			FillPayment(tRequest.dicOrder, tRequest.dicRequest, tRequest.dic, aPayTypeID, "ON-ALI");
			return tRequest;
		}

		[Fact]
		public void AlipayRequestIsPosted()
		{
			AssertAccepted(Alipay("ALI_PRECREATE"), "AliPayOrderReq", "PayTypeID", "ALI_PRECREATE");
		}

		[Fact]
		public void AlipayRequestRules()
		{
			Assert.Equal("设定交易类型错误", Alipay("ImmediatePay").isValid());
			// ALI_WAP needs TIMEOUT_EXPRESS in dicOrder under that upper-case key, though the
			// message names it in lower case. Duplicate split merchants are refused as in the
			// unified request.
			AlipayRequest tRequest = Alipay("ALI_WAP");
			Assert.Equal("timeout_express字段必须设定", tRequest.isValid());
			tRequest.dicOrder["TIMEOUT_EXPRESS"] = "30m";
			Assert.Equal("", tRequest.isValid());
			tRequest.dicRequest["IsBreakAccount"] = "1";
			tRequest.dicSplitAccInfo.Add(1, Row("SplitMerchantID", "SM1", "SplitAmount", "1.00"));
			tRequest.dicSplitAccInfo.Add(2, Row("SplitMerchantID", "SM1", "SplitAmount", "2.00"));
			Assert.Equal("二级商户编号不能重复", tRequest.isValid());
		}

		// ---- QRPayCode ----
		private static QRPayCode QRPay(string aPayTypeID)
		{
			QRPayCode tRequest = new QRPayCode();
			FillPayment(tRequest.dicOrder, tRequest.dicRequest, tRequest.dic, aPayTypeID, "ON-QR");
			return tRequest;
		}

		[Fact]
		public void QRPayCodeIsPosted()
		{
			// The QR code request accepts PreAuthPay.
			AssertAccepted(QRPay("PreAuthPay"), "ABCQRPayReq", "OrderNo", "ON-QR");
		}

		[Fact]
		public void QRPayCodeRules()
		{
			// PostponePay is refused here, DividedPay follows PaymentRequest's instalment rules,
			// and the notify address has the same byte limit.
			Assert.Equal("设定交易类型错误", QRPay("PostponePay").isValid());
			QRPayCode tRequest = QRPay("DividedPay");
			Assert.Equal("分期标识为空或输入非法", tRequest.isValid());
			Set(tRequest.dicOrder, "InstallmentMark", "1", "InstallmentCode", "12345678", "InstallmentNum", "6");
			Assert.Equal("", tRequest.isValid());
			tRequest = QRPay("ImmediatePay");
			tRequest.dicRequest["ResultNotifyURL"] = "http://127.0.0.1/" + new string('商', 62);
			Assert.Equal("支付结果回传网址不合法！", tRequest.isValid());
		}

		// ---- ScanPayOrderReq ----
		private static ScanPayOrderReq ScanPay(string aPayTypeID)
		{
			ScanPayOrderReq tRequest = new ScanPayOrderReq();
			FillPayment(tRequest.dicOrder, tRequest.dicRequest, tRequest.dic, aPayTypeID, "ON-SCAN");
			return tRequest;
		}

		[Fact]
		public void ScanPayOrderReqIsPosted()
		{
			AssertAccepted(ScanPay("ImmediatePay"), "ScanPayOrderReq", "OrderNo", "ON-SCAN");
		}

		[Fact]
		public void ScanPayOrderReqRules()
		{
			ScanPayOrderReq tRequest = ScanPay("ImmediatePay");
			// The scan request shares the union-pay, instalment, notify-address and split-flag
			// rules, so a three-digit count fails, as do splits under flag 0.
			Set(tRequest.dicRequest, "PaymentType", "6", "PaymentLinkType", "2");
			Assert.Equal("银联跨行移动支付接入方式不合法", tRequest.isValid());
			tRequest = ScanPay("PostponePay");
			Set(tRequest.dicOrder, "InstallmentMark", "1", "InstallmentCode", "12345678", "InstallmentNum", "123");
			Assert.Equal("分期期数非有效数字或者长度超过2", tRequest.isValid());
			tRequest = ScanPay("ImmediatePay");
			tRequest.dicRequest["ResultNotifyURL"] = "http://127.0.0.1/" + new string('商', 62);
			Assert.Equal("支付结果回传网址不合法！", tRequest.isValid());
			tRequest = ScanPay("ImmediatePay");
			tRequest.dicSplitAccInfo.Add(1, Row("SplitMerchantID", "SM1", "SplitAmount", "3.00"));
			Assert.Equal("分账标志为0时，不能设置分账信息", tRequest.isValid());
		}

		// ---- QuickPaymentRequest ----
		private static QuickPaymentRequest QuickPayment()
		{
			// Unlike PaymentRequest, the quick payment keeps card, mobile, commodity, instalment
			// and payment type in dicRequest, and its instalment fields are named Installment,
			// ProjectID and Period.
			QuickPaymentRequest tRequest = new QuickPaymentRequest();
			Set(tRequest.dicRequest, "CardNo", "6228480000001234", "MobileNo", "13800000000", "CommodityType", "0201", "Installment", "0", "PaymentType", "1", "PaymentLinkType", "1", "IsBreakAccount", "0");
			Set(tRequest.dicOrder, "PayTypeID", "ImmediatePay", "OrderNo", "ON-KPAY", "CurrencyCode", "156", "OrderAmount", "3.00", "OrderDesc", "文具", "OrderDate", "2026/12/13", "OrderTime", "10:00:00");
			tRequest.dic.Add(1, Row("ProductName", "笔记本"));
			return tRequest;
		}

		[Fact]
		public void QuickPaymentRequestIsPosted()
		{
			AssertAccepted(QuickPayment(), "KPayVerifyReq", "MobileNo", "13800000000");
		}

		[Fact]
		public void QuickPaymentRequestRules()
		{
			QuickPaymentRequest tRequest = QuickPayment();
			// A dash makes the card number fail its letters-and-digits rule.
			tRequest.dicRequest["CardNo"] = "6228-4800";
			Assert.Equal("支付账户或账户别名不合法，请输入长度为6-30位字母数字的组合", tRequest.isValid());
			tRequest = QuickPayment();
			// A space makes the mobile number fail.
			tRequest.dicRequest["MobileNo"] = "138 0000";
			Assert.Equal("手机号不合法！", tRequest.isValid());
			tRequest = QuickPayment();
			tRequest.dicRequest["Installment"] = "2";
			Assert.Equal("分期标识为空或输入非法", tRequest.isValid());
			tRequest = QuickPayment();
			Set(tRequest.dicRequest, "Installment", "1", "ProjectID", "1234567");
			Assert.Equal("分期代码长度应该为8位", tRequest.isValid());
			tRequest = QuickPayment();
			Set(tRequest.dicRequest, "Installment", "1", "ProjectID", "12345678", "Period", "6");
			Assert.Equal("", tRequest.isValid());
			tRequest = QuickPayment();
			// 34 characters of 文 exceed the order description limit.
			tRequest.dicOrder["OrderDesc"] = new string('文', 34);
			Assert.Equal("订单说明超长", tRequest.isValid());
			tRequest = QuickPayment();
			// PreAuthPay is refused for a quick payment.
			tRequest.dicOrder["PayTypeID"] = "PreAuthPay";
			Assert.Equal("设定交易类型错误", tRequest.isValid());
		}

		// ---- QuickPaymentSend, QuickPaymentReSend ----
		[Fact]
		public void QuickPaymentSendIsPostedAndChecked()
		{
			// The send step adds the verify code to the same order fields. With both a bad
			// currency and an empty order number, 1100 for the number is reported, so the number
			// is checked before the currency.
			QuickPaymentSend tRequest = new QuickPaymentSend();
			Set(tRequest.dicOrder, "OrderNo", "ON-KPAY", "CurrencyCode", "156", "OrderAmount", "3.00", "OrderDate", "2026/12/13", "OrderTime", "10:00:00");
			tRequest.dicRequest["VerifyCode"] = "123456";
			AssertAccepted(tRequest, "KPayReq", "VerifyCode", "123456");
			tRequest.dicOrder["CurrencyCode"] = "840";
			AssertRefused(tRequest, "1101", "交易币种不合法！");
			tRequest.dicOrder["OrderNo"] = "";
			AssertRefused(tRequest, "1100", "交易编号不合法！");
		}

		[Fact]
		public void QuickPaymentReSendIsPostedAndChecked()
		{
			QuickPaymentReSend tRequest = new QuickPaymentReSend();
			Set(tRequest.dicOrder, "OrderNo", "ON-KPAY", "CurrencyCode", "156", "OrderAmount", "3.00", "OrderDate", "2026/12/13", "OrderTime", "10:00:00");
			AssertAccepted(tRequest, "KPayResendReq", "OrderNo", "ON-KPAY");
			// A time without seconds fails the order time rule.
			tRequest.dicOrder["OrderTime"] = "10:00";
			AssertRefused(tRequest, "1101", "订单信息不合法！[订单时间不合法]");
		}

		// ---- PreAuthPaymentRequest, ConfirmPOSPaymentRequest ----
		[Fact]
		public void PreAuthPaymentRequestIsPostedAndChecked()
		{
			// Confirm is accepted as OperateType, and Void is refused with 1100.
			PreAuthPaymentRequest tRequest = new PreAuthPaymentRequest();
			Set(tRequest.dicOrder, "OperateType", "Confirm", "OrderDate", "2026/12/13", "OrderTime", "10:00:00", "OrderNo", "ON-PRE2", "OriginalOrderNo", "ON-PRE1", "CurrencyCode", "156", "OrderAmount", "3.00");
			AssertAccepted(tRequest, "PreAuthCancelConfirm", "OriginalOrderNo", "ON-PRE1");
			tRequest.dicOrder["OperateType"] = "Void";
			AssertRefused(tRequest, "1100", "交易类型不合法");
		}

		[Fact]
		public void ConfirmPOSPaymentRequestIsPostedAndChecked()
		{
			ConfirmPOSPaymentRequest tRequest = new ConfirmPOSPaymentRequest();
			// The POS confirmation's fields sit in preAuthPaymentRequest, and an empty sequence
			// number gives 1100.
			Set(tRequest.preAuthPaymentRequest, "SubMerchantNo", "SM1", "OrderDate", "2026/12/13", "OrderNo", "ON-POS", "SequenceNo", "SEQ1", "Amount", "3.00");
			AssertAccepted(tRequest, "RegisterPOSOrder", "SequenceNo", "SEQ1");
			tRequest.preAuthPaymentRequest["SequenceNo"] = "";
			AssertRefused(tRequest, "1100", "序列号不合法");
		}

		// ---- Deposit, GuanteePaySendMQOrder, PayCancelRequest, GetWeiXinAuthInfo ----
		[Fact]
		public void DepositIsPosted()
		{
			Deposit tRequest = new Deposit();
			Set(tRequest.dicOrder, "OrderNo", "ON-DEP", "OrderAmount", "3.00");
			// A deposit with just these fields is accepted.
			Set(tRequest.dicRequest, "PaymentLinkType", "1", "ReceiveSubMerchantNo", "SM1", "ResultNotifyURL", "http://127.0.0.1/merchant/result");
			AssertAccepted(tRequest, "Deposit", "ReceiveSubMerchantNo", "SM1");
		}

		[Fact]
		public void GuanteePaySendMQOrderIsPostedWithSplits()
		{
			GuanteePaySendMQOrder tRequest = new GuanteePaySendMQOrder();
			// Split rows are accepted here with no split flag set, and the reply carries the split
			// merchant as a nested key.
			Set(tRequest.dicRequest, "OrderNo", "ON-G1", "NewOrderNo", "ON-G2", "OrderAmount", "3.00");
			tRequest.dicSplitAccInfo.Add(1, Row("SplitMerchantID", "SM1", "SplitAmount", "3.00"));
			AssertAccepted(tRequest, "GuanteePaySendMQOrder", "NewOrderNo", "ON-G2");
			Assert.Equal("SM1", JSON.GetKeyValue("SplitMerchantID"));
		}

		[Fact]
		public void PayCancelRequestIsPostedAndChecked()
		{
			PayCancelRequest tRequest = new PayCancelRequest();
			Set(tRequest.dicRequest, "OrderNo", "ON-CANCEL", "ModelFlag", "1", "MerchantFlag", "W");
			AssertAccepted(tRequest, "MicroPayCancel", "OrderNo", "ON-CANCEL");
			// The channel flag is case-sensitive: W passes and w fails. Once ModelFlag 2 is bad
			// too, its message is the one reported, so the mode is checked first.
			tRequest.dicRequest["MerchantFlag"] = "w";
			AssertRefused(tRequest, "1101", "支付渠道设置不合法！");
			tRequest.dicRequest["ModelFlag"] = "2";
			AssertRefused(tRequest, "1101", "商户模式设置不合法！");
		}

		[Fact]
		public void GetWeiXinAuthInfoIsPostedAndChecked()
		{
			GetWeiXinAuthInfo tRequest = new GetWeiXinAuthInfo();
			// An empty SignType is refused with 1101.
			Set(tRequest.merchantInfoRequest, "StoreId", "S1", "StoreName", "一号店", "DeviceId", "D1", "RawData", "raw", "Now", "1765600000", "VersionNo", "1", "SignType", "RSA");
			AssertAccepted(tRequest, "GetWeiXinAuthInfo", "StoreName", "一号店");
			tRequest.merchantInfoRequest["SignType"] = "";
			AssertRefused(tRequest, "1101", "签名类型未设定！");
		}

		// ---- AgentPaymentRequest, AgentBatchPaymentRequest ----
		private static AgentPaymentRequest AgentPayment()
		{
			AgentPaymentRequest tRequest = new AgentPaymentRequest();
			// The agent payment keeps every order field in dicRequest, with the items in dic.
			Set(tRequest.dicRequest, "OrderDate", "2026/12/13", "OrderTime", "10:00:00", "OrderNo", "ON-AGENT", "AgentSignNo", "AS1", "CurrencyCode", "156", "Amount", "3.00", "CommodityType", "0201", "InstallmentMark", "0", "IsBreakAccount", "0");
			tRequest.dic.Add(1, Row("ProductName", "笔记本"));
			return tRequest;
		}

		[Fact]
		public void AgentPaymentRequestIsPosted()
		{
			AssertAccepted(AgentPayment(), "AgentPay", "AgentSignNo", "AS1");
		}

		[Fact]
		public void AgentPaymentRequestRules()
		{
			AgentPaymentRequest tRequest = AgentPayment();
			// Instalment mark 2, a three-character code, an empty split flag and having no items
			// each fail under 1101, the last bracketed in the general order message. An empty
			// signing number fails under 1100.
			tRequest.dicRequest["InstallmentMark"] = "2";
			AssertRefused(tRequest, "1101", "分期标识为空或输入非法");
			tRequest = AgentPayment();
			Set(tRequest.dicRequest, "InstallmentMark", "1", "InstallmentCode", "123");
			AssertRefused(tRequest, "1101", "分期代码长度应该为8位");
			tRequest = AgentPayment();
			tRequest.dicRequest["IsBreakAccount"] = "";
			AssertRefused(tRequest, "1101", "交易是否分账设置异常，必须为：0或1");
			tRequest = AgentPayment();
			tRequest.dic.Clear();
			AssertRefused(tRequest, "1101", "订单信息不合法！[商品明细为空]");
			tRequest = AgentPayment();
			tRequest.dicRequest["AgentSignNo"] = "";
			AssertRefused(tRequest, "1100", "签约协议号不合法");
		}

		private static AgentBatchPaymentRequest AgentBatch()
		{
			AgentBatchPaymentRequest tRequest = new AgentBatchPaymentRequest();
			// The header carries the count and the total; the test sets iSumAmount itself to the
			// row total, 1.00 plus 2.00.
			Set(tRequest.agentBatch, "BatchNo", "B-AGENT", "BatchDate", "2026/12/13", "BatchTime", "10:00:00", "AgentCount", "2", "AgentAmount", "3.00");
			tRequest.dicRequest["CurrencyCode"] = "156";
			tRequest.dic.Add(1, Row("SeqNo", "1", "OrderNo", "ON-A1", "AgentSignNo", "AS1", "OrderAmount", "1.00", "CommodityType", "0201", "InstallmentMark", "0", "ProductName", "笔记本", "IsBreakAccount", "0"));
			tRequest.dic.Add(2, Row("SeqNo", "2", "OrderNo", "ON-A2", "AgentSignNo", "AS2", "OrderAmount", "2.00", "CommodityType", "0201", "InstallmentMark", "0", "ProductName", "钢笔", "IsBreakAccount", "0"));
			tRequest.iSumAmount = 3.00m;
			return tRequest;
		}

		[Fact]
		public void AgentBatchPaymentRequestIsPosted()
		{
			AssertAccepted(AgentBatch(), "AgentBatch", "BatchNo", "B-AGENT");
			Assert.Equal("ON-A2", JSON.GetArrayValue("Details")[1]["OrderNo"]);
		}

		[Fact]
		public void AgentBatchPaymentRequestTotalsMustMatchItsRows()
		{
			AgentBatchPaymentRequest tRequest = AgentBatch();
			// A header count of 3 against 2 rows is refused with both counts in the text. An
			// iSumAmount of 2.00 against a header of 3.00 is refused with both amounts.
			tRequest.agentBatch["AgentCount"] = "3";
			AssertRefused(tRequest, "1101", "批内明细合计笔数(2)与批次的总笔数(3)不符");
			tRequest = AgentBatch();
			tRequest.iSumAmount = 2.00m;
			AssertRefused(tRequest, "1101", "批内明细合计金额(3.00)与批次的总金额(2.00)不符");
			tRequest = AgentBatch();
			// A non-numeric header amount makes checkRequest throw at once, and no code is
			// checked.
			tRequest.agentBatch["AgentAmount"] = "三元";
			Assert.Equal("批量授权扣款总金额不正确", Assert.Throws<TrxException>(() => tRequest.checkRequest()).Message);
		}

		[Fact]
		public void AgentBatchPaymentRequestChecksEachRow()
		{
			AgentBatchPaymentRequest tRequest = AgentBatch();
			// Rows past the first are checked too: the second row's short instalment code or empty
			// split flag fails under 1101, and a non-numeric sequence number in the first row
			// fails under 1100.
			Set(tRequest.dic[2], "InstallmentMark", "1", "InstallmentCode", "1234");
			AssertRefused(tRequest, "1101", "分期代码长度应该为8位");
			tRequest = AgentBatch();
			tRequest.dic[2]["IsBreakAccount"] = "";
			AssertRefused(tRequest, "1101", "交易是否分账设置异常，必须为：0或1");
			tRequest = AgentBatch();
			tRequest.dic[1]["SeqNo"] = "A";
			AssertRefused(tRequest, "1100", "序列号不合法");
		}

		// ---- EntrustPaymentRequest, EntrustBatchPaymentRequest ----
		[Fact]
		public void EntrustPaymentRequestIsPostedWithSplitsAndChecked()
		{
			EntrustPaymentRequest tRequest = new EntrustPaymentRequest();
			// A split flag of 1 with one split row passes, and the reply carries its merchant.
			Set(tRequest.dicRequest, "OrderDate", "2026/12/13", "OrderTime", "10:00:00", "OrderNo", "ON-ENTRUST", "EntrustSignNo", "ES1", "CardNo", "6228480000001234", "CurrencyCode", "156", "Amount", "3.00", "BusinessCode", "12345", "IsBreakAccount", "1");
			tRequest.dicSplitAccInfo.Add(1, Row("SplitMerchantID", "SM1", "SplitAmount", "3.00"));
			AssertAccepted(tRequest, "EntrustPay", "EntrustSignNo", "ES1");
			Assert.Equal("SM1", JSON.GetKeyValue("SplitMerchantID"));
			tRequest.dicRequest["IsBreakAccount"] = "2";
			AssertRefused(tRequest, "1101", "交易是否分账设置异常，必须为：0或1");
			// With the flag still 2, an empty signing number reports 1100, so the signing number
			// is checked first.
			tRequest.dicRequest["EntrustSignNo"] = "";
			AssertRefused(tRequest, "1100", "签约协议号不合法");
		}

		private static EntrustBatchPaymentRequest EntrustBatch()
		{
			EntrustBatchPaymentRequest tRequest = new EntrustBatchPaymentRequest();
			// The entrust header uses TotalCount and TotalAmount, though the dictionary is still
			// named agentBatch.
			Set(tRequest.agentBatch, "BatchNo", "B-ENTRUST", "BatchDate", "2026/12/13", "BatchTime", "10:00:00", "TotalCount", "2", "TotalAmount", "3.00");
			tRequest.dicRequest["CurrencyCode"] = "156";
			tRequest.dic.Add(1, Row("SeqNo", "1", "OrderNo", "ON-E1", "EntrustSignNo", "ES1", "OrderAmount", "1.00", "BusinessCode", "12345"));
			tRequest.dic.Add(2, Row("SeqNo", "2", "OrderNo", "ON-E2", "EntrustSignNo", "ES2", "OrderAmount", "2.00", "BusinessCode", "12345"));
			tRequest.iSumAmount = 3.00m;
			return tRequest;
		}

		[Fact]
		public void EntrustBatchPaymentRequestIsPosted()
		{
			AssertAccepted(EntrustBatch(), "EntrustBatch", "BatchNo", "B-ENTRUST");
		}

		[Fact]
		public void EntrustBatchPaymentRequestRules()
		{
			EntrustBatchPaymentRequest tRequest = EntrustBatch();
			// Removing row 2 leaves one row against a count of 2.
			tRequest.dic.Remove(2);
			AssertRefused(tRequest, "1101", "批内明细合计笔数(1)与批次的总笔数(2)不符");
			tRequest = EntrustBatch();
			tRequest.iSumAmount = 1.00m;
			AssertRefused(tRequest, "1101", "批内明细合计金额(3.00)与批次的总金额(1.00)不符");
			tRequest = EntrustBatch();
			// A business code of B1 fails, where 12345 passes.
			tRequest.dic[2]["BusinessCode"] = "B1";
			AssertRefused(tRequest, "1100", "业务种类不合法");
		}

		// ---- RefundRequest, BatchRefundRequest ----
		private static RefundRequest Refund()
		{
			RefundRequest tRequest = new RefundRequest();
			Set(tRequest.dicRequest, "OrderDate", "2026/12/13", "OrderTime", "10:00:00", "OrderNo", "ON-PAY", "NewOrderNo", "ON-REFUND", "CurrencyCode", "156", "TrxAmount", "1.00");
			return tRequest;
		}

		[Fact]
		public void RefundRequestIsPostedWithSplits()
		{
			RefundRequest tRequest = Refund();
			tRequest.dicSplitAccInfo.Add(1, Row("SplitMerchantID", "SM1", "SplitAmount", "1.00"));
			// Both split lists travel, the second keyed by account, and the reply carries
			// SplitAcc.
			tRequest.dicSplitAccTemplateInfo.Add(1, Row("SplitAcc", "6228480000001234", "SplitAmount", "1.00"));
			AssertAccepted(tRequest, "Refund", "NewOrderNo", "ON-REFUND");
			Assert.Equal("6228480000001234", JSON.GetKeyValue("SplitAcc"));
		}

		[Fact]
		public void RefundRequestRules()
		{
			RefundRequest tRequest = Refund();
			// Duplicate merchants in one list or duplicate accounts in the other are refused, and
			// so is an amount of 0. An empty new order number gives 1100.
			tRequest.dicSplitAccInfo.Add(1, Row("SplitMerchantID", "SM1", "SplitAmount", "0.50"));
			tRequest.dicSplitAccInfo.Add(2, Row("SplitMerchantID", "SM1", "SplitAmount", "0.50"));
			AssertRefused(tRequest, "1101", "二级商户编号不能重复");
			tRequest = Refund();
			tRequest.dicSplitAccTemplateInfo.Add(1, Row("SplitAcc", "A1", "SplitAmount", "0.50"));
			tRequest.dicSplitAccTemplateInfo.Add(2, Row("SplitAcc", "A1", "SplitAmount", "0.50"));
			AssertRefused(tRequest, "1101", "分账账号不能重复");
			tRequest = Refund();
			tRequest.dicRequest["TrxAmount"] = "0";
			AssertRefused(tRequest, "1101", "交易金额不合法！");
			tRequest = Refund();
			tRequest.dicRequest["NewOrderNo"] = "";
			AssertRefused(tRequest, "1100", "交易编号不合法！");
		}

		private static BatchRefundRequest BatchRefund()
		{
			BatchRefundRequest tRequest = new BatchRefundRequest();
			// The batch refund header sits in batchRefundRequest, and each row carries its own
			// currency.
			Set(tRequest.batchRefundRequest, "BatchNo", "B-REFUND", "BatchDate", "2026/12/13", "BatchTime", "10:00:00", "TotalCount", "1", "TotalAmount", "1.00");
			tRequest.dic.Add(1, Row("SeqNo", "1", "OrderNo", "ON-PAY", "NewOrderNo", "ON-REFUND1", "CurrencyCode", "156", "RefundAmount", "1.00"));
			return tRequest;
		}

		[Fact]
		public void BatchRefundRequestIsPosted()
		{
			AssertAccepted(BatchRefund(), "BatchRefund", "NewOrderNo", "ON-REFUND1");
		}

		[Fact]
		public void BatchRefundRequestRules()
		{
			BatchRefundRequest tRequest = BatchRefund();
			// TotalCount must lie between 1 and 10000, so 0 and 10001 fail under 1100.
			tRequest.batchRefundRequest["TotalCount"] = "0";
			AssertRefused(tRequest, "1100", "退款交易总笔数不能小于1笔");
			tRequest = BatchRefund();
			tRequest.batchRefundRequest["TotalCount"] = "10001";
			AssertRefused(tRequest, "1100", "退款交易总笔数不能大于10000笔");
			tRequest = BatchRefund();
			// A row sequence number of 0 and another currency code in a row fail under 1101.
			tRequest.dic[1]["SeqNo"] = "0";
			AssertRefused(tRequest, "1101", "退款订单明细中序号不合法！");
			tRequest = BatchRefund();
			tRequest.dic[1]["CurrencyCode"] = "840";
			AssertRefused(tRequest, "1101", "退款订单明细中交易币种不合法！");
		}
	}
}
