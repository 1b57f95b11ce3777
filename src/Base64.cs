/*
 * Thin wrapper over the Convert Base64 calls; decode throws FormatException on text that is not
 * valid Base64.
 */
using System;

namespace com.solmeren.trustpay.client
{
	//本类实现功能:
	//            ●Base64编码与解码
	public class Base64
	{
		public Base64()
		{
		}

		//将字节数组编码为Base64字符串
		public virtual string encode(byte[] aData)
		{
			return Convert.ToBase64String(aData);
		}

		//将Base64字符串解码为字节数组
		public virtual byte[] decode(string aData)
		{
			return Convert.FromBase64String(aData);
		}
	}
}
