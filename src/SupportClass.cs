/*
 * Gives the UTF-8 bytes of a string so lengths count bytes, where a character such as 商 counts as
 * three.
 */
using System;
using System.Text;

namespace com.solmeren.trustpay.client
{
	//本类实现功能:
	//            ●字符串与字节数组的转换,用于按字节计算长度
	public class SupportClass
	{
		//取得字符串的UTF-8字节数组
		public static byte[] ToByteArray(string aString)
		{
			return Encoding.UTF8.GetBytes(aString);
		}
	}
}
