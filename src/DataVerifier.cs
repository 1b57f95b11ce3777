using System;
namespace com.solmeren.trustpay.client
{
	//本类实现功能:
	//            ●数据校验方法,如日期,时间,URL,金额等
	//
	//本类使用说明:
	//            ●校验方法均为static方法

	//参数校验类
	public class DataVerifier
	{
		//本类实现功能:主要用于对参数的合法性进行校验。
		// 包括日期,时间,URL,金额等
		//
		//本类使用说明:
		//            ●校验方法均为static方法
		//            ●在调用本类任一方法之前，不需要申请此类的对象
		
		/// <summary>
		/// isValidDate 日期合法性校验(yyyy/mm/dd)
		/// </summary>
		/// <param name="aString">要校验的日期字符串</param>
		/// <returns>TRUE如果日期字符串合法 FALSE如果日期字符串非法</returns>
		public static bool isValidDate(string aString)
		{
			// A null argument throws on Length rather than returning false. The day is only held
			// to 1..31, not to the month's length (isValidDate8 does that), so "2023/02/31"
			// passes.
			bool lResult = false;

			//校验长度
			if(aString.Length != 10)return false;
			//校验日期格式
			if( aString[4]!='/' || aString[7]!='/')return false;

			//校验数据范围
			try
			{
				int lYear  = Int32.Parse(aString.Substring(0,4));
				int lMonth = Int32.Parse(aString.Substring(5,2));
				int lDay   = Int32.Parse(aString.Substring(8,2));
				if(lMonth<1 || lMonth>12)return false;
				if(lDay<1   || lDay>31)return false;
				lResult = true;
			}
			catch(Exception)
			{}
			return lResult;
		}

		/// <summary>
		/// isValidTime 时间合法性校验(hh:mm:ss)
		/// </summary>
		/// <param name="aString">要校验的时间字符串</param>
		/// <returns>TRUE如果时间字符串合法 FALSE如果时间字符串非法</returns>
		public static bool isValidTime(string aString)
		{
			// A null argument throws. Accepts 00:00:00 through 23:59:59.
			bool lResult = false;

			//校验长度
			if(aString.Length != ILength.TIMEHHMMSS_LEN)return false;
			//校验时间格式
			if( aString[2]!=':' || aString[5]!=':')return false;
			//校验数据范围
			try
			{
				int lHour   = Int32.Parse(aString.Substring(0,2));
				int lMinute = Int32.Parse(aString.Substring(3,2));
				int lSecond = Int32.Parse(aString.Substring(6,2));
				if(lHour<0   || lHour>23)return false;
				if(lMinute<0 || lMinute>59)return false;
				if(lSecond<0 || lSecond>59)return false;
				lResult = true;
			}	
			catch(Exception)
			{}
			return lResult;
		}

		/// <summary>
		/// isValidURL URL合法性校验(不超过200个字符)
		/// </summary>
		/// <param name="aString">要校验的URL字符串</param>
		/// <returns>TRUE合法 FALSE非法</returns>
		public static bool isValidURL(string aString)
		{
			//校验长度
			if(aString.Length<0 || aString.Length>ILength.RESULT_NOTIFY_URL_LEN)return false;
			//校验协议
			if(aString.IndexOf("http://")!=0 && aString.IndexOf("https://")!=0 )return false;
			else return true;
		}

		/// <summary>
		/// isValidAmount 金额合法性检查
		/// </summary>
		/// <param name="aAmount">要校验的金额</param>
		/// <param name="aExp">金额小数点后精确到多少位，为0表示没有小数点</param>
		/// <returns>TRUE如果合法 FALSE如果非法</returns>
		public static bool isValidAmount(Decimal aAmount,int aExp)
		{
			// Zero, negative amounts and a negative aExp all give false.
			bool lResult = false;
			//判断金额数值
			if(aAmount<= new Decimal(0))return false;
			//判断精度
			if(aExp>=0)
			{
				// Decimal keeps its scale, so 12.300m prints as "12.300" and counts three
				// decimals. The amount is written with '.' whatever the current culture.
				string lAmount  = aAmount.ToString(System.Globalization.CultureInfo.InvariantCulture);
				int lDotPostion	= lAmount.IndexOf('.');
				if(lDotPostion==-1)
				{//没有小数点
					lResult = true;
				}//end.没有小数点
				else
				if(lDotPostion>= lAmount.Length-(1+aExp))
				{
					lResult = true;
				}
			}
			return lResult;
		}

		/// <summary>
		/// isValidAmount 金额字串合法性检查，空的或非数字的金额不合法
		/// </summary>
		public static bool isValidAmount(string aAmount,int aExp)
		{
			Decimal lAmount;
			return Decimal.TryParse(aAmount, out lAmount) && isValidAmount(lAmount, aExp);
		}

		[STAThread]
		public static void Main(string [] argc)
		{
			for(int i=0;i<=200;i++)
			{
				string lAmount = "100."+i;
			}
		}

		/// <summary>
		/// Only null and "" fail; a string of spaces passes.
		/// </summary>
		public static bool isValidString(string sValue)
		{
			if(null == sValue) return false;
			if("".Equals(sValue)) return false;
			return true;
		}

		/// <summary>
		/// len is an inclusive maximum; with len 20 a 20-character string passes.
		/// </summary>
		public static bool isValidString(string sValue, int len)
		{
			if(string.IsNullOrEmpty(sValue)) return false;
			if(sValue.Length > len) return false;
			return true;
		}

		/// <summary>
		/// isValidCertificate 证件类型合法性校验
		/// </summary>
		/// <param name="sCertificateType">证件类型</param>
		/// <param name="sCertificateNo">证件号码</param>
		/// <returns>TRUE如果证件类型合法 FALSE如果证件类型非法</returns>
		public static bool isValidCertificate(string sCertificateType, string sCertificateNo)
		{
			// 判断证件类型是否合法
			if
				(ICertificateType.CERTIFICATETYPE.IndexOf
				(
					"|"+sCertificateType+"|"
				)==-1
				)
			{
				// Wrapping the type in pipes makes only whole single codes match. "IP" gives
				// "|IP|" and fails; null or "" gives "||" and fails.
				return false;
			}
			if(string.IsNullOrEmpty(sCertificateNo)) return false;
			int length=sCertificateNo.Length; // 证件号码的长度
			if
				(
					!ICertificateType.I.Equals
					(
						sCertificateType
					)
				)
			{
				return true;
			}
			else
			{
				if(length!=15 && length!=18)
				{
					return false;
				}
			}
			return true;

		}// end isValidCertificate


		/// <summary>
		/// isValidBankCardNo 银行卡卡号合法性检查
		/// </summary>
		/// <param name="iBankCardNo">要校验的银行卡卡号</param>
		/// <returns>TRUE如果合法  FALSE如果非法</returns>
		public static bool isValidBankCardNo(string aBankCardNo)
		{
			// At most ILength.CARDNO_LEN (20) characters, each an ASCII digit 0-9.
			if(!isValidString(aBankCardNo, ILength.CARDNO_LEN)) return false;
			string strNumber="1234567890";
			for(int i=0;i<aBankCardNo.Length;i++)
			{
				string a=aBankCardNo.Substring(i,1);
				if(strNumber.IndexOf(a)==-1)
				{
					return false;
				}
			}

			return true;
		}// end isValidBankCardNo


		/// <summary>
		/// isValid 校验字符串是否全部由数字组成
		/// </summary>
		/// <param name="str">要校验的字符串</param>
		/// <returns>TRUE如果合法 FALSE如果非法</returns>
		public static bool isValid
			(
			string str
			)
		{
			// A null argument throws; an empty string gives false.
			String number = "1234567890";
			if(str.Length <= 0) return false;
			for(int i=0;i<str.Length;i++)
			{
				String a=str.Substring(i,1);
				if(number.IndexOf(a)==-1)
				{
					return false;
				}
			}
			return true;
		}


		/// <summary>
		/// isValidDate8 日期合法性检查(yyyymmdd)： 闰年判断
		/// 日期加闰年:满足整百的年份能被400所整除,不是整百的年份能被4整除,就是闰年。
		/// </summary>
		/// <param name="sDate">要校验的日期</param>
		/// <returns>TRUE如果合法 FALSE如果非法</returns>
		public static bool isValidDate8(string sDate)
		{
			bool lResult = false;
			if(null == sDate) return false;
			if(sDate.Length!=8)return false;
			try
			{
				//数据格式校验
				int lYear  = Int32.Parse(sDate.Substring(0,4));
				int lMonth = Int32.Parse(sDate.Substring(4,2));
				int lDay   = Int32.Parse(sDate.Substring(6,2));
				if(lMonth<1 || lMonth>12)return false;
				if(lDay<1   || lDay>31)return false;
				switch(lMonth)
				{
					// Months with 30 days.
					case 4:case 6:case 9:case 11:
						if(lDay>30)return false;
						break;
					
				}
				if(lMonth==2)
				{
					// Leap year rule: 2000 is leap (divisible by 400), 1900 is not (divisible by
					// 100 only), 2024 is.
					if(((lYear%4==0)&&(lYear%100!=0))||(lYear%400==0)){
						if(lDay>29)return false;
					}			  
					else
					{
						if(lDay>28)return false;
					}
				}
				lResult = true;
			}
			catch(Exception)
			{
				return false;
			}
			return lResult;//返回成功	
		}


		/// <summary>
		/// IsNumAndEnCh 判定输入的是否是字母和数字组成
		/// </summary>
		/// <param name="input">输入要检验的字符串</param>
		/// <returns>TRUE如果合法 FALSE如果非法</returns>
		public static bool IsNumAndEnCh(string input)
		{
			//校验字符长度
			if(input.Length<6 || input.Length>30) return false;
			else
			{
				//声明字母和数字组成的正则表达式
				string pattern = "^[A-Za-z0-9]+$";
				//实例化正则表达式
				System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(pattern);
				//进行正则表达式的匹配
				return regex.IsMatch(input);
			}
		}

		/// <summary>
		/// Same checks as isValidDate but for yyyy-mm-dd. The 10 characters match
		/// ILength.DATEYYYYMMDD_LEN.
		/// </summary>
		public static bool isValidDateNew(string aString)
		{
			bool lResult = false;

			//校验长度
			if(aString.Length != ILength.DATEYYYYMMDD_LEN)return false;
			//校验日期格式
			if( aString[4]!='-' || aString[7]!='-')return false;

			//校验数据范围
			try
			{
				int lYear  = Int32.Parse(aString.Substring(0,4));
				int lMonth = Int32.Parse(aString.Substring(5,2));
				int lDay   = Int32.Parse(aString.Substring(8,2));
				if(lMonth<1 || lMonth>12)return false;
				if(lDay<1   || lDay>31)return false;
				lResult = true;
			}
			catch(Exception)
			{}
			return lResult;
		}
	} 
}
