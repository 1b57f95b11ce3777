/*
 * Collects the string codes that request classes put under the "TrxType" key of their
 * dictionaries. That key is serialized with the rest of the request, so the message carries its
 * kind. For example, PreAuthPaymentRequest and QuickPaymentRequest set PreAuthCancelConfirm and
 * KPayVerifyReq in their constructors. Every value here is distinct, so a code maps back to
 * exactly one constant.
 */
using System;

namespace com.solmeren.trustpay.client.ebus
{
    /// <summary>
    /// Holds only const fields and an empty constructor, and members are reached through the type
    /// name. Const values are compiled into the code that references them, so changing one means
    /// rebuilding every assembly that uses it. Each value can also serve as a case label in a
    /// switch over a TrxType string.
    /// </summary>
    public class TrnxType
    {
        /// <summary>
        /// Values are matched exactly, so casing such as "INSTALLMENTReq" below must be kept as
        /// written.
        /// </summary>
        public const String TRX_TYPE_PAY_REQ = "PayReq";
        public const String TRX_TYPE_REPEAT_PAY_REQ = "RepeatPayReq";
        public const String TRX_TYPE_PAY_ABCQRPAY = "ABCQRPayReq";
        public const String TRX_TYPE_MERGEPAY_REQ = "MergePayReq";
        public const String TRX_TYPE_PAY_REQ_UNIFIED = "UnifiedOrderReq";
        public const String TRX_TYPE_PAY_REQ_ALIPAY = "AliPayOrderReq";
        /// <summary>
        /// These two use the TRNX_ prefix, unlike the rest, so search both prefixes when looking
        /// for a code.
        /// </summary>
        public const String TRNX_TYPE_PAY_PREAUTH = "PreAuthReq";
        public const String TRNX_TYPE_PAY_INSTALLMENT = "INSTALLMENTReq";
        /// <summary>
        /// QuickPaymentRequest uses this one, and QuickPaymentReSend uses "KPayResendReq" on the
        /// next line.
        /// </summary>
        public const String TRX_TYPE_KPAYVERIFY_REQ = "KPayVerifyReq";
        public const String TRX_TYPE_KPAYRESEND_REQ = "KPayResendReq";
        public const String TRX_TYPE_KPAY_REQ = "KPayReq";
        /// <summary>
        /// "MobilePayReq" and "MobilePayReg" on the next line differ by one letter, so pick them by
        /// constant name rather than retyping the value.
        /// </summary>
        public const String TRX_TYPE_MOBILEPAY_REQ = "MobilePayReq";
        public const String TRX_TYPE_MPAYREG_REQ = "MobilePayReg";
        public const String TRX_TYPE_CRADBALANCE_REQ = "CardBalanceReq";
        public const String TRX_TYPE_VOID_PAY = "VoidPay";
        public const String TRX_TYPE_REFUND = "Refund";
        /// <summary>
        /// The name says OVERDUE, but the value sent is "BatchRefund". The same holds for
        /// QUERYOVERDUEREFUND and, further down, for OVERDUEREGISTER with "BatchRegister".
        /// </summary>
        public const String TRX_TYPE_OVERDUEREFUND = "BatchRefund";
        public const String TRX_TYPE_QUERYOVERDUEREFUND = "QueryBatchRefund";
        public const String TRX_TYPE_VOID_REFUND = "VoidRefund";
        public const String TRX_TYPE_SETTLE = "Settle";
        public const String TRX_TYPE_SETTLE_PLATFORM = "SettlePlatForm";
        public const String TRX_TYPE_SETTLEALIWX = "SettleAliWx";
        public const String TRX_TYPE_SETTLEALIWX_DZH = "SettleAliWxDZH";
        public const String TRX_TYPE_SETTLETRANSFER = "SettleAliWxTransfer";
        public const String TRX_TYPE_CBPSETTLE = "CBPSettle";
        /// <summary>
        /// "Query" and "QueryTrnxRecords" are separate codes, and QueryTrnxRecords uses the second.
        /// </summary>
        public const String TRX_TYPE_QUERY = "Query";
        public const String TRX_TYPE_QUERYTRNXRECORDS = "QueryTrnxRecords";
        public const String TRX_TYPE_PAY_RESULT = "PayResult";        
        public const String TRX_TYPE_FUND_PAY_REQ = "FundPayReq";
        public const String TRX_TYPE_CARD_VERIFY_REQ = "CardVerifyReq";
        public const String TRX_TYPE_IDENTITY_VERIFY_REQ = "IdentityVerifyReq";
        /// <summary>
        /// The value reads "StaticIdentifyVerifyReq", which differs from the constant name.
        /// QuickIdentityVerifyRequest sends it.
        /// </summary>
        public const String TRX_TYPE_STATIC_IDENTITY_VERIFY_REQ = "StaticIdentifyVerifyReq";
        public const String TRX_TYPE_BATCH_SEND_REQ = "RefundBatchSendReq";
        public const String TRX_TYPE_QUERY_BATCH_REQ = "QueryBatchReq";
        /// <summary>
        /// "AgentSign" here and "InterfaceAgentSignReq" are different codes. The sign-up request
        /// class uses the Interface one, and the resend and submit classes use the
        /// InterfaceAgentSignResend and InterfaceAgentSignSubmit codes.
        /// </summary>
        public const String TRX_TYPE_EBUS_AgentSignContract_REQ = "AgentSign";
        public const String TRX_TYPE_EBUS_InterfaceAgentSignContract_REQ = "InterfaceAgentSignReq";//(代收)委托签约C
        public const String TRX_TYPE_EBUS_AgentUnSignRequest_REQ = "AgentUnSign";
        public const String TRX_TYPE_EBUS_InterfaceAgentSignContract_ReSend_REQ = "InterfaceAgentSignResend";//(代收)委托签约(重发验证码)C
        public const String TRX_TYPE_EBUS_InterfaceAgentSignSubmit_REQ = "InterfaceAgentSignSubmit";//(代收)委托签约(提交验证码)C
        public const String TRX_TYPE_EBUS_AgentPayment_REQ = "AgentPay";
        public const String TRX_TYPE_EBUS_EntrustPayment_REQ = "EntrustPay";
        public const String TRX_TYPE_EBUS_EntrustBatch_REQ = "EntrustBatch";
        public const String TRX_TYPE_EBUS_AgentSignContract_RESULT = "AgentSignResult";
        public const String TRX_TYPE_EBUS_AGENTBATCH_REQ = "AgentBatch";
        /// <summary>
        /// PreAuthPaymentRequest sets this for both its Cancel and Confirm operations. Only the
        /// OperateType value in the order differs between the two.
        /// </summary>
        public const String TRX_TYPE_EBUS_PREAUTHCANCELCONFIRM_REQ = "PreAuthCancelConfirm";
        public const String TRX_TYPE_QUERYAGENTSIGN = "QueryAgentSign";
        /// <summary>
        /// The _RESULT suffix does not appear in the value "AgentBatchQuery". The same goes for the
        /// EntrustBatchQuery constant further down.
        /// </summary>
        public const String TRX_TYPE_EBUS_AGENTBATCHQUERY_RESULT = "AgentBatchQuery";
        public const String TRX_TYPE_EBUS_ONLINEREMIT_REQ = "OnlineRemit";
        public const String TRX_TYPE_EBUS_ONLINEREMIT_CARDQUERYREQ = "OnlineRmtCardQuery";
        public const String TRX_TYPE_ONLINERMTQUERYRESULT = "OnlineRmtQueryResult";
        /// <summary>
        /// Four registration codes with similar values start here. Each is a separate code, so the
        /// constant chosen decides which one is sent.
        /// </summary>
        public const String TRX_TYPE_REG_MERCHANTINFO_REQ = "RegSubMerchantInfo";
        public const String TRX_TYPE_REG_MERCHANTINFO_REQNEW = "RegSubMerInfo";
        public const String TRX_TYPE_REG_MERCHANTENDINFO = "RegSubMerEndInfo";
        public const String TRX_TYPE_REG_MERCHANTINFO_REQNEWONE = "RegisterSubmerchantInfo";
        public const String TRX_TYPE_QRYSUBMERCHANTREVIEWINFO_REQ = "QrySubMerReviewStatus";
        public const String TRX_TYPE_PAY_FOR_ANOTHER_REQ = "PayForAnother";	
        /// <summary>
        /// The name and value diverge: INNER_PAY sends "InternalTransfer", so searches by wire
        /// value must use the value.
        /// </summary>
        public const String TRX_TYPE_INNER_PAY = "InternalTransfer";
        public const String TRX_TYPE_SUB_BAL_QRY = "QrySubMerAcctBlc";
        /// <summary>
        /// The plain and New variants, here and for UploadSubMerCert below, are separate codes.
        /// </summary>
        public const String TRX_TYPE_SUB_DTL_QRY = "CheckSubMerAccDetail";
        public const String TRX_TYPE_SUB_DTL_QRY_NEW = "CheckSubMerAccDetailNew";
        public const String TRX_TYPE_GUA_DTL_QRY = "CheckGuarantedFundAccDetail";
        public const String TRX_TYPE_GUA_SUB_DTL_QRY = "CheckGuarantedFundSubAccDetail";
        public const String TRX_TYPE_VERIFY_CODE_QRY = "VerifycodeRequest";
        public const String TRX_TYPE_UPLOAD_CERT = "UploadSubMerCert";
        public const String TRX_TYPE_UPLOAD_CERT_NEW = "UploadSubMerCertNew";
        public const String TRX_TYPE_GET_PAY_FOR_ANOTHER_LIST = "GetOrderCanTransfer";
        public const String TRX_TYPE_GET_RECEIPT = "GetReceipt";
        public const String TRX_TYPE_QRY_TRANSFEROUT = "QueryTransferOut";
        public const String TRX_TYPE_QRY_AUTHMERCHANT = "QueryAuthenMerchant";
        public const String TRX_TYPE_PAY_CANCEL = "MicroPayCancel";
        public const String TRX_TYPE_QRY_PLATFORMCONFIRM = "QueryPlatformConfirm";
        public const String TRX_TYPE_PAY_GUANTEEPAY = "GuanteePaySendMQOrder";
        public const String TRX_TYPE_VERIFY_SUBMERSTATUS = "UpdateSubMerchantStatus";
        public const String TRX_TYPE_VERIFY_RESENDSMS = "SendMobileMessageForSubMer";
        public const String TRX_TYPE_VERIFY_SMSANDAMOUNT = "VerifyMessageCodeAndRandomAmount";
        public const String TRX_TYPE_VERIFY_MIGRATMERCHANT = "MigrateSubMerchantInfo";
        public const String TRX_TYPE_PAY_DEPOSIT = "Deposit";
        public const String TRX_TYPE_QRY_SUBMERCHANTINFO = "QrySubMerchantInfo";
        public const String TRX_TYPE_FUZZY_QUERY = "FuzzyQuery";
        public const String TRX_TYPE_SUBMERSETTLEAMOUNT_QUERY = "QuerySubMerTdaySettle";
        public const String TRX_TYPE_POSTHIRDFILE_DOWNLOAD = "SettlePOSThirdPartyStatement";
        public const String TRX_TYPE_EBUS_POSCONFIRM_REQ = "RegisterPOSOrder";

        public const String TRX_TYPE_JFERRORFILE_DOWNLOAD = "SettleAdvanceFundTransErrorFile";
        public const String TRX_TYPE_OVERDUEREGISTER = "BatchRegister";
        public const String TRX_TYPE_FILEREGISTER = "FileRegister";
        public const String TRX_TYPE_QUERYFILEREGISTER = "QueryFileRegister";
        public const String TRX_TYPE_QUERYSUBMERTRANSDETAIL = "QuerySubMerTransDetail";
        public const String TRX_TYPE_EBUS_ENTRUSTBATCHQUERY_RESULT = "EntrustBatchQuery";
        /// <summary>
        /// "EntrustSign" differs from "EntrustSignReq" further down, and both exist as separate
        /// codes.
        /// </summary>
        public const String TRX_TYPE_EBUS_ENTRUSTSIGN = "EntrustSign";
		public const String TRX_TYPE_EBUS_ENTRUSTUNSIGN = "EntrustUnSign";//委托代收签约解约
        public const String TRX_TYPE_EBUS_SUBSIDYTRANSFER = "SubsidyTransfer";
        public const String TRX_TYPE_EBUS_SUBSIDYREFUND = "SubsidyRefund";
        public const String TRX_TYPE_EBUS_QUERYSUBSIDY = "QuerySubsidy";
        public const String TRX_TYPE_GET_WEIXINAUTHINFO = "GetWeiXinAuthInfo";
        //(代收)委托签约(申请)C
        public const String TRX_TYPE_EBUS_ENTRUSTSIGN_REQ = "EntrustSignReq";
        //(代收)委托签约(重发验证码)C
        public const String TRX_TYPE_EBUS_ENTRUSTSIGN_RESENDSMS = "EntrustSignResendSMS";
        //委托签约(委托签约确认)
        public const String TRX_TYPE_EBUS_ENTRUSTSIGN_CONFIRM = "EntrustSignConfirm";
        //委托查询签约
        public const String TRX_TYPE_EBUS_ENTRUSTQUERY_SIGN = "EntrustQuerySign";

        public const String TRX_TYPE_EBUS_DOWNLOAD_STATEMENT = "DownloadStatement";

        //将二级子商户从某个二级商户下迁移到商户平台下
        public const String TRX_TYPE_EBUS_MIGRATE_SUBMER_TO_OTHERSUBJECT = "MigrateSubMerToOtherSubject";
        //划账查询
        public const String TRX_TYPE_EBUS_QUERY_INTERNAL_TRANSFER = "QueryInternalTransfer";
        //三方确认已经到账
        public const String TRX_TYPE_EBUS_THIRD_CONFIRM_TRANSLOG = "ThirdConfirmTranslog";
        public const String TRX_TYPE_EBUS_QUERY_REALTIME_REGISTER = "QueryRealTimeRegister";
        //平台代二级客户支付
        public const String TRX_TYPE_EBUS_PLAT_SUBCUSTOM_PAY = "PlatSubCustomPay";
        //二级客户审核信息
        public const String TRX_TYPE_EBUS_QRY_SUBCUSTOMREVIEW_STATUS = "QrySubCustomReviewStatus";
        //平台侧开通二级客户户
        public const String TRX_TYPE_EBUS_REG_SUBCUSTOMERINFO = "RegSubCustomerInfo";
        //二级客户账户浏览
        public const String TRX_TYPE_EBUS_QUERY_CUSTOMACC_DETAIL = "QueryCustomAccDetail";
        //二级客户信息查询
        public const String TRX_TYPE_EBUS_QUERY_CUSTOMINFO = "QueryCustomInfo";
        //二级客户流水查询
        public const String TRX_TYPE_EBUS_QUERY_CUSTOM_TRANSDETAIL = "QueryCustomTransDetail";
        //代二级客户付款申请
        public const String TRX_TYPE_EBUS_PAY_FOR_ANOTHER_APPLY = "PayForAnotherApply";
        //划转申请查询
        public const String TRX_TYPE_EBUS_FUND_TRANSFER_APPLY_QUERY = "FundTransferApplyQuery";
        //电子钱包支付
        public const String TRX_TYPE_EBUS_EWALLET_PAY_REQ = "EWalletPayReq";
        //app二维码支付支付
        public const String TRX_TYPE_EBUS_UDC_APP_QRCODE_PAY_REQ = "UDCAppQRCodePayReq";

        //子商户代付 v2
        public const String TRX_TYPE_EBUS_SUB_EWallet_Pay_ForOutter_V2 = "SubEWalletPayForOutterV2";

        /// <summary>
        /// "UDCAppCashierPayReq" is separate from "UDCAppQRCodePayReq" above.
        /// </summary>
        public const String TRX_TYPE_EBUS_UDC_APP_CASHIER_PAY_REQ = "UDCAppCashierPayReq";

        /// <summary>
        /// "SettleQuery" is its own code, distinct from "Settle" and the other Settle values.
        /// </summary>
        public const String TRX_TYPE_EBUS_SETTLE_QUERY = "SettleQuery";


        //扫码支付之扫订单
        public const String TRX_TYPE_EBUS_SCAN_PAY_ORDER_REQ = "ScanPayOrderReq";
        /// <summary>
        /// Instances hold no state, and every member is a constant reached through the type name.
        /// </summary>
        public TrnxType()
        {
        }
    }
}
