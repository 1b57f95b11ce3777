namespace com.solmeren.trustpay.client
{
	//本类实现功能:
	//            ● 证件类型
	//本类使用说明:
	//            ●不需要申请此类的对象
	public abstract class ICertificateType
	{
		/// <summary>
		/// 证件类型。
		/// <p>
		/// 类型有：
		/// <p>
		/// I:身份证,此为默认值
		/// <br>
		/// P:护照（中国籍）
		/// <br>
		/// S:军官证（或士兵证）
		/// <br>
		/// J:警官证
		/// <br>
		/// K:太平卡
		/// <br>
		/// T:台湾通行证
		/// <br>
		/// F:港、澳人员往来内地通行证（优惠出境卡）
		/// <br>
		/// D:台湾居民往来大陆通行证（优惠入境卡）
		/// <br>
		/// W:户口号
		/// <br>
		/// U:统一社会信用代码
		/// <br>
		/// R:护照（一代）
		/// <br>
		/// B:台湾身份证
		/// <br>
		/// A:台胞证
		/// <br>
		/// C:港澳同胞回乡证
		/// <br>
		/// E:中国护照签发的有效港澳通行证
		/// <br>
		/// G:健康证
		/// <br>
		/// H:学生证
		/// <br>
		/// L: 外国人永久居留证
		/// <br>
		/// M: 台湾旅行通行证
		/// <p>
		/// 说明： 如证件类型为身份证("I")，证件号码须为15或18位，为15则被当作老的身份证，为18位则当作新的身份证
		/// </summary>
		public const string CERTIFICATETYPE = "|I|P|S|J|K|T|F|D|W|U|R|B|A|C|E|G|H|L|M|";
		public const string I = "I";
		public const string P = "P";
		public const string S = "S";
		public const string J = "J";
		public const string K = "K";
		public const string T = "T";
		public const string F = "F";
		public const string D = "D";
		public const string W = "W";
		public const string U = "U";
		public const string R = "R";
		public const string B = "B";
		public const string A = "A";
		public const string C = "C";
		public const string E = "E";
		public const string G = "G";
		public const string H = "H";
		public const string L = "L";
		public const string M = "M";
	}
}
