/*
 * Builds a request of type GetWeiXinAuthInfo from one flat dictionary of store and device fields.
 * checkRequest refuses the request when any required field is empty, and RequestJSONMessage
 * serializes the dictionary with JSON.WriteDictionary and appends one closing brace.
 */
using System;
using System.Collections.Generic;

namespace com.solmeren.trustpay.client.ebus {
	/// <summary>
	/// <para>文件名：GetWeiXinAuthInfo.cs</para>
	/// <para>功能：获取微信授权链接请求交易</para>
	/// <para>类或方法：GetWeiXinAuthInfo</para>
	/// </summary>
	public class GetWeiXinAuthInfo : TrxRequest {
		public decimal iSumAmount = 0;
		public Dictionary<string,string> merchantInfoRequest = null;
		public Dictionary<int,Dictionary<String,String>> dic {set;get;}
		/// <summary> 构造方法 </summary>
		public GetWeiXinAuthInfo():base("EBUS") {
			// Every key starts as an empty string except TrxType, so each required field must be
			// assigned before checkRequest passes.
			merchantInfoRequest = new Dictionary<string,string>{
				{"StoreId", ""},
				{"StoreName", ""},
				{"DeviceId", ""},
				{"Attach", ""},
				{"RawData", ""},
				{"SubAppId", ""},
				{"Now", ""},
				{"VersionNo", ""},
				{"SignType", ""},
				{"TrxType", "GetWeiXinAuthInfo"}};
			dic = new Dictionary<int,Dictionary<String,String>>();
		}
		/// <summary>
		/// 验证方法
		/// </summary>
		protected internal override void checkRequest() {
			// Checks run in this order and stop at the first empty field with TrxException 1101;
			// Attach and SubAppId are not checked and may stay empty.
			if(merchantInfoRequest == null)
				throw new TrxException("1101","商户提交的交易资料不合法","门店信息不允许为空");
			if(merchantInfoRequest["StoreId"].ToString().Equals(""))
				throw new TrxException("1101","商户提交的交易资料不合法","门店编号未设定！");
			if(merchantInfoRequest["StoreName"].ToString().Equals(""))
				throw new TrxException("1101","商户提交的交易资料不合法","门店名称未设定！");
			if(merchantInfoRequest["DeviceId"].ToString().Equals(""))
				throw new TrxException("1101","商户提交的交易资料不合法","终端设备编号未设定！");
			if(merchantInfoRequest["RawData"].ToString().Equals(""))
				throw new TrxException("1101","商户提交的交易资料不合法","初始化数据未设定！");
			if(merchantInfoRequest["Now"].ToString().Equals(""))
				throw new TrxException("1101","商户提交的交易资料不合法","当前时间未设定！");
			if(merchantInfoRequest["VersionNo"].ToString().Equals(""))
				throw new TrxException("1101","商户提交的交易资料不合法","版本号未设定！");
			if(merchantInfoRequest["SignType"].ToString().Equals(""))
				throw new TrxException("1101","商户提交的交易资料不合法","签名类型未设定！");
		}

		/// <summary> JSON格式的请求报文 </summary>
		protected internal override String RequestJSONMessage {
			get {
				try {
					//添加订单明细
					String requestmsg = JSON.WriteDictionary(merchantInfoRequest);
					//增加"}"
					requestmsg = requestmsg + "}";
					return requestmsg;
				}
				catch(Exception ex) {
					// Any failure while serializing is rethrown as TrxException 1304 carrying the
					// original exception message.
					throw new TrxException("1304","解压缩交易记录时发生错误",ex.Message);
				}
			}
		}
	}
}
