/*
 * Fills one PaymentRequest by hand, posts it, and prints three fields of the reply. Order fields
 * go in dicOrder, item rows go in dic keyed from 1, and sending options go in dicRequest.
 * postJSONRequest has to run before the JSON.GetKeyValue calls, because those calls read the reply
 * text that the post leaves behind.
 */
using System;
using System.Collections.Generic;
using com.solmeren.trustpay.client;
using com.solmeren.trustpay.client.ebus;

namespace TrustPayExample
{
	//示例:提交一笔含两件商品的支付请求,并读出网上支付平台的响应
	public class Program
	{
		public static void Main(string[] aArgs)
		{
			PaymentRequest tRequest = new PaymentRequest();
			tRequest.dicOrder["PayTypeID"] = "ImmediatePay";
			tRequest.dicOrder["OrderNo"] = "ON" + DateTime.Now.ToString("yyyyMMddHHmmss");
			// 3.00 is the item total: 1.00 × 1 plus 1.00 × 2.
			tRequest.dicOrder["OrderAmount"] = "3.00";
			tRequest.dicOrder["CurrencyCode"] = "156";
			// Order dates are checked in the slash form; a dashed date is refused.
			tRequest.dicOrder["OrderDate"] = DateTime.Now.ToString("yyyy/MM/dd");
			tRequest.dicOrder["OrderTime"] = DateTime.Now.ToString("HH:mm:ss");
			tRequest.dicOrder["CommodityType"] = "0201";
			tRequest.dicOrder["InstallmentMark"] = "0";
			tRequest.dic.Add(1, new Dictionary<string, string> { { "ProductName", "笔记本" }, { "UnitPrice", "1.00" }, { "Qty", "1" } });
			tRequest.dic.Add(2, new Dictionary<string, string> { { "ProductName", "钢笔" }, { "UnitPrice", "1.00" }, { "Qty", "2" } });
			tRequest.dicRequest["PaymentType"] = "1";
			tRequest.dicRequest["PaymentLinkType"] = "1";
			tRequest.dicRequest["NotifyType"] = "0";
			tRequest.dicRequest["ResultNotifyURL"] = "http://127.0.0.1/merchant/result";
			tRequest.dicRequest["IsBreakAccount"] = "0";

			tRequest.postJSONRequest();

			Console.WriteLine("ReturnCode   = " + JSON.GetKeyValue("ReturnCode"));
			Console.WriteLine("ErrorMessage = " + JSON.GetKeyValue("ErrorMessage"));
			Console.WriteLine("OrderNo      = " + JSON.GetKeyValue("OrderNo"));
		}
	}
}
