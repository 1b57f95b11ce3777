namespace com.solmeren.trustpay.client.ebus
{
    using com.solmeren.trustpay.client;
    using System;
    using System.Text;

    /// <summary>
    /// Verifies a Base64-encoded signed result notification and returns either the message or an
    /// error JSON built in its place.
    /// </summary>
    public class AgentSignResult
    {
        public AgentSignResult()
        {
        }

        public string init(string aMessage)
        {
            LogWriter l = null;
            try
            {
                l = new LogWriter();
                l.logNewLine("TrustPayClient V3.2.0 交易开始==========================");
                l.logNewLine("接收到的结果通知：\n[" + aMessage + "]");

                Base64 b64 = new Base64();
                // The decoded text is what JSON.setJsonString receives, so it is what is
                // verified and read.
                String s = Encoding.GetEncoding("gb2312").GetString(b64.decode(aMessage));
                l.logNewLine("经过Base64解码后的结果通知：\n[" + s + "]");

                JSON.setJsonString(s);
                l.logNewLine("验证支付结果通知的签名：");
                // This call throws a TrxException when the signature fails, and the handler below
                // replaces the returned message.
                MerchantConfig.verifySign();


                l.logNewLine("验证通过！\n" + " 经过验证的结果通知：\n[" + s.ToString() + "]");
            }
            catch (TrxException e)
            {
                // The error JSON is loaded into the JSON state, so later reads see ReturnCode and
                // ErrorMessage instead of the notification fields.
                aMessage = "{\"ReturnCode\":\"" + e.Code + "\",\"ErrorMessage\":\"" + JSON.EscapeString(e.Message) + "\"}";
                l.log("验证失败！\n");
                JSON.setJsonString(aMessage);
            }
            // Exceptions other than TrxException propagate, after the writer is closed.
            finally
            {
                if (l != null)
                {
                    l.logNewLine("交易结束==================================================");
                    l.closeWriter();
                }
            }
            return aMessage;

        }
    }
}
