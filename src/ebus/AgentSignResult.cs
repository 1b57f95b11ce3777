/*
 * Handles an incoming result notification. It logs the raw text, Base64-decodes it as GB2312 text,
 * hands the decoded JSON to JSON.setJsonString and then calls MerchantConfig.verifySign. On a
 * TrxException, the JSON state is replaced by a ReturnCode/ErrorMessage object built from the
 * exception, and that object is also what init returns; on success init returns its argument
 * unchanged.
 */
namespace com.solmeren.trustpay.client.ebus
{
    using com.solmeren.trustpay.client;
    using System;
    using System.Text;

    public class AgentSignResult
    {
        public AgentSignResult()
        {
        }

        public string init(string aMessage)
        {
            // Declared outside the try so finally can close it; the null check there covers the
            // case where it was never assigned.
            LogWriter logWriter = null;
            try
            {
                logWriter = new LogWriter();
                logWriter.logNewLine("TrustPayClient V3.2.0 交易开始==========================");
                logWriter.logNewLine("接收到的结果通知：\n[" + aMessage + "]");

                Base64 b64 = new Base64();
                // The decoded text is what JSON.setJsonString receives, so it is what is
                // verified and read.
                String decodedstr = Encoding.GetEncoding("gb2312").GetString(b64.decode(aMessage));
                logWriter.logNewLine("经过Base64解码后的结果通知：\n[" + decodedstr + "]");

                JSON.setJsonString(decodedstr);
                logWriter.logNewLine("验证支付结果通知的签名：");
                MerchantConfig.verifySign();


                logWriter.logNewLine("验证通过！\n" + " 经过验证的结果通知：\n[" + decodedstr + "]");
            }
            catch (TrxException e)
            {
                // The error text is escaped so quotes in it cannot break the JSON; the caller gets
                // this object in place of the original notification.
                aMessage = "{\"ReturnCode\":\"" + e.Code + "\",\"ErrorMessage\":\"" + JSON.EscapeString(e.Message) + "\"}";
                logWriter.log("验证失败！\n");
                JSON.setJsonString(aMessage);
            }
            // Exceptions other than TrxException propagate, after the writer is closed.
            finally
            {
                if (logWriter != null)
                {
                    logWriter.logNewLine("交易结束==================================================");
                    logWriter.closeWriter();
                }
            }
            // On success this is the raw Base64 notification, not the decoded text.
            return aMessage;

        }
    }
}
