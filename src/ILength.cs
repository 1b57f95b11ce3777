namespace com.solmeren.trustpay.client
{
	//本类实现功能:
	//            ● 各个参数的所规定的长度的常量表
	//本类使用说明:
	//            ●不需要申请此类的对象
	public abstract class ILength
	{
		/// <summary>
		/// 主要用于消息体各个参数的长度的限定。
		/// <br>
		/// 全局的输出格式分为几种情况,详细参考手册 p46~p48
		/// </summary>
		public const int	RESULT_NOTIFY_URL_LEN 	= 200;	// 商户支付结果URL返回地址
		/// <summary>
		/// Inclusive maximum used by DataVerifier.isValidBankCardNo.
		/// </summary>
		public const int	CARDNO_LEN 		= 20;	// 银行卡卡号
		public const int	CERTIFICATENO_LEN 	= 30;	// 证件号码
		public const int	DATEYYYYMMDD_LEN 	= 10; 	// 日期yyyy-mm-dd
		/// <summary>
		/// Matches the eight characters of hh:mm:ss that DataVerifier.isValidTime requires.
		/// </summary>
		public const int	TIMEHHMMSS_LEN 		= 8; 	// 时间hh:mm:ss
		public const int	MERCHANTID_LEN 		= 15; 	// 商户号
		public const int	ORDERID_LEN		= 60; 	// 定单编号
		public const int	ORDER_DESC_LEN 		= 100; 	// 定单描述
		public const int	MAXSUMCOUNT 		= 10000; // 每次汇总请求的最大请求笔数
		public const int	BATCHNO_LEN 		= 60; 	// 批次号
		public const int 	PRODUCT_NAME_LEN  	=   100;     //商品名称长度
		public const int	REMARKS_LEN  		=   100;     //备注长度
		//最大账号数
		public const int 	MAXACCOUNT = 5;
	}
}
