/*
 * Builds, signs and sends one TrustPay transaction request, then stores the platform's JSON reply
 * in the per-thread text held by JSON. extendPostJSONRequest runs the steps in a fixed order. It
 * checks the merchant number, calls the subclass hooks checkRequest and RequestJSONMessage, wraps
 * the body in the service header, signs it through MerchantConfig, posts it with sendMessage, then
 * stores the reply and checks its signature. Every failure is turned into a small JSON object with
 * ReturnCode and ErrorMessage, so callers always read the outcome through JSON.GetKeyValue rather
 * than a return value. genSignature runs the same preparation but returns the signed text instead
 * of sending it. MyPolicy is the certificate policy installed before each send.
 */
using System;
using System.IO;
using System.Net;
using System.Text;

namespace com.solmeren.trustpay.client
{
	
		/// <summary> 交易请求的抽象父类，负责最基本的交易请求流程和必要检查。
		/// <p>根据交易请求电文的需求，各子类会进一步被细分，实务上使用时通常不会使用父类。
	/// </summary>
	public abstract class TrxRequest
	{
        //iECMerchantType
        public const string EC_MERCHANT_TYPE_EBUS = "EBUS";
		
		/// <summary> 取得交易请求类型专属的JSON格式交易电文。
		/// <p>此方法由各交易类型子类实现，每种类型的交易请求对象均需符合电文规范。
		/// </summary>
		/// <returns> JSON格式的交易电文
		/// </returns>
		protected internal abstract System.String RequestJSONMessage{get;}
		
		/// <summary> 检查交易请求对象是否符合各项接口规范。
		/// <p>由各交易类型子类实现，检查的项目可能各有不同。
		/// </summary>
		protected internal abstract void  checkRequest();
		
		// ====Private variables====
		
		private System.String iECMerchantType = "";
		//日志操作
		private LogWriter iLogWriter = null;
		
		/// <summary> 建构并传入所需参数初始化交易。
		/// </summary>
		/// <param name="aECMerchantType">
		/// ECMerchantType EB商城商户类型
		/// SHOP：商城，
		/// EBUS：B2B/B2C，
		/// EBSP：B2b2c商城，
		/// UNION：银联商城，
		/// M：开普通商城，
		/// B：好易联商城，
		/// IC：发卡机构，
		/// SS：特约商户，
		/// DI：退款卡卡处理机构
		/// </param>
		public TrxRequest(System.String aECMerchantType)
		{
			// The merchant type is copied verbatim into the "ECMerchantType" field of the header
			// written by composeRequestJSONMessage. The parameterless constructor leaves it as "".
			iECMerchantType = aECMerchantType;
		}
		
		/// <summary>
		/// Leaves iECMerchantType as "", so the header then carries an empty ECMerchantType value.
		/// </summary>
		public TrxRequest()
		{
		}
		
		/// <summary> 交易请求电文流程
		/// <p>电文处理流程包括：
		/// <ol>
		/// <li> 各交易请求类型对象中的参数合法检查
		/// <li> 交易电文处理：例如加签名或加密处理 
		/// <li> json格式电文发送
		/// <li> 交易响应对象生成
		/// </ol>
		/// </summary>
		public virtual void  postJSONRequest()
		{
			// Uses merchant configuration number 1, the lowest value that the range check below
			// accepts.
			extendPostJSONRequest(1);
		}
		
		/// <summary>
		/// Returns nothing: the reply, or a synthesized error reply, becomes the current JSON text
		/// of the calling thread. The log writer is created here and stored in iLogWriter, where
		/// sendMessage also uses it, so sendMessage relies on this method having run first.
		/// </summary>
		public virtual void  extendPostJSONRequest(int aMerchantNo)
		{
			// 交易响应电文
            System.String lResponseJsonString = null;
			
			try
			{
				//创建日志记录
				iLogWriter = new LogWriter();
				iLogWriter.logNewLine("TrustPayClient ASP V3.2.0 交易开始==========================");
				
				//1. 准备交易电文:
				//1.0 根据商户编号指定配置数据
				if (aMerchantNo < 1 || aMerchantNo > MerchantConfig.MerchantNum)
				{
					// Valid merchant numbers run from 1 to MerchantConfig.MerchantNum inclusive.
					// For example, with 2 merchants configured, the value 3 fails here with code
					// 1008 before any logging of the request.
					throw new TrxException("1008", "指定的商户配置编号不合法", "配置文件中商户数为" + MerchantConfig.MerchantNum + ", " + "但是请求指定的商户配置编号为" + aMerchantNo + "！");
				}
				
				//1.1 检查交易请求对象中的属性是否符合API定义
				iLogWriter.logNewLine("检查交易请求是否合法：");
				// Validation runs before the message is built, so a subclass can assume in
				// RequestJSONMessage that its fields passed these checks.
				checkRequest();
				iLogWriter.logNewLine("正确");
				
				//1.2 产生JSONString交易电文
				iLogWriter.logNewLine("交易报文：");
				// Subclasses return an object that begins with "{" and ends with "}".
				// composeRequestJSONMessage drops the leading brace and reuses the trailing one.
				System.String TheJSONMessage = RequestJSONMessage;
				//调试
				iLogWriter.logNewLine(TheJSONMessage);
				

				//1.3 产生完整交易请求电文
				iLogWriter.logNewLine("完整交易报文：");
				// For example, a body of {"TrxType":"X"} becomes
				// {"Version":"V3.0.0",...,"TrxRequest":{"TrxType":"X"}}. The body's own closing
				// brace closes TrxRequest, and the appended "}" closes the outer object.
				TheJSONMessage = composeRequestJSONMessage(aMerchantNo, TheJSONMessage);
				//调试
				iLogWriter.logNewLine(TheJSONMessage);
				
				//1.4 加入交易验证码(MAC) //调试
				iLogWriter.logNewLine("签名后的报文：");
				// Signing happens after the header is added, so the merchant ID and version are
				// covered as well. The signed text replaces the message that is sent.
				TheJSONMessage = MerchantConfig.signMessage(aMerchantNo, TheJSONMessage);
				// 调试
				iLogWriter.logNewLine(TheJSONMessage);

                //2. 发送交易请求电文
                iLogWriter.logNewLine("发送交易报文至网上支付平台：");
                // Throws TrxException with codes 1201, 1202, 1205, 1206 or 1999, which the first
                // catch below turns into an error reply.
                lResponseJsonString = sendMessage(TheJSONMessage);

                //3. 解读交易响应电文
                iLogWriter.logNewLine("接收报文：");
                iLogWriter.logNewLine(lResponseJsonString);
               
                // From here on, JSON.GetKeyValue reads this reply. The signature check and the two
                // log lines below run after it is stored.
                JSON.setJsonString(lResponseJsonString);

				iLogWriter.logNewLine("验证网上支付平台响应报文的签名：");
					// Takes no arguments. If it throws, the catches below replace the stored reply
					// with an error object.
					MerchantConfig.verifySign();
					iLogWriter.log("正确");
					
					iLogWriter.logNewLine("生成交易响应对象：");
					// Both lookups return "" when the key is missing, so the log still gets
					// written.
					iLogWriter.logNewLine("交易结果：[" + JSON.GetKeyValue("ReturnCode") + "]");
					iLogWriter.logNewLine("错误信息：[" + JSON.GetKeyValue("ErrorMessage") + "]");
			}
			catch (TrxException e)
			{
				if (iLogWriter != null)
					iLogWriter.logNewLine("错误代码：[" + e.Code + "]    错误信息：[" + e.Message + "]");
                //组织报错信息
                lResponseJsonString = "{\"ReturnCode\":\"" + e.Code + "\",\"ErrorMessage\":\"" + JSON.EscapeString(e.Message) + "\"}";
                // EscapeString is applied to the message so that quotes or backslashes in it keep
                // the synthesized object parsable. For example, code 1101 yields
                // {"ReturnCode":"1101","ErrorMessage":"..."}.
                JSON.setJsonString(lResponseJsonString);
			}
			catch (System.Exception e)
			{
				if (iLogWriter != null)
					iLogWriter.logNewLine("错误代码：[1999]    错误信息：[系统发生无法预期的错误 - " + e.Message + "]");
                //组织报错信息
                lResponseJsonString = "{\"ReturnCode\":\"1999\",\"ErrorMessage\":\"系统发生无法预期的错误 - " + JSON.EscapeString(e.Message) + "\"}";
                // Unexpected exceptions are all reported under the fixed code 1999, with the
                // exception text appended to the message.
                JSON.setJsonString(lResponseJsonString);
			}
			
			// Runs after either catch as well, because neither of them rethrows. The log is
			// therefore closed on success and on failure.
			if (iLogWriter != null)
			{
				iLogWriter.logNewLine("交易结束==================================================");
				iLogWriter.closeWriter();
			}
		}
		
		// 将电文加上service层header
		private System.String composeRequestJSONMessage(int aMerchantNo, System.String aMessage)
		{
            // Substring(1, Length-1) strips only the first character, so aMessage must start with
            // "{". An empty aMessage makes Substring throw, which the caller reports as 1999.
            System.String JSONMessage = "{\"Version\":\"V3.0.0\",\"Format\":\"JSON\",\"Merchant\":{\"ECMerchantType\":\"" + iECMerchantType + "\",\"MerchantID\":\"" + MerchantConfig.MerchantID(aMerchantNo) + "\"},\"TrxRequest\":{" + aMessage.Substring(1, aMessage.Length - 1) + "}";
			return JSONMessage;
		}
		
		// 发送交易请求电文至三方支付平台
		private System.String sendMessage(System.String aMessage)
		{
			// Stays "" only if the try block exits without reaching the assignment, which every
			// path through the shown code avoids by either assigning or throwing.
			System.String strResponse = "";
			
			Byte[] lBytesTrxMsg = null;
			
			iLogWriter.logNewLine("提交网上支付平台的报文：\n" + aMessage);

			//将json电文转换为byte数组

			try
			{
				lBytesTrxMsg = System.Text.Encoding.UTF8.GetBytes(aMessage);
			}
			catch (System.Exception e)
			{
				throw new TrxException("1999", "系统发生无法预期的错误", e.Message);
			}

			HttpWebRequest lHttpWebRequest = null;
			BufferedStream lBufferedStream = null;
			HttpWebResponse lHttpWebResponse = null;
			String lContentResponse = "";
			
			Stream lReadStream = null;
			
			// ServicePointManager is static, so this policy applies to every later request in the
			// application domain, not just this one.
			System.Net.ServicePointManager.CertificatePolicy  = new MyPolicy();
			
			System.String strUrl = MerchantConfig.TrustPayConnectMethod + "://" + MerchantConfig.TrustPayServerName;
			
			// 如果请求方式不是默认的https端口和http端口，则url上需要带上端口
			if ((MerchantConfig.TrustPayConnectMethod.Equals("https") && MerchantConfig.TrustPayServerPort != 443) || (MerchantConfig.TrustPayConnectMethod.Equals("http") && MerchantConfig.TrustPayServerPort != 80))
				strUrl = strUrl + ":" + MerchantConfig.TrustPayServerPort;
			
			try
			{
				iLogWriter.logNewLine("连线网上支付平台：[" + strUrl + "] ");
                // Any message containing the text DownloadStatement, wherever it appears, is
                // posted to the file-transfer path instead of the normal transaction path.
                string lTrxURL = aMessage.IndexOf("DownloadStatement") < 0 ? MerchantConfig.TrustPayTrxURL : MerchantConfig.TrustPayFileTrxURL;
				lHttpWebRequest = (HttpWebRequest) WebRequest.Create(strUrl + lTrxURL);
				

				// [pro]  如果配置代理请求
				if (!String.IsNullOrEmpty(MerchantConfig.getParameterByName("ProxyIP", false)))
				{
					// An empty NetworkCredential is attached, so the proxy is used without a user
					// name or password. The proxy address is formed as "ProxyIP:ProxyPort".
					NetworkCredential lWebProxyCredential = new NetworkCredential();
					WebProxy lWebProxy = new WebProxy(MerchantConfig.getParameterByName("ProxyIP", false) + ":" + MerchantConfig.getParameterByName("ProxyPort", false));
					lWebProxy.Credentials = lWebProxyCredential;
					lHttpWebRequest.Proxy = lWebProxy;
				}
				
				// 设置相关标头
				lHttpWebRequest.Method = "POST";
				// The request is sent as HTTP/1.0.
				lHttpWebRequest.ProtocolVersion = HttpVersion.Version10;
				// The body is raw JSON even though the header declares form encoding.
				lHttpWebRequest.ContentType = "application/x-www-form-urlencoded";
				
				iLogWriter.log("成功");
				
				iLogWriter.logNewLine("提交交易报文：");
                
                // ContentLength must equal the UTF-8 byte count, not the character count, because
                // Chinese text takes several bytes per character.
                lBytesTrxMsg = System.Text.Encoding.UTF8.GetBytes(aMessage);
					
					lHttpWebRequest.ContentLength = lBytesTrxMsg.Length;

				// Closing this stream right after the write ends the request body, and GetResponse
				// needs that before it can complete.
				lBufferedStream = new BufferedStream(lHttpWebRequest.GetRequestStream());
				
				if (!lBufferedStream.CanWrite)
					throw new TrxException("1201", "无法连线网上支付平台", "无法连线到[" + strUrl + "]");

                //发送json请求电文
                lBufferedStream.Write(lBytesTrxMsg, 0, lBytesTrxMsg.Length);
				
				lBufferedStream.Flush();
				lBufferedStream.Close();
				
				iLogWriter.log("成功");
				
				iLogWriter.logNewLine("等待网上支付平台返回交易结果：");


                // Network failures and error responses surface as WebException and are mapped to
                // code 1201 below.
                lHttpWebResponse = (HttpWebResponse)lHttpWebRequest.GetResponse();
					
				// 收取交易结果
				lReadStream = lHttpWebResponse.GetResponseStream();

                // The reply is decoded as GB2312, not UTF-8 as used for the request.
                Encoding enc = System.Text.Encoding.GetEncoding("gb2312");
                StreamReader sr = new StreamReader(lReadStream, enc);
                string line = null;
                // ReadLine drops line breaks, so a multi-line reply is joined into one string with
                // no separators.
                while ((line = sr.ReadLine()) != null)
                {
                    lContentResponse = lContentResponse + line;
                }

                
				lHttpWebResponse.Close();
				
				iLogWriter.log("成功");
				
				// The status check runs after the body has been read. A reply that is not OK is
				// reported as 1206 regardless of its content.
				if (lHttpWebResponse.StatusCode != HttpStatusCode.OK)
					throw new TrxException("1206", "网上支付平台服务暂时停止");
				
                // Empty or null content is reported as 1205.
                if (String.IsNullOrEmpty(lContentResponse))
					throw new TrxException("1205", "无法辨识网上支付平台的响应报文", "返回信息为空！");
				
                strResponse = lContentResponse;
			}
			catch (System.Net.WebException e)
			{
				// The full exception text goes to the log, while the caller only gets a short
				// message plus the URL.
				iLogWriter.logNewLine(e.ToString());
				throw new TrxException("1201", "无法连线网上支付平台", "无法连线到[" + strUrl + "], " + e.Message);
			}
			catch (System.IO.IOException e)
			{
				iLogWriter.logNewLine(e.ToString());
				throw new TrxException("1202", "提交交易时发生网络错误", "连线中断！");
			}
			catch (TrxException e)
			{
				// Lets the 1205 and 1206 errors raised above pass out unchanged, instead of being
				// caught by the general handler below.
				throw e;
			}
			catch (System.Exception e)
			{
				iLogWriter.logNewLine(e.StackTrace);
				throw new TrxException("1201", "无法连线网上支付平台", e.StackTrace);
			}
			finally
			{
				// Both objects may already be closed on the success path. Errors from closing them
				// again are ignored.
				if (lBufferedStream != null)
				{
					try
					{
						lBufferedStream.Close();
					}
					catch (System.Exception)
					{
					}
				}
				if (lHttpWebResponse != null)
				{
					try
					{
						lHttpWebResponse.Close();
					}
					catch (System.Exception)
					{
					}
				}
			}

			return strResponse;
		}
		
		/// <summary> 交易验证码(签名)产生处理流程
		/// <p>:
		/// <ol>
		/// <li> 各交易请求类型对象中的参数合法检查
		/// <li> 交易电文处理：例如加签名或加密处理 
		/// <li> 生成交易验证码(Mac)
		/// </ol>
		/// </summary>
		public virtual System.String genSignature(int aMerchantNo)
		{
			// Returns the signed, HTML-quoted request for the caller to deliver itself. Unlike
			// extendPostJSONRequest, it reports errors by throwing TrxException.
			System.String strMac = null;
			
            System.String TheJSONMessage = "";
			
			try
			{
				//创建日志记录
				iLogWriter = new LogWriter();
				iLogWriter.logNewLine("TrustPayClient ASP V3.2.0 交易开始==========================");
				
				//1. 准备交易电文:
				//1.0 根据商户编号指定配置数据
				if (aMerchantNo < 1 || aMerchantNo > MerchantConfig.MerchantNum)
				{
					throw new TrxException("1008", "指定的商户配置编号不合法", "配置文件中商户数为" + MerchantConfig.MerchantNum + ", " + "但是请求指定的商户配置编号为" + aMerchantNo + "！");
				}
				
				//1.1 检查交易请求对象中的属性是否符合API定义
				iLogWriter.logNewLine("检查交易请求是否合法：");
				checkRequest();
				iLogWriter.logNewLine("正确");
				
				//1.2 产生交易电文
				iLogWriter.logNewLine("交易报文：");
				TheJSONMessage = RequestJSONMessage;
				//调试
				iLogWriter.logNewLine(TheJSONMessage);
				
				//产生完整交易请求电文
				iLogWriter.logNewLine("完整交易报文：");
				TheJSONMessage = composeRequestJSONMessage(aMerchantNo, TheJSONMessage);
				//调试
				iLogWriter.logNewLine(TheJSONMessage);
				
				//2. 产生交易验证码(MAC)
				iLogWriter.logNewLine("签名后的报文：");
                // Uses the same header and signing steps as extendPostJSONRequest. Afterwards
                // every double quote is replaced with the HTML entity &quot;.
                strMac = MerchantConfig.signMessage(aMerchantNo, TheJSONMessage);
                
				//调试
				iLogWriter.logNewLine(strMac);
                //对生成签名后的密文进行转换
				strMac=strMac.Replace("\"", "&quot;");
			}
			catch (TrxException e)
			{
				if (iLogWriter != null)
					iLogWriter.logNewLine("错误代码：[" + e.Code + "]    错误信息：[" + e.Message + "]");
				// The exception is rethrown with only its code and message, after being logged.
				throw new TrxException(e.Code, e.Message);
			}
			catch (System.Exception e)
			{
				if (iLogWriter != null)
					iLogWriter.logNewLine("错误代码：[1999]    错误信息：[系统发生无法预期的错误 - " + e.Message + "]");
				// Unexpected errors become code 1999, the same code extendPostJSONRequest uses.
				throw new TrxException("1999", "系统发生无法预期的错误 - " + e.Message);
			}
			finally
			{
				// Closes the log on success and on every failure, since this block runs before the
				// return or the rethrow.
				if (iLogWriter != null)
				{
					iLogWriter.logNewLine("交易结束==================================================");
					iLogWriter.closeWriter();
				}
			}
			
			// Stays null only if an exception was thrown, and in that case the line is not
			// reached.
			return strMac;
		}
	}
	
	/// <summary>
	/// Certificate policy installed by sendMessage.
	/// </summary>
	public class MyPolicy : System.Net.ICertificatePolicy
	{
		public bool CheckValidationResult(ServicePoint srvPoint, System.Security.Cryptography.X509Certificates.X509Certificate certificate, WebRequest request, int certificateProblem)
		{
			// Accepts a server certificate only when the reported problem code is 0, meaning no
			// problem was found.
			return certificateProblem == 0;
		}
	}
}
