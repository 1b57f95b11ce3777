using System;

namespace com.solmeren.trustpay.client
{
	// 交易响应类
	/// <summary> 表示由网上支付平台回覆的交易结果。
	/// <p>此类别内容包含了交易电文中回覆给商户的信息。各子类可继续根据不同交易类型电文实现取得属性的API。
	/// <p>此类如果是直接使用，可取得最简单的交易处理结果，例如商户可以直接根据交易处理结果相关方法判断交易是否成功。
	/// </summary>	
	
	public class TrxResponse
	{


        // <summary> 交易结果代码。代码为「0000」时，表示交易成功。
        // </summary>
        public const string RC_SUCCESS = "0000";

		
        virtual public string ReturnCode
		{
			get
			{
				return iReturnCode;
			}
			
		}
		virtual public string ErrorMessage
		{
			get
			{
				return iErrorMessage;
			}
			
		}
		
		// ====Protected variables====
		
		// 交易结果
		protected internal string iReturnCode = "";
		// 错误讯息
		protected internal string iErrorMessage = "";
        /// <summary>
        /// Keeps the parsed document only when ReturnCode is 0000. Otherwise it stays the empty
        /// document made by InitBlock.
        /// </summary>
        protected internal XMLDocument iResponseMessage;

		/// <summary> 建构并传入XMLDocument格式的响应对象，初始化此响应类。
		/// </summary>
		/// <param name="aXMLDocument">XMLDocument格式的响应电文与响应结果
		/// </param>
        public TrxResponse(XMLDocument aXMLDocument)
        {
            // InitBlock runs first, so iResponseMessage is never null, even when init throws.
            InitBlock();
            init(aXMLDocument);
		}
		
		/// <summary> 建构并传入响应码与错误讯息，初始化此响应类。
		/// </summary>
		/// <param name="aReturnCode">交易结果
		/// </param>
		/// <param name="aErrorMessage">错误讯息
		/// </param>
        public TrxResponse(string aReturnCode, string aErrorMessage)
        {
            InitBlock();
            setReturnCode(aReturnCode);
            setErrorMessage(aErrorMessage);
		}
		
		// 专供初始化，无任何作用
        protected internal TrxResponse()
        {
            InitBlock();
		}
        private void InitBlock()
        {
            iResponseMessage = new XMLDocument("");
        }



		/// <summary> 初始化此交易响应对象。
		/// </summary>
		/// <param name="aXMLDocument">XMLDocument格式的响应电文与响应结果
		/// </param>
        protected internal virtual void init(XMLDocument aXMLDocument)
        {
            XMLDocument lReturnCode = aXMLDocument.getValue("ReturnCode");
			
            // A response without ReturnCode is rejected with 1303. ErrorMessage, by contrast, is
            // optional and stays "" when absent.
            if (lReturnCode == null)
                throw new TrxException("1303", "无法辨识网上支付平台的交易结果", "无法取得[ReturnCode]!");
			
			setReturnCode(lReturnCode.ToString());
			
            XMLDocument lErrorMessage = aXMLDocument.getValue("ErrorMessage");
			
			if (lErrorMessage != null)
			{
				setErrorMessage(lErrorMessage.ToString());
			}
            if (ReturnCode.Equals(TrxResponse.RC_SUCCESS))
                iResponseMessage = aXMLDocument;
		}
		
		/// <summary> 判断此交易响应是否表示成功。</summary>
		/// <returns> true - 表示交易成功，false - 表示交易不成功
		/// </returns>
        public virtual bool isSuccess()
        {
            return iReturnCode.Equals(RC_SUCCESS);
		}
		


		/// <summary> 设定交易响应中的响应码。</summary>
		/// <param name="aReturnCode">交易结果
		/// </param>
		/// <returns> TrxResponse - 此交易响应对象
		/// </returns>
		public virtual TrxResponse setReturnCode(string aReturnCode)
		{
			// Values are stored trimmed, so " 0000 " counts as success. A null argument throws
			// NullReferenceException.
			iReturnCode = aReturnCode.Trim();
			return this;
		}
		
		/// <summary> 设定交易响应中的错误讯息。</summary>
		/// <param name="aErrorMessage">错误讯息
		/// </param>
		/// <returns> TrxResponse - 此交易响应对象
		/// </returns>
		public virtual TrxResponse setErrorMessage(string aErrorMessage)
		{
			iErrorMessage = aErrorMessage.Trim();
			return this;
		}
		
		/// <summary> 取得指定名称的值 </summary>
		/// <param> aTag 交易回应电文文件中的标签
		/// </param>
		/// <returns> 交易回应电文文件中指定的标签内的内容
		/// </returns>
		public virtual System.String getValue(String aTag)
		{
			return iResponseMessage.getValueNoNull(aTag);
		}
		
		/// <summary> 取得原始响应电文 </summary>
		/// <returns> 原始响应电文
		/// </returns>
		public virtual XMLDocument getOriginalResponseMessage()
		{
			return iResponseMessage;
		}
	}
}
