//充值平台参数常量值：支付手段类型、通知类型、支付商品类型及支付类型
namespace com.solmeren.trustpay.client
{
    /// <summary>
    /// Codes are strings, and the same literal is reused across groups ("1" is a net link type, a
    /// local-card pay type, the server notify type and a recharge commodity). A bare value only has
    /// meaning inside its own group.
    /// </summary>
    internal class Constants
	{
		//联机方式支付类型
		public const string PAY_LINK_TYPE_NET    = "1";   //网上支付
		public const string PAY_LINK_TYPE_MOBILE = "2";   //手机支付
		public const string PAY_LINK_TYPE_TV     = "3";   //数字电视支付
		public const string PAY_LINK_TYPE_IC     = "4";   //IC卡支付
		public const string PAY_LINK_TYPE_TEL    = "5";   //电话支付
		//支付类型
		public const string PAY_TYPE_SOLMEREN   = "1" ;        //本行卡支付
		public const string PAY_TYPE_INT   = "2" ;        //国际卡支付
		public const string PAY_TYPE_CREDIT= "3" ;        //贷记卡支付
		public const string PAY_TYPE_EPCBS = "4" ;        //eBank&PCBanking支付
		public const string PAY_TYPE_CBP   = "5" ;        //中行借记卡支付
		public const string PAY_TYPE_UCBP  = "6" ;        //银联借记卡支付
		public const string PAY_TYPE_CORP  = "7" ;        //对公付款账户转账方式
		public const string PAY_TYPE_ALL   = "A" ;        //支持所有
		//通知方式
		public const string UPMPLINK_TYPE_WAP    = "0";	  //wap
		public const string UPMPLINK_TYPE_CLIENT = "1";   //客户端
		public const string NOTIFY_TYPE_URL      = "0" ;  //URL 通知
		public const string NOTIFY_TYPE_SERVER   = "1" ;  //页面通知
		//支付商品类型
		public const string COMMODITY_TYPE_RECHARGE = "1";//充值
		public const string COMMODITY_TYPE_CONFSUME = "2";//消费
		public const string COMMODITY_TYPE_TRANSFER = "3";//转账
		//订单操作类型
		public const string PAY_TYPE_DIRECTPAY = "ImmediatePay";	 //即时支付
		public const string PAY_TYPE_JSAPI = "JSAPI";	 //JSAPI支付（或小程序支付）
		public const string PAY_TYPE_NATIVE = "NATIVE";	 //Native支付
		public const string PAY_TYPE_APP = "APP";	 //App支付
		public const string PAY_TYPE_MICROPAY = "MICROPAY";	 //付款码支付
		public const string PAY_TYPE_MWEB = "MWEB";	 //H5支付
		public const string PAY_TYPE_ALI_PAGE = "ALI_PC";	  //网关支付
		public const string PAY_TYPE_ALI_WAP = "ALI_WAP";	 //手机支付
		public const string PAY_TYPE_ALI_APP = "ALI_APP";	 //app支付
		public const string PAY_TYPE_ALI_PRECREATE = "ALI_PRECREATE";	 //扫码支付
		public const string PAY_TYPE_ALI_CREATE = "ALI_CREATE";	 //交易创建
		public const string PAY_TYPE_ALI_PAY = "ALI_PAY";	 //交易支付
		public const string PAY_TYPE_PREAUTH   = "PreAuthPay";    //预授权支付
		public const string PAY_TYPE_INSTALLMENTPAY = "DividedPay";//分期付款
		public const string PAY_TYPE_AGENTPAY = "AgentPay";   //代理支付
		public const string PAY_TYPE_REFUND    = "Refund";        //退款
		public const string PAY_TYPE_DEFRAYPAY = "DefrayPay" ;     //代付
		public const string PAY_TYPE_PREAUTHED = "PreAuthed" ;     //预授权支付结果确认
		public const string PAY_TYPE_PREAUTHCANCEL = "PreAuthCancel" ;  //预授权支付撤销
		
		//付款汇总交易的订单状态
		public const string STATUS_UNCHECK       = "0";    //未复核
		public const string STATUS_CHECKSUCCESS  = "1";    //复核通过
		public const string STATUS_REJECT        = "2";    //预授权拒绝
		public const string STATUS_SEND			 = "3";  //已发送
		public const string STATUS_SUCCESS		 = "4"; //支付成功
		public const string STATUS_FAIL          = "5";  //支付失败
		public const string STATUS_ALL_SUCCESS   = "6";  //全部支付成功
		public const string STATUS_ALL_FAIL      = "7";  //全部支付失败
		public const string STATUS_PART_SUCCESS  = "8";  //部分支付成功
		//明细状态
		public const string DETAIL_STATUS_UNDONE   = "X"; //未进行
		public const string DETAIL_STATUS_SUCCESS  = "0"; //成功
		public const string DETAIL_STATUS_FAIL     = "1"; //失败
		public const string DETAIL_STATUS_NORESPONSE = "2"; //无返回

		//分期付款标志
		public const string INSTALLMENTMARK_YES   = "1";    //分期付款
		public const string INSTALLMENTMARK_NO    = "0";    //一次全额付款
		
		//预授权支付的操作类型
		public const string	PREAUTHPAY_TYPE_CANCEL = "Cancel"; //撤销
		public const string	PREAUTHPAY_TYPE_CONFIRM = "Confirm";//确认
		
		 //是否断线
		 public const string	IsBreak_TYPE_YES = "1"; //断线
		 public const string	IsBreak_TYPE_NO = "0";  //不断
		 
		 //查询类型
		 public const string  QUERY_TYPE_STATUS = "false";//订单状态查询
		 public const string  QUERY_TYPE_DETAIL = "true"; //订单详细信息查询

		public Constants()
		{
		}
	}
}
