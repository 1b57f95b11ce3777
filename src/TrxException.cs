/*
 * Exception that carries a string code and a detail text as well as the message. The two-argument
 * constructor hands an empty detail to the three-argument one. The tests read Code, for example
 * 1100, 1101 or 1004.
 */
using System;

namespace com.solmeren.trustpay.client
{
	//本类实现功能:
	//            ●交易异常类,带有错误代码、错误信息与详细错误信息
	public class TrxException : Exception
	{
		private string iCode = "";          //错误代码
		private string iDetailMessage = ""; //详细错误信息

		public TrxException(string aCode, string aMessage) : this(aCode, aMessage, "")
		{
		}

		public TrxException(string aCode, string aMessage, string aDetailMessage) : base(aMessage)
		{
			iCode = aCode;
			iDetailMessage = aDetailMessage;
		}

		//错误代码
		public string Code
		{
			get
			{
				return iCode;
			}
		}

		//详细错误信息
		public string DetailMessage
		{
			get
			{
				return iDetailMessage;
			}
		}
	}
}
