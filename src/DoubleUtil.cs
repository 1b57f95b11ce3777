/*
 * Rounds doubles to two decimals by formatting them with iFormat, and compares them at that
 * precision.
 */
using System;

namespace com.solmeren.trustpay.client
{
	public class DoubleUtil
	{
		private static string iFormat="#0.00"; 
		public static bool equal
			(
				double  aDoubleValue1,
				double  aDoubleValue2
			)
		{
			// Equality is by rounded text: 1.004 and 0.996 both give "1.00" and count as equal.
			string formatvalue1=aDoubleValue1.ToString(iFormat);
			string formatvalue2=aDoubleValue2.ToString(iFormat);
			if(formatvalue1.Equals(formatvalue2))
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		public static double getFormatDouble
			(
				double  aDoubleValue
			)
		{
			string formatdoublestr=aDoubleValue.ToString(iFormat);
			return double.Parse(formatdoublestr);
		}

		public static string getFormatDoubletostring
			(
				double  aDoubleValue
			)
		{
			return aDoubleValue.ToString(iFormat);
		}
	}
}
