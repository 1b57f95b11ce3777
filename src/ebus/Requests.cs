/*
 * Groups several EBUS request types and one response type. The classes deriving directly from
 * TrxRequest each seed a string map with empty values and a fixed TrxType, let the caller
 * overwrite the values, validate them in checkRequest by throwing TrxException at the first bad
 * field, and turn the map into the message in RequestJSONMessage via JSON.WriteDictionary plus an
 * appended closing brace. MergePaymentRequest only reseeds the maps inherited from PaymentRequest.
 * PaymentResult works the other way, decoding and verifying an incoming payment notification
 * before handing it to TrxResponse.init.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.IO.Compression;
using System.Web;
using com.solmeren.trustpay.client;
using com.solmeren.trustpay.client.ebus;
//会员信息管理
namespace com.solmeren.trustpay.client.ebus
{
    /// <summary>
    /// Request for the receipt of one order of one sub-merchant; it also carries a helper that
    /// unpacks Base64-encoded gzip data.
    /// </summary>
    public class GetReceiptRequest : TrxRequest
    {
        public Dictionary<string, string> receiptRequest = null;

        public GetReceiptRequest()
            : base("EBUS")
        {
            receiptRequest = new Dictionary<string, string>
                       {
                           {"SubMerchantNo",""},
                           {"OrderNo",""},
                           {"TrxType","GetReceipt"}
                       };
        }


        protected internal override void checkRequest()
        {
            // SubMerchantNo is judged by DataVerifier.isValidString against 15 and OrderNo against
            // ILength.ORDERID_LEN; failures here use code 1100.
            if (!DataVerifier.isValidString(receiptRequest["SubMerchantNo"], 15))
                throw new TrxException("1100",
                    "商户提交的交易资料不完整",
                    "设定二级商户号不合法！");
            if (!DataVerifier.isValidString(receiptRequest["OrderNo"], ILength.ORDERID_LEN))
                throw new TrxException("1100",
                    "商户提交的交易资料不完整",
                    "设定订单号不合法！");

        }

        protected internal override String RequestJSONMessage
        {
            get
            {
                try
                {
                    // Serializes receiptRequest with the brace appended; serializer exceptions
                    // become TrxException 1304.
                    String sbJSON = JSON.WriteDictionary(receiptRequest);
                    sbJSON = sbJSON + "}";
                    return sbJSON;
                }
                catch (Exception e)
                {
                    throw new TrxException("1304", "解压缩交易记录时发生错误", e.Message);
                }
            }
        }
        /**
         * 解压缩
         *
         * @param sourceStr
         * @return
         */
        public Byte[] DecompressFromBase64String(string sourceStr)
        {
            // Invalid Base64 makes FromBase64String throw FormatException before any stream is
            // created; data that is not gzip then fails inside GZipStream.Read.
            Byte[] base64DecodeBytes = System.Convert.FromBase64String(sourceStr); 
            using (MemoryStream outstream = new MemoryStream())
            {
                using (var instream = new MemoryStream(base64DecodeBytes))
                {
                    using (GZipStream zipin = new GZipStream(instream, CompressionMode.Decompress))
                    {
                        Byte[] buffer = new Byte[4096];
                        int r;
                        // Copies in 4 KB chunks until Read returns 0, so output size is not
                        // limited by the buffer and the whole result is held in memory.
                        while ((r = zipin.Read(buffer, 0, buffer.Length)) != 0)
                        {
                            outstream.Write(buffer, 0, r);
                        }
                    }
                }
                // ToArray runs after the gzip and input streams are disposed; the bytes are
                // returned raw and the caller picks their text encoding.
                return outstream.ToArray();
            }
        }
    }
}

namespace com.solmeren.trustpay.client.ebus
{
    /// <summary>
    /// Request to verify a customer's identity against a bank card and certificate; the
    /// PAY_LINK_TYPE constants name the five channel codes that checkRequest accepts for
    /// PaymentLinkType.
    /// </summary>
    public class IdentityVerifyRequest : TrxRequest
    {
        public const int RESULT_NOTIFY_URL_LEN = 200;
        public const string PAY_LINK_TYPE_NET = "1";
        public const string PAY_LINK_TYPE_MOBILE = "2";
        public const string PAY_LINK_TYPE_TV = "3";
        public const string PAY_LINK_TYPE_IC = "4";
        public const string PAY_LINK_TYPE_TEL = "5";
        public Dictionary<string, string> dicRequest = null;
        public IdentityVerifyRequest()
            : base("EBUS")
        {
            dicRequest = new Dictionary<string, string>
                       {
                           {"CustomType",""},
                           {"BankCardNo",""},
                           {"CertificateNo",""},
                           {"CertificateType",""},
                           {"ResultNotifyURL",""},
                           {"OrderDate",""},
                           {"OrderTime",""},
                           {"PaymentLinkType",""},
                           {"TrxType","IdentityVerifyReq"}
                       };
        }

        /// <summary>
        /// Checks run in order: customer type, card number, certificate type with number, notify
        /// URL, order date, order time, then payment link type, stopping at the first failure. The
        /// card, certificate, URL, date and time rules belong to DataVerifier.
        /// </summary>
        protected internal override void checkRequest()
        {
            string customType = dicRequest["CustomType"].ToString();
            // Exact string match: only "0" or "1" pass, so " 1" or "01" are rejected with code
            // 1100.
            if (!customType.Equals("0") && !customType.Equals("1"))
                throw new TrxException("1100",
                                        "商户提交的交易资料不合法",
                                        "客户类型不合法");
            if (!DataVerifier.isValidBankCardNo((dicRequest["BankCardNo"]).ToString()))
            {
                throw new TrxException("1101",
                    "商户提交的交易资料不合法",
                    "银行卡号不合法"                    );
            }
            if (!DataVerifier.isValidCertificate((dicRequest["CertificateType"]).ToString(), (dicRequest["CertificateNo"]).ToString()))
            {
                throw new TrxException("1101",
                    "商户提交的交易资料不合法",
                    "证件类型、证件号码不合法");
            }
            if (!DataVerifier.isValidURL((dicRequest["ResultNotifyURL"]).ToString()))
            {
                throw new TrxException("1101",
                    "商户提交的交易资料不合法",
                    "结果回传网址不合法");
            }
            if (!DataVerifier.isValidDate(dicRequest["OrderDate"].ToString()))
                throw new TrxException("1101",
                    "商户提交的交易资料不合法",
                    "订单日期格式不正确");
            if (!DataVerifier.isValidTime(dicRequest["OrderTime"].ToString()))
                throw new TrxException("1101",
                    "商户提交的交易资料不合法",
                    "订单时间格式不正确");
            // PaymentLinkType must be exactly one of "1" to "5", the same values as
            // PAY_LINK_TYPE_NET through PAY_LINK_TYPE_TEL; the empty default fails.
            if (!dicRequest["PaymentLinkType"].Equals("1") &&
                    !dicRequest["PaymentLinkType"].Equals("2") &&
                    !dicRequest["PaymentLinkType"].Equals("3") &&
                    !dicRequest["PaymentLinkType"].Equals("4") &&
                     !dicRequest["PaymentLinkType"].Equals("5"))
                    throw new TrxException("1101",
                     "商户提交的交易资料不合法",
                     "设定交易渠道错误");
        }

        protected internal override String RequestJSONMessage
        {
            get
            {
                try
                {
                    // Every key, including ones left empty, is serialized; failures become
                    // TrxException 1304.
                    String sbJSON = JSON.WriteDictionary(dicRequest);
                    sbJSON = sbJSON + "}";
                    return sbJSON;
                }
                catch (Exception e)
                {
                    throw new TrxException("1304", "解压缩交易记录时发生错误", e.Message);
                }
            }
        }
    }
}

//内扣转账处理
namespace com.solmeren.trustpay.client.ebus
{
    /// <summary>
    /// Request for an internal transfer between two sub-merchants; the constructor fills only
    /// dicRequest, while dic and dicOrder stay null until assigned.
    /// </summary>
    public class InnerPaymentRequest : TrxRequest
    {
        public Dictionary<int, Dictionary<string, string>> dic { get; set; }
        public Dictionary<string, string> dicOrder = null;
        public Dictionary<string, string> dicRequest = null;
        
        public InnerPaymentRequest()
            : base("EBUS")
        {
            dicRequest = new Dictionary<string, string>
                       {
                           {"TrxType","InternalTransfer"},
                           {"RemitterSubMerchantNo", ""},
                           {"RemitteeSubMerchantNo", ""},
                           {"Amount", ""},
                           {"InternalTransferNo", ""},
                           {"Remark", ""}
                       };
          
        }


        protected internal override void checkRequest()
        {
            // Presence checks come before format checks, so an empty InternalTransferNo or Amount
            // reports the empty-field message rather than the format one.
            if (string.IsNullOrEmpty(dicRequest["RemitterSubMerchantNo"]))
                throw new TrxException("1101",
                    "商户提交的交易资料不合法",
                    "转出方子商户Id不能为空！");
            if (string.IsNullOrEmpty(dicRequest["RemitteeSubMerchantNo"]))
                throw new TrxException("1101",
                   "商户提交的交易资料不合法",
                   "转入方子商户Id不能为空！");
            if (string.IsNullOrEmpty(dicRequest["InternalTransferNo"]))
                throw new TrxException("1101",
                   "商户提交的交易资料不合法",
                   "交易编号不能为空！");
            if (string.IsNullOrEmpty(dicRequest["Amount"]))
                throw new TrxException("1101",
                   "商户提交的交易资料不合法",
                   "转账金额不能为空！");

            // InternalTransferNo and 60 go to DataVerifier.isValidString; a failure here uses code
            // 1100 while the other checks in this method use 1101.
            if (!DataVerifier.isValidString(dicRequest["InternalTransferNo"].ToString(), 60))
                throw new TrxException("1100",
                "商户提交的交易资料不完整",
                "交易编号不合法！");

            // Text that is not a number is refused as an invalid amount. The 2 is passed to
            // isValidAmount.
            if (!DataVerifier.isValidAmount(dicRequest["Amount"].ToString(), 2))
                throw new TrxException("1101",
                "商户提交的交易资料不合法",
                "交易金额不合法！");
        }
        protected internal override String RequestJSONMessage
        {
            get
            {
                try
                {
                    // Serializes dicRequest; exceptions map to TrxException 1304.
                    String sbJSON = JSON.WriteDictionary(dicRequest);
                    sbJSON = sbJSON + "}";
                    return sbJSON;
                }
                catch (Exception e)
                {
                    throw new TrxException("1304", "解压缩交易记录时发生错误", e.Message);
                }
            }
        }
    }
}

//会员信息管理—数据分账订单支付
namespace com.solmeren.trustpay.client.ebus
{
    /// <summary>
    /// Payment request that declares no checkRequest or RequestJSONMessage of its own, so
    /// validation and serialization come from PaymentRequest and above; its constructor only swaps
    /// in its own field sets.
    /// </summary>
    public class MergePaymentRequest : PaymentRequest
    {
        /// <summary>
        /// The parameterless PaymentRequest constructor runs first, so the three assignments below
        /// replace whatever maps it created; setting a key that is not seeded here adds it rather
        /// than failing.
        /// </summary>
        public MergePaymentRequest()
        {
            dicOrder = new Dictionary<string, string>
                        {
                           {"PayTypeID", ""},
                           {"OrderNo", ""},
                           {"ExpiredDate", ""},
                           {"OrderAmount", ""},
                           {"Fee", ""},
                           {"AccountNo", ""},
                           {"CurrencyCode", ""},
                           {"ReceiverAddress", ""},
                           {"InstallmentMark", ""},
                           {"InstallmentCode", ""},
                           {"InstallmentNum", ""},
                           {"BuyIP", ""},
                           {"OrderDesc", ""},
                           {"OrderURL", ""},
                           {"OrderDate", ""},
                           {"OrderTime", ""},
                           {"orderTimeoutDate", ""},
                           {"CommodityType", ""}
                        };
            // TrxType is fixed to MergePayReq; the remaining keys start empty for the caller to
            // fill.
            dicRequest = new Dictionary<string, string>
                        {
                           {"TrxType","MergePayReq"},
                           {"PaymentType", ""},
                           {"PaymentLinkType", ""},
                           {"UnionPayLinkType", ""},
                           {"ReceiveAccount", ""},
                           {"ReceiveAccName", ""},
                           {"NotifyType", ""},
                           {"ResultNotifyURL", ""},
                           {"MerchantRemarks", ""},
                           {"IsBreakAccount", ""},
                           {"SplitAccTemplate", ""}
                        };
            dic = new Dictionary<Int32, Dictionary<string, String>>();
          
        }

    }
}

//会员信息管理—代付
namespace com.solmeren.trustpay.client.ebus
{
    /// <summary>
    /// Pay-on-behalf request under TrxType PayForAnother; the constructor fills only dicRequest,
    /// leaving dic and dicOrder null.
    /// </summary>
    public class OutPaymentRequest : TrxRequest
    {
        public Dictionary<int, Dictionary<string, string>> dic { get; set; }
        public Dictionary<string, string> dicOrder = null;
        public Dictionary<string, string> dicRequest = null;
        
        public OutPaymentRequest()
            : base("EBUS")
        {
            dicRequest = new Dictionary<string, string>
                       {
                           {"TrxType","PayForAnother"},
                           {"OrderNo", ""},
                           {"SubMerId", ""},
                           {"Account", ""},
                           {"AccountName", ""},
                           {"TrxAmount", ""},
                           {"DrawingFlag", ""},
                           {"Remark", ""},
                           {"RecBankNo", ""}
                       };
          
        }


        /// <summary>
        /// Only SubMerId, Account and AccountName must be non-empty; OrderNo, TrxAmount,
        /// DrawingFlag, Remark and RecBankNo are sent without any check, empty or not.
        /// </summary>
        protected internal override void checkRequest()
        {
            if (string.IsNullOrEmpty(dicRequest["SubMerId"]))
                throw new TrxException("1101",
                    "商户提交的交易资料不合法",
                    "二级商户编号不能为空！");
            if (string.IsNullOrEmpty(dicRequest["Account"]))
                throw new TrxException("1101",
                   "商户提交的交易资料不合法",
                   "收款账号！");
            if (string.IsNullOrEmpty(dicRequest["AccountName"]))
                throw new TrxException("1101",
                   "商户提交的交易资料不合法",
                   "收款户名！");

           
        }
        protected internal override String RequestJSONMessage
        {
            get
            {
                try
                {
                    // Serializes dicRequest with the appended brace; exceptions become
                    // TrxException 1304.
                    String sbJSON = JSON.WriteDictionary(dicRequest);
                    sbJSON = sbJSON + "}";
                    return sbJSON;
                }
                catch (Exception e)
                {
                    throw new TrxException("1304", "解压缩交易记录时发生错误", e.Message);
                }
            }
        }
    }
}

namespace com.solmeren.trustpay.client.ebus
{
    /// <summary>
    /// Cancel request for a micro payment: the caller sets OrderNo, ModelFlag and MerchantFlag,
    /// QueryDetail defaults to the string "false", and checkRequest accepts only fixed flag values.
    /// </summary>
    public class PayCancelRequest : TrxRequest
    {
        public Dictionary<string, string> dicRequest = null;

        public PayCancelRequest()
            : base("EBUS")
        {
            dicRequest = new Dictionary<string, string>
                       {
                           {"OrderNo", ""},
                           {"QueryDetail", "false"},
                           {"SubMchNO", ""},
                           {"ModelFlag", ""},
                           {"MerchantFlag", ""},
                           {"TrxType","MicroPayCancel"}
                       };
        }

        protected internal override void checkRequest()
        {
            // OrderNo must be non-empty; a null value throws NullReferenceException from ToString
            // before the emptiness test.
            if (dicRequest["OrderNo"].ToString().Length == 0 || string.IsNullOrEmpty(dicRequest["OrderNo"].ToString()))
            {
                throw new TrxException("1101", "商户提交的交易资料不合法", "对账日期不合法！");
            }
            // Case-sensitive exact matches: ModelFlag must be "0" or "1" and MerchantFlag "W" or
            // "Z"; the empty defaults fail both, so a caller must set them.
            if (!dicRequest["ModelFlag"].ToString().Equals("1") && !dicRequest["ModelFlag"].ToString().Equals("0"))
            {
                throw new TrxException("1101", "商户提交的交易资料不合法", "商户模式设置不合法！");
            }
            if (!dicRequest["MerchantFlag"].ToString().Equals("W") && !dicRequest["MerchantFlag"].ToString().Equals("Z"))
            {
                throw new TrxException("1101", "商户提交的交易资料不合法", "支付渠道设置不合法！");
            }
        }

        protected internal override String RequestJSONMessage
        {
            get
            {
                try
                {
                    // Serializes dicRequest; failures become TrxException 1304.
                    String sbJSON = JSON.WriteDictionary(dicRequest); 
                    sbJSON = sbJSON + "}";
                    return sbJSON;
                }
                catch (Exception e)
                {
                    throw new TrxException("1304", "解压缩交易记录时发生错误", e.Message);
                }
            }
        }
    }
}

namespace com.solmeren.trustpay.client.ebus
{
    /// <summary>
    /// Parses an incoming payment result notification instead of building a request; init is the
    /// entry point and returns this so calls can be chained.
    /// </summary>
    public class PaymentResult : TrxResponse
    {
        public PaymentResult()
        {
        }
        /**
         * 处理支付结果通知（aMessage）的主要逻辑在此实现。
         * 支付结果的通知数据先用base64编码传送，先对它进行解码，然后验证签名。
         * 如果是合法通知则调用父类的方法处理节点数据；否则记录错误代码和错误信息。
         * @param aMessage 接收到的支付结果通知
         */
        public PaymentResult init(String aMessage)
        {
            // logWriter starts null so the finally block can tell whether a LogWriter was created
            // before something failed.
            LogWriter logWriter = null;
            try
            {
                logWriter = new LogWriter();
                logWriter.logNewLine("TrustPayClient ASP V3.2.0 交易开始==========================");
                //接收数据 
                logWriter.logNewLine("接收到的支付结果通知：\n[" + aMessage + "]");
                //解码
                Base64 bs64 = new Base64();
                // The decoded bytes are read as GB2312 text before being parsed as XML.
                String decodedstr = Encoding.GetEncoding("gb2312").GetString(bs64.decode(aMessage));
                logWriter.logNewLine("经过Base64解码后的支付结果通知：\n[" + decodedstr + "]");
                //验证签名
                logWriter.logNewLine("验证支付结果通知的签名：");
                // verifyNotifyResult returns the document to use from here on; base.init receives
                // that returned document, not the one built from decodedstr.
                XMLDocument xmlDoc = MerchantConfig.verifyNotifyResult(new XMLDocument(decodedstr));
                logWriter.logNewLine("验证通过！\n 经过验证的支付结果通知：\n[" + xmlDoc.ToString() + "]");
                base.init(xmlDoc);
            }
            catch (TrxException e)
            {
                // A TrxException is absorbed, not rethrown: its code and the message and detail
                // joined by a hyphen are stored, so callers learn of failure only through the
                // return code.
                setReturnCode(e.Code);
                setErrorMessage(e.Message + "-" + e.DetailMessage);
                logWriter.log("验证失败！\n");
            }
            // The log is closed on every path, also when an exception that is not caught propagates.
            finally
            {
                if (logWriter != null)
                {
                    logWriter.logNewLine("交易结束==================================================");
                    logWriter.closeWriter();
                }
            }
            // this is returned on success and on a caught failure alike.
            return this;
        }
    }
}

//代收：
//下载待签约信息
namespace com.solmeren.trustpay.client.ebus
{
    /// <summary>
    /// Request to download pending signing information for an OrderNo under TrxType QueryAgentSign.
    /// </summary>
    public class QueryAgentSignRequest : TrxRequest
    {
        public Dictionary<string, string> dicRequest = null;

        public QueryAgentSignRequest()
            : base("EBUS")
        {
            dicRequest = new Dictionary<string, string>
                       {
                           {"OrderNo", ""},
                           {"TrxType","QueryAgentSign"}
                       };
        }

        protected internal override void checkRequest()
        {
            // OrderNo is judged by DataVerifier.isValidString against ILength.ORDERID_LEN; a
            // failure throws code 1100.
            if (!DataVerifier.isValidString((dicRequest["OrderNo"]).ToString(), ILength.ORDERID_LEN))
                throw new TrxException("1100",
                    "商户提交的交易资料不合法",
                    "交易编号不合法");
        }

        protected internal override String RequestJSONMessage
        {
            get
            {
                try
                {
                    // Serializes dicRequest; exceptions become TrxException 1304.
                    String sbJSON = JSON.WriteDictionary(dicRequest);
                    sbJSON = sbJSON + "}";
                    return sbJSON;
                }
                catch (Exception e)
                {
                    throw new TrxException("1304", "解压缩交易记录时发生错误", e.Message);
                }
            }
        }
    }
}
