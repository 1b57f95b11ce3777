/*
 * Formats one moment, captured at construction, through a printf-like code string. toString walks
 * the format, copies plain characters and replaces each %-code with a padded number or a name from
 * the static month tables. The compound codes %c, %x and %X are built by recursing into toString.
 * The inherited GregorianCalendar members never read iDateTime.
 */
using System;
//时间操作类

namespace com.solmeren.trustpay.client
{
	//本类实现功能:一个日期类,继承GregorianCalendar日历类,扩充其功能,以方便时间处理。
	//         主要功能为日期的格式化输出;
	//                    日期的输出格式分为英文还是当前操作系统的本地语言
	public class HiCalendar : System.Globalization.GregorianCalendar
	{
		/// <summary>
		/// Set only in the constructor, so one instance prints the same time however late toString
		/// is called.
		/// </summary>
		protected System.DateTime iDateTime;
		/// <summary>
		/// Month tables are indexed by Month-1, so December reads index 11.
		/// </summary>
		protected internal static System.String[] sMonthName = new String[]{"January","February","March","April","May","June","July","August","September","October","November","December"};
		protected internal static System.String[] sWeekName = new String[]{"Sunday","Monday","Tuesday","Wednesday","Thursday","Friday","Saturday"};
		protected internal static System.String[] sLocalMonthName = new String[]{"一月","二月","三月","四月","五月","六月","七月","八月","九月","十月","十一月","十二月"};
		protected internal static System.String[] sLocalWeekName = new String[]{"星期日","星期一","星期二","星期三","星期四","星期五","星期六"};
		protected internal static System.String[] sShortMonthName = new String[]{"Jan","Feb","Mar","Apr","May","Jun","Jul","Aug","Sep","Oct","Nov","Dec"};
		protected internal static System.String[] sShortWeekName = new String[]{"Sun","Mon","Tues","Wed","Thur","Fri","Sat"};
		protected internal static System.String[] sLocalShortMonthName = new String[]{"一","二","三","四","五","六","七","八","九","十","十一","十二"};
		protected internal static System.String[] sLocalShortWeekName = new String[]{"日","一","二","三","四","五","六"};

		/// <summary>
		/// ctr 构造函数
		/// </summary>
		public HiCalendar():base()
		{
			iDateTime = System.DateTime.Now;
		}

		/// <summary>
		/// Equals, hashCode and ToString just defer to GregorianCalendar's members; hashCode is a
		/// separate lowercase method, not an override of GetHashCode.
		/// </summary>
		public override System.Boolean Equals(System.Object obj)
		{
			return base.Equals(obj);
		}

		~HiCalendar()
		{}

		public  int hashCode()
		{
			return base.GetHashCode();
		}

		public override System.String ToString()
		{
			return base.ToString();
		}

		/// <summary>
		/// toString 自定义时间输出格式,格式设定参考Memo
		/// format设定表
		/// %b   用Jan、Feb、Mar、……来表示月份
		/// %B   用January、February、March、……来表示月份
        /// %c   用mm/dd/yy hh:mi:ss来表示年月日时分秒
        /// %d   用01、02、03、……来表示日
        /// %H   用00、01、02、……来表示小时
        /// %I   用01、02、……来表示小时(12小时制)
        /// %L   在这种格式中，跟随b、B，用(一、二、三、……)来表示月份
        ///		 在这种格式中，跟随y、Y，用(85、103、……)来表示年份
        /// %m   用01、02、……来表示月份
        /// %M   用00、01、……来表示分
        /// %S   用00、01、……来表示秒
        /// %x   用mm/dd/yy来表示年月日
        /// %X   用hh:mi:ss来表示时分秒
        /// %y   用85、86、87、……来表示年份
        /// %Y   用1985、1986、1987、……来表示年份
		/// </summary>
		public  virtual System.String toString(System.String aTimeFormat)
		{
			int    lFormatLength = aTimeFormat.Length;//格式化字符串长度
			int    lValue        = 0;                //所要替换的数字,为月,日和时间使用
			String lTempStr      = "";               //临时字符串,为年份使用
			String lReturnStr    = "";

			// i is advanced inside the loop when a code is read, so each code consumes two
			// characters, or three for %L.
			for (int i = 0;i<lFormatLength;++i)
			{
				// A '%' that is the last character is copied as is, so "50%" stays "50%".
				if ((aTimeFormat[i] == '%')&&(i<lFormatLength-1))
				{
					++i;
					switch (aTimeFormat[i])
					{
						case 'b' :  //用Jan、Feb、Mar、……来表示月份
							lReturnStr += sShortMonthName[this.iDateTime.Month-1];
							break;
						case 'B' :  //用January、February、March、……来表示月份
							lReturnStr += sMonthName[this.iDateTime.Month-1];
							break;
						case 'c' :  //用mm/dd/yy hh:mi:ss来表示年月日时分秒
							// Recursion on this same instance yields "mm/dd/yy hh:mi:ss" with a
							// two-digit year.
							lReturnStr += this.toString("%x %X");
							break;
						case 'd' :  //用01、02、03、……来表示日
							lValue = this.iDateTime.Day;
							// Values under 10 get a leading zero: day 5 prints "05".
							if (lValue<10) lReturnStr += "0";
							lReturnStr += lValue.ToString();
							break;
						case 'H' :  //用00、01、02、……来表示小时
							lValue = this.iDateTime.Hour;
							if (lValue<10) lReturnStr += "0";
							lReturnStr += lValue.ToString();
							break;
						case 'I' :  //用01、02、……来表示小时(12小时制)
							lValue = this.iDateTime.Hour;
							// Hours 13..23 become 1..11; 12 stays 12 and midnight prints "12".
							if (lValue>12) lValue -= 12;
							if (lValue==0) lValue = 12;
							// No AM/PM marker is written, so 01 can mean 1 AM or 1 PM.
							if (lValue<10) lReturnStr += "0";
							lReturnStr += lValue.ToString();
							break;
						case 'L' :  //在这种格式中，跟随b、B，用(一、二、三、……)来表示月份
							//在这种格式中，跟随y、Y，用(85、103、……)来表示年份
							if (i<lFormatLength-1)
							{
								i++;
								switch (aTimeFormat[i])
								{
									case 'b' :
										lReturnStr += sLocalShortMonthName[this.iDateTime.Month-1];
										break;
									case 'B' :
										lReturnStr += sLocalMonthName[this.iDateTime.Month-1];
										break;
									case 'y' :
										// Year minus 1911, unpadded: 2014 gives 103, and %LY gives
										// "103年".
										lValue = this.iDateTime.Year-1911;
										lReturnStr += lValue.ToString();
										break;
									case 'Y' :
										lValue = this.iDateTime.Year-1911;
										lReturnStr += lValue.ToString()+"年";
										break;
									default :
										// An unknown letter after %L is written alone, dropping
										// the L: "%Lq" gives "q".
										lReturnStr += aTimeFormat[i].ToString();
										break;
								}
							}

							break;
						case 'm' :  //用01、02、03、……来表示月份
							lValue = this.iDateTime.Month;
							if (lValue<10) lReturnStr += "0";
							lReturnStr += lValue.ToString();
							break;
						case 'M' :  //用00、01、……来表示分
							lValue = this.iDateTime.Minute;
							if (lValue<10) lReturnStr += "0";
							lReturnStr += lValue.ToString();
							break;
						case 'S' :  //用00、01、……来表示秒
							lValue = this.iDateTime.Second;
							if (lValue<10) lReturnStr += "0";
							lReturnStr += lValue.ToString();
							break;
						case 'x' :  //用mm/dd/yy来表示年月日
							// %x builds on %m, %d and %y, so it shares their zero padding and
							// two-digit year.
							lReturnStr += toString("%m/%d/%y");
							break;
						case 'X' :  //用hh:mi:ss来表示时分秒
							lReturnStr += toString("%H:%M:%S");
							break;
						case 'y' :  //用85、86、87、……来表示年份
							lValue = this.iDateTime.Year;
							lTempStr = lValue.ToString();
							// Takes the third and fourth characters of the year string, so 1985
							// gives "85"; this needs a year of at least four digits.
							lReturnStr += lTempStr.Substring(2,2);
							break;
						case 'Y' :  //用1985、1986、1987、……来表示年份
							lValue = this.iDateTime.Year;
							lReturnStr += lValue.ToString();
							break;
						default :
							// An unknown code drops the '%' and keeps the letter, so "%%" gives
							// "%".
							lReturnStr += aTimeFormat[i].ToString();
							break;
					}
				}
				else lReturnStr += aTimeFormat[i].ToString();
			}
			return lReturnStr;
		}
	}
}
