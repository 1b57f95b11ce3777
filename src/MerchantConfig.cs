/*
 * Loads the merchant's payment settings once from an INI-style resource into static fields,
 * exposes them through static getters, signs outgoing messages with RSA over SHA-1, and verifies
 * the platform's signed replies. Public members other than getParameterByName call bundle first.
 * Under a lock, bundle reads and validates each parameter, splits the comma-separated merchant IDs
 * and, in file key-store mode, loads one certificate and private key per merchant into
 * index-aligned lists. Signing takes a 1-based merchant number and either signs locally or asks a
 * signing server over TCP, then wraps message and signature as JSON or as XML elements. A failed
 * load leaves the loaded flag unset, so the next call starts the load again.
 */
using System;
using System.IO;
using System.Text;
using System.Collections;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

using System.Net;
using System.Net.Sockets;

namespace com.solmeren.trustpay.client
{

	//TrustPay 商户端设定
	///该类的每个方法都以静态方式来存取，调用时用类名.方法名（即可）
	public class MerchantConfig
	{


		#region 属性 ###########################
		/// <summary>
		/// Replaced in bundle by the number of comma-separated entries in MerchantID; it also
		/// bounds the key-loading loop and the count check against certificate files and passwords.
		/// </summary>
		private static int iMerchantNum = 1;                        //商户数量
		/// <summary>
		/// Holds "0" (local certificate files) or "1" (signing server) after loading; signMessage
		/// and signXMLMessage choose their signing path from it.
		/// </summary>
		private static string iKeyStoreType = KEY_STORE_TYPE_FILE;  //设置证书储存媒体类型

		/// <summary>
		/// Set true only as bundle's last step, so if any validation throws, the next call re-reads
		/// the whole configuration.
		/// </summary>
		private static bool iIsInitialed = false;
		/// <summary>
		/// Source of every parameter lookup; getParameterByName loads the configuration itself
		/// while this is still null.
		/// </summary>
		private static IniFileParser iResourceBundle = null;
		/// <summary>
		/// Index i here lines up with index i of the key list, so MerchantID(n) and MerchantKey(n)
		/// refer to the same merchant.
		/// </summary>
		private static ArrayList iMerchantIDs = new ArrayList();    //多个商户号
		private static ArrayList iMerchantCertificates = new ArrayList();    //多个商户证书
		/// <summary>
		/// In file mode bindMerchantCertificateByFile adds exactly one entry per merchant, a
		/// private key or null, keeping positions aligned with the ID list; in signing-server mode
		/// it stays empty.
		/// </summary>
		private static ArrayList iMerchantKeys = new ArrayList();           //多个商户私钥

		//HTTP连接 - TrustPay 
		private static string iTrustPayConnectMethod = "http";        //Http连接模式
		private static string iTrustPayServerName = "";               //TrustPay交易服务器IP或域名
		private static int iTrustPayServerPort = 0;                   //TrustPay交易端口
		/// <summary>
		/// The three URLs are checked in pairs in bundle: a data URL or IE URL must be present, and
		/// a file URL or IE URL must be present.
		/// </summary>
		private static string iTrustPayTrxURL = "";                   //TrustPay交易路径.资料方式
		private static string iTrustPayFileTrxURL = "";               //TrustPay交易路径.文件方式
		private static string iTrustPayIETrxURL = "";                 //TrustPay交易路径.Internet Explorer方式
		private static string iProxyIP = "";
		private static string iProxyPort = "";
		private static string iMerchantErrorURL = ""; //商户端接受错误消息的页面网址
		/// <summary>
		/// Starts as the flag "1", but bundle overwrites it with the actual line ending: "\n" for
		/// "1" and "\r\n" for anything else.
		/// </summary>
		private static string iNewLine = "1";                         //设定报文断行字元类型

		//商户端公开密钥证书（公钥）
		private static X509Certificate2 iTrustpayCertificate = null;	//TrustPay公开密钥（公钥）

		//记录交易讯息
		private static bool iIsLog = false;                 //是否记录交易日志文档
		/// <summary>
		/// Used as the directory prefix for log files; if LogPath is absent it stays empty, so the
		/// built log path begins with "/".
		/// </summary>
		private static string iLogPath = "";                //交易日志文档储存路径 

		//已编码的baseOID散列算法
		private static string iSHA1OID = CryptoConfig.MapNameToOID("SHA1");
		//线程并发锁定
		private static readonly Object SequenceLock = new Object();
		#endregion 属性 ########################

		//签名算法
		private const string SIGNATURE_ALGORITHM = "SHA1withRSA";
		//设置证书储存媒体离线档
		public const string KEY_STORE_TYPE_FILE = "0";
		//设置证书储存媒体签名服务器
		public const string KEY_STORE_TYPE_SIGN_SERVER = "1";
		//默认配置文件
		private const string RESOURCE_NAME = "C:\\WINNT\\system32\\TrustMerchant.ini";

		//取得交易日志档
		public static BufferedStream getTrxLogFile()
		{
			// Uses the default base name, so files are named TrxLog, a dot, the date text, then
			// .log.
			return getTrxLogFile("TrxLog");
		}
		//取得交易日志档
		public static BufferedStream getTrxLogFile(string aFileName)
		{
			bundle();
			// Returns null when logging is disabled, so callers must check before writing; the
			// caller owns the returned stream and must close it.
			BufferedStream tLogStream = null;
			if (iIsLog)
			{
				string tLogFile = "";
				try
				{
					HiCalendar tHiCalendar = new HiCalendar();
					// With LogPath "D:/logs" and name "TrxLog", the path is "D:/logs/TrxLog."
					// followed by whatever HiCalendar renders for the pattern.
					tLogFile = (iLogPath + "/" + aFileName + "." + tHiCalendar.toString("%Y%m%d.log"));
					// Append mode creates the file if it is absent and otherwise writes after the
					// existing content.
					tLogStream = new BufferedStream(new FileStream(tLogFile, System.IO.FileMode.Append));
				}
				catch (IOException)
				{
					// Only IOException is mapped to code 1004; other exceptions from opening the
					// file propagate unchanged.
					throw new TrxException("1004", "无法写入交易日志文档",
										   " - 系统无法写入交易日志至[" + tLogFile + "]中!");
				}
			}
			return tLogStream;
		}

		//取得指定商户端的代码
		public static string MerchantID(int aMerchantNo)
		{
			//装载参数
			bundle();
			// aMerchantNo is 1-based: 1 reads the first ID; 0 or a number above the merchant count
			// makes ArrayList throw ArgumentOutOfRangeException.
			return (string)iMerchantIDs[aMerchantNo - 1];
		}
		//取得指定商户端的私钥
		//指定商户端数组下标,从1开始
		public static RSACryptoServiceProvider MerchantKey(int aMerchantNo)
		{
			//装载参数
			bundle();
			// Same 1-based indexing as MerchantID. With several merchants, an entry can be null
			// when that merchant's certificate or key failed to load. In signing-server mode the
			// list is empty, so any number is out of range.
			return (RSACryptoServiceProvider)iMerchantKeys[aMerchantNo - 1];
		}

	#region 属性 #########################
		//商户端与网上支付平台通讯的方式
		public static string TrustPayConnectMethod
		{
			// Every getter in this region calls bundle first, so the first property read can throw
			// a configuration TrxException.
			get
			{
				//装载参数
				bundle();
				return iTrustPayConnectMethod;
			}
		}
		//证书储存方式
		public static string KeyStoreType
		{
			get
			{
				//装载参数
				bundle();
				return iKeyStoreType;
			}
		}
		//TrustPay服务器IP或域名
		public static string TrustPayServerName
		{
			get
			{
				//装载参数
				bundle();
				return iTrustPayServerName;
			}
		}
		//TrustPay服务器端口
		public static int TrustPayServerPort
		{
			get
			{
				//装载参数
				bundle();
				// Already parsed as an integer during loading; its range is not checked.
				return iTrustPayServerPort;
			}
		}
		//TrustPay服务新行表示方式
		public static string TrustPayNewLine
		{
			get
			{
				//装载参数
				bundle();
				// Returns the line-ending characters chosen during loading, not the raw flag from
				// the configuration.
				return iNewLine;
			}
		}
		//TrustPay交易URL
		public static string TrustPayTrxURL
		{
			get
			{
				//装载参数
				bundle();
				return iTrustPayTrxURL;
			}
		}
		//TrustPay交易URL,文件传送方式
		public static string TrustPayFileTrxURL
		{
			get
			{
				//装载参数
				bundle();
				return iTrustPayFileTrxURL;
			}
		}

		//TrustPay Internet交易的URL
		public static string TrustPayIETrxURL
		{
			get
			{
				//装载参数
				bundle();
				return iTrustPayIETrxURL;
			}
		}

		//商户端接受错误消息的页面网址,用於处理IE交易
		public static string MerchantErrorURL
		{
			get
			{
				//装载参数
				bundle();
				return iMerchantErrorURL;
			}
		}

		//TrustPay证书
		public static X509Certificate2 TrustpayCertificate
		{
			get
			{
				//装载参数
				bundle();
				// Loaded from the TrustPayCertFile parameter; its public key checks the platform's
				// signatures in verifySign and verifyNotifyResult.
				return iTrustpayCertificate;
			}
		}

		//TrustPay证书数量，用於多证书特制版
		public static int MerchantNum
		{
			get
			{
				//装载参数
				bundle();
				// Equals the number of comma-separated merchant IDs, so valid 1-based merchant
				// numbers run from 1 to this value.
				return iMerchantNum;
			}
		}
		//是否记录交易日志
		public static bool IsLog
		{
			get
			{
				//装载参数
				bundle();
				return iIsLog;
			}
		}
	#endregion 属性 ######################


		/// <summary>
		/// The instance holds no state; constructing one only forces the static configuration to
		/// load.
		/// </summary>
		public MerchantConfig()
		{
			//装载配置文件
			bundle();
		}

		//*****************************************************************
		//装载配置文件
		private static void bundle()
		{
			//切换为线程并发锁定
			lock (SequenceLock)
			{
				//应保留线程并发锁定
				if (!iIsInitialed)
				{
					// Runs under SequenceLock, so concurrent first callers wait and later ones see
					// iIsInitialed already set and skip the load.
					try
					{
						//设置配置文档名称
						string tResourceName = System.Environment.GetEnvironmentVariable("TrustMerchantIniFile");
						// An environment variable value is used as given; the fixed default path
						// is used only when the variable is unset and that file exists; with
						// neither, the parameterless parser is created.
						if(tResourceName == null && File.Exists(RESOURCE_NAME))
							tResourceName = RESOURCE_NAME;
						//设定装载资源档:有配置文档时读取该文档,否则读取应用程序配置(AppSettings)
						iResourceBundle = tResourceName == null ? new IniFileParser() : new IniFileParser(tResourceName);
					}
					catch (Exception)
					{
						// Any failure creating the parser becomes code 1000, and iResourceBundle
						// stays null.
						throw new TrxException("1000", "无法读取商户端配置文件");
					}
					//HTTP连接 - TrustPay交易服务器设定
					//商户端与网上支付平台通讯的方式
					//目前只有http连接一种选择
					iTrustPayConnectMethod = getParameterByName("TrustPayConnectMethod");
					if (iTrustPayConnectMethod.Length == 0)
						throw new TrxException("1001", "商户端配置文件中参数设置错误" +
												" - 网上支付平台通讯方式[TrustPayConnectMethod]配置错误！");
					//TrustPay交易服务器IP或域名
					iTrustPayServerName = getParameterByName("TrustPayServerName");
					if (iTrustPayServerName.Length == 0)
						throw new TrxException("1001", "商户端配置文件中参数设置错误" +
												" - 网上支付平台服务器IP[TrustPayServerName]配置错误！");
					//TrustPay交易服务器端口
					string tTrustPayServerPort = getParameterByName("TrustPayServerPort");
					if (tTrustPayServerPort.Length == 0)
					{
						throw new TrxException("1001", "商户端配置文件中参数设置错误" +
												" - 网上支付平台交易端口[TrustPayServerPort]配置错误！");
					}
					try
					{
						// Example: "443" gives 443, while "44x" or a value beyond the Int32 range
						// throws and is reported as code 1001.
						iTrustPayServerPort = Int32.Parse(tTrustPayServerPort);
					}
					catch (Exception)
					{
						throw new TrxException("1001", "商户端配置文件中参数设置错误" +
												" - 网上支付平台交易端口[TrustPayServerPort]配置错误！");
					}
					//TrustPay交易服务器地址
					iTrustPayTrxURL = getParameterByName("TrustPayTrxURL");
					//TrustPay交易服务器地址,文件传送方式
					iTrustPayFileTrxURL = getParameterByName("TrustPayFileTrxURL");
					//TrustPay网路银行交易服务器地址
					iTrustPayIETrxURL = getParameterByName("TrustPayIETrxURL");
					//至少要设定一种交易方式
					if (iTrustPayTrxURL.Length == 0 && iTrustPayIETrxURL.Length == 0)
					{
						// Together with the next check: a configuration with only TrustPayIETrxURL
						// set passes both, while one with TrxURL set but neither FileTrxURL nor
						// IETrxURL fails the second.
						throw new TrxException("1001", "商户端配置文件中参数设置错误" +
												" - 网上支付平台交易网址[TrustPayTrxURL]配置错误！");
					}

					//至少要设定一种交易方式
					if (iTrustPayFileTrxURL.Length == 0 && iTrustPayIETrxURL.Length == 0)
					{
						throw new TrxException("1001", "商户端配置文件中参数设置错误" +
												" - 网上支付平台交易网址[TrustPayFileTrxURL]配置错误！");
					}

					//HTTP协议代理服务器地址
					iProxyIP = getParameterByName("ProxyIP", false);
					//HTTP协议代理服务器端口
					iProxyPort = getParameterByName("ProxyPort", false);

					//队列交易时商户端接受错误消息页面的网址
					iMerchantErrorURL = getParameterByName("MerchantErrorURL");
					//当使用Internet Explorer时
					if (iTrustPayIETrxURL.Length != 0)
					{
						//需要配置实际的错误消息页面
						if (iMerchantErrorURL.Length == 0)
						{
							throw new TrxException("1001", "商户端配置文件中参数设置错误" +
													" - 网上支付平台交易网址[MerchantErrorURL]配置错误！");
						}
					}
					//TrustPay服务器报文中使用的行结束字元
					string tTrustPayNewLine = getParameterByName("TrustPayNewLine");
					if (tTrustPayNewLine.Length == 0)
					{
						throw new TrxException("1001", "商户端配置文件中参数设置错误" +
												" - 网上支付平台接口特性[TrustPayNewLine]配置错误！");
					}
					// Only the exact string "1" selects "\n"; "0", "2" or any other text selects
					// "\r\n".
					if (tTrustPayNewLine.Equals("1"))
						iNewLine = "\n";
					else
						iNewLine = "\r\n";

					//读取TrustPay交易证书
					string tTrustPayCertFile = getParameterByName("TrustPayCertFile");
					if (tTrustPayCertFile.Length == 0)
					{
						throw new TrxException("1001", "商户端配置文件中参数设置错误" +
												" - 网上支付平台证书[tTrustPayCertFile]配置错误！");
					}
					else
					{
						// A certificate that cannot be loaded surfaces as code 1002 from
						// getCertificate.
						iTrustpayCertificate = getCertificate(tTrustPayCertFile);
					}
					//日志档设定
					string tValue = getParameterByName("EnableLog", false);
					// Optional: null means the key was not found; "true" in any letter case
					// enables logging, and nothing here resets iIsLog to false.
					if (tValue != null)
					{
						tValue = tValue.ToUpper();
						if (tValue.Equals("TRUE"))
							iIsLog = true;
					}
					//交易日志文档储存路径
					tValue = getParameterByName("LogPath", false);
					if (tValue != null)
						iLogPath = tValue;

					//读取商户号
					//商户得到的商户号
					string tMerchantIDs = getParameterByName("MerchantID");
					// The whole raw string is checked against the minimum ID length before
					// splitting; each piece is checked again below.
					if (tMerchantIDs.Length < ILength.MERCHANTID_LEN)
					{
						throw new TrxException("1001", "商户端配置文件中参数设置错误" +
												" - 商户代码[MerchantID]配置错误！");
					}

					//根据逗号拆开字符串
					char[] delimiter = { ',' };
					String[] tTempArray = tMerchantIDs.Split(delimiter);
					// Example: "ID01, ID02,ID03" yields three entries, trimmed to "ID01", "ID02"
					// and "ID03", provided each meets ILength.MERCHANTID_LEN; a trailing comma
					// yields an empty piece that is checked like the others.
					iMerchantNum = tTempArray.Length;

					// Clearing first stops a retried load from appending to IDs left by an earlier
					// attempt that failed partway.
					iMerchantIDs.Clear();
					for (int i = 0; i < iMerchantNum; i++)
					{
						if (tTempArray[i].Trim().Length < ILength.MERCHANTID_LEN)
						{
							throw new TrxException("1001", "商户端配置文件中参数设置错误" +
							  " - 商户代码[MerchantID]配置错误！");
						}
						iMerchantIDs.Add(tTempArray[i].Trim());
					}

					//设置证书储存媒体
					//有0：文件和1：签名服务器两种种类可以选择
					iKeyStoreType = getParameterByName("MerchantKeyStoreType");

					// Decides whether keys are loaded now: in mode "1" nothing is loaded and
					// signing later goes to the signing server.
					if (iKeyStoreType.Equals(KEY_STORE_TYPE_FILE))
					{
						//绑定商户证书至资料区
						bindMerchantCertificateByFile();
					}
					else if (iKeyStoreType.Equals(KEY_STORE_TYPE_SIGN_SERVER))
					{
						//用签名服务器方式不需绑定商户证书
					}
					else
					{
						//在解析文件设置时看到错误的证书储存媒体信息
						throw new TrxException("1001", "商户端配置文件中参数设置错误" +
											   " - 证书储存媒体配置错误！");
					}

					// Set only after every parameter has passed validation.
					iIsInitialed = true;
				}
			}//结束lock区块
		}


		//取得公钥证书
		private static X509Certificate2 getCertificate(string aCertFile)
		{
			X509Certificate2 tCertificate = null;
			try
			{
				// The single-argument constructor reads a certificate from the file path; here
				// that is the platform's public certificate.
				tCertificate = new X509Certificate2(aCertFile);
			}
			catch (Exception)
			{
				// Any load failure, including a missing file, is reported as code 1002 with the
				// file name.
				throw new TrxException("1002", "无法读取证书文档[" + aCertFile + "]！");
			}

			return tCertificate;
		}

		//取得配置字串参数
		public static string getParameterByName(string aParamName, bool aThrowException)
		{
			// Only a null parser triggers loading; once it exists, lookups go straight to it, even
			// while bundle is still validating.
			if (iResourceBundle == null)
				//装载配置文件
				bundle();
			string tParameter = null;

			try
			{
				// Values are trimmed, so "  80 " comes back as "80". If getValue throws or returns
				// null, control lands in the catch. An empty required value throws a TrxException
				// inside this try, and the catch replaces it, so both blank and missing required
				// values surface as code 1001 with the no-such-parameter detail.
				tParameter = iResourceBundle.getValue(aParamName).Trim();
				//如果参数值为""且不是可为空
				if (tParameter.Equals("") & aThrowException)
					throw new TrxException("1001", "商户端配置文件中参数设置错误",
											" - 未设定[" + aParamName + "]参数值!");
			}
			catch (Exception)
			{
				//参数名不存在
				if (aThrowException)
					throw new TrxException("1001", "商户端配置文件中参数设置错误",
											" - 无[" + aParamName + "]参数!");
			}
			// With aThrowException false, the result is null when the lookup failed and "" when
			// the value was blank; this is why optional callers test for null.
			return tParameter;
		}
		//取得配置字串参数
		public static string getParameterByName(string aParamName)
		{
			// Parameters are required by default.
			return getParameterByName(aParamName, true);
		}

		// 绑定多个商户端离线证书
		private static void bindMerchantCertificateByFile()
		{
			//读取商户证书档
			string tMerchantCertFile = getParameterByName("MerchantCertFile");
			if (tMerchantCertFile.Length == 0)
			{
				throw new TrxException("1001", "商户端配置文件中参数设置错误",
									   "商户证书储存目录档名[MerchantCertFile]配置错误！");
			}

			//取得私钥解密必要的参数资料
			string tPassword = getParameterByName("MerchantCertPassword");

			//存放所有的证书文档名字字符串
			//商户私钥保护密码
			if (tMerchantCertFile.Length == 0)
			{
				throw new TrxException("1001", "商户端配置文件中参数设置错误",
									   "商户私钥加密密码[MerchantCertPassword]配置错误！");
			}

			//根据逗号拆开字符串
			char[] delimiter = { ',' };
			// Example: MerchantCertFile "a.pfx,b.pfx" and password "p1,p2" with two merchant IDs
			// give two file/password pairs matched by position. Entries are not trimmed, so spaces
			// after commas stay part of the file names and passwords.
			String[] tCertFileArray = tMerchantCertFile.Split(delimiter);
			String[] tPasswordArray = tPassword.Split(delimiter);

			// 总数应该一致
			if (iMerchantNum != tCertFileArray.Length || iMerchantNum != tPasswordArray.Length)
			{
				// Mismatched counts fail with code 1007 before any certificate is opened.
				throw new TrxException("1007", "配置文件中MerchantID、MerchantCertFile、MerchantCertPassword属性个数不一致", "");
			}
			// Cleared so a retried load does not append a second set of keys.
			iMerchantKeys.Clear();
			// Holds only the most recent problem; a later merchant's failure overwrites an earlier
			// one.
			string exceptionMessage = "";
			X509Certificate2 tMerchantCert = null;
			for (int i = 0; i < iMerchantNum; i++)
			{
				bool exceptionThrown = false;
				// A missing file is only reported on the console here; the constructor below then
				// fails and records the error.
				if (!System.IO.File.Exists(tCertFileArray[i]))
				{
					Console.WriteLine("File does not exist: " + tCertFileArray[i]);
				}
				if (tPasswordArray[i] != null)
				{
					try
					{
						// MachineKeySet places the imported private key in the machine key store
						// rather than the user's profile.
						tMerchantCert = new X509Certificate2(tCertFileArray[i], tPasswordArray[i], X509KeyStorageFlags.MachineKeySet);
					}
					catch (Exception)
					{
						tMerchantCert = null;
						// i + 1 turns the zero-based loop index into the 1-based merchant number,
						// so a failure on the second file reports 2.
						exceptionMessage = "第" + (i + 1) + "个证书无法读取证书文档";
						Console.WriteLine(exceptionMessage);
						exceptionThrown = true;
					}
				}
				try
				{
					DateTime locnow = System.DateTime.Now;
					// When the certificate failed to load it is null, the call throws, and the
					// empty catch skips the expiry check. Otherwise the expiration text is parsed
					// with the current culture and compared with local time.
					DateTime expireDate = Convert.ToDateTime(tMerchantCert.GetExpirationDateString());
					if (expireDate < locnow)
					{
						// Only the first problem per certificate is recorded, so a load failure is
						// not overwritten by an expiry message.
						if (!exceptionThrown)
						{
							// An expired certificate is only recorded; its private key is still
							// added below.
							exceptionMessage = "第" + (i+1) + "个证书证书过期";
							Console.WriteLine(exceptionMessage);
							exceptionThrown = true;
						}
					}

				}
				catch (Exception)
				{
				}
				try
				{
					// PrivateKey can throw when the key is missing or unreadable, and a null
					// certificate throws here too; either way the catch adds a placeholder.
					iMerchantKeys.Add(tMerchantCert.PrivateKey);
				}
				catch (Exception)
				{
					if (!exceptionThrown)
					{
						exceptionMessage = "第" + (i + 1) + "个证书无法读取商户私钥";
						Console.WriteLine(exceptionMessage);
					}
					// The null keeps positions aligned with iMerchantIDs, so MerchantKey(n) still
					// maps to the nth merchant.
					iMerchantKeys.Add(null);
				}
			}
			// 只有一个商户号时，有问题就应该抛异常出去
			if (iMerchantNum == 1)
			{
				// With a single merchant, any recorded problem, including expiry, aborts loading
				// with code 1999. With several merchants, problems are only printed, and the
				// affected slots hold null or an expired certificate's key.
				if (!exceptionMessage.Equals(""))
				{
					throw new TrxException("1999", "系统发生无法预期的错误", exceptionMessage);
				}
			}
		}

		//签名交易报文.json
		public static string signMessage(int aMerchantNo, string aMessage)
		{
			//装载配置文件
			bundle();

			string tRetMessage = null;
			//根据多种不同的密钥储存媒体类型(不同实行类别)决定签名方式

			try
			{
				// Reading the property calls bundle again, which returns at once after the first
				// successful load.
				string tKeyStoreType = KeyStoreType;

				// Matched by exact text; after a successful load only "0" or "1" can be present,
				// so one branch always sets the result.
				if (tKeyStoreType.Equals(KEY_STORE_TYPE_FILE))
				{
					tRetMessage = fileSignMessage(aMerchantNo, aMessage);
				}
				else if (tKeyStoreType.Equals(KEY_STORE_TYPE_SIGN_SERVER))
				{
					tRetMessage = signServerSignMessage(aMessage);
				}
			}
			
			catch (TrxException e)
			{
				// Errors that already carry a code pass through unchanged. Anything else, such as
				// a null key slot or an out-of-range merchant number, becomes code 1102.
				throw e;
			}
			catch (Exception e)
			{
				throw new TrxException("1102", "签名交易报文时发生错误 - " + e.Message);
			}
			return tRetMessage;
		}

		//文件签名.json
		//使用文件方式签署报文
		private static string fileSignMessage(int aMerchantNo, string aMessage)
		{
			RSACryptoServiceProvider tMerchantKey = MerchantKey(aMerchantNo);
			//先进行SHA1签
			SHA1Managed tSHA1Managed = new SHA1Managed();
			// The hash covers the UTF-8 bytes of the message exactly as passed, so the verifier
			// must hash the same text.
			byte[] tSHA1Hash = tSHA1Managed.ComputeHash(Encoding.UTF8.GetBytes(aMessage.ToString()));
			//再用商户私钥签
			byte[] tSignature = tMerchantKey.SignHash(tSHA1Hash, iSHA1OID);

			//以Base64为编码方式
			Base64 tBase64 = new Base64();
			// The Base64 helper class turns the raw signature bytes into text.
			string tSignStr = tBase64.encode(tSignature);

			// The message is inserted without quoting, so aMessage must already be a JSON value.
			// With {"a":1}, the result is
			// {"Message":{"a":1},"Signature-Algorithm":"SHA1withRSA","Signature":"..."}.
			return "{\"Message\":" + aMessage + ",\"Signature-Algorithm\":\"" + SIGNATURE_ALGORITHM + "\",\"Signature\":\"" + tSignStr + "\"}";
		}

		//签名服务器.json
		//签名服务器方式签署报文
		private static string signServerSignMessage(string aMessage)
		{
			string tResponse = "";

			Socket tSocket = null;

			//签名服务器的IP
			string tSignServerIP = getParameterByName("SignServerIP");
			//签名服务器的端口
			int tPort = int.Parse(getParameterByName("SignServerPort"));

			//签名服务器密码
			string tPassword = getParameterByName("SignServerPassword");
			// Address, port and password are read again on every call. A non-numeric
			// SignServerPort throws FormatException before this try, and signMessage wraps it as
			// code 1102.
			try
			{
				//创建一个逻辑远程端点
				IPEndPoint tRemoteEndPoint = new IPEndPoint(Dns.Resolve(tSignServerIP).AddressList[0], tPort);

				// The socket family follows the first address that DNS returned for the server
				// name.
				tSocket = new Socket(tRemoteEndPoint.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
				//发送超时时限(10秒)
				tSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.SendTimeout, 10000);

				//连线到远程服务器
				tSocket.Connect(tRemoteEndPoint);

				//以Base64为编码方式
				Base64 tBase64 = new Base64();
				// The message travels as Base64 of its UTF-8 bytes, so ASCII-encoding the request
				// leaves it intact.
				string tDataStr = tBase64.encode(Encoding.UTF8.GetBytes(aMessage.ToString()));

				// The request is one line ending in "\n", and the password is inserted as-is.
				string tSignReqStr = "<SignReq><Password>" + tPassword +
					"</Password><Signature-Algorithm>" + SIGNATURE_ALGORITHM +
					"</Signature-Algorithm><Data>" +
					tDataStr + "</Data></SignReq>\n";

				tSocket.Send(Encoding.ASCII.GetBytes(tSignReqStr));

				//宣告2048个元素的Byte数组
				Byte[] tReceiveMessage = new Byte[2048];

				//对服务器设定下，控制返回长度
				int tResponseBytesLength = tSocket.Receive(tReceiveMessage);

				// Only the bytes delivered by the single Receive into the 2048-byte buffer are
				// decoded as ASCII and parsed.
				String tReceiverResponse = Encoding.ASCII.GetString(tReceiveMessage, 0, tResponseBytesLength);
				XMLDocument tReceiverDoc = new XMLDocument(tReceiverResponse);
				//处理tResponse
				String tSignedStr = "";
				// RC "0" means success, and the returned Signature text goes into the envelope
				// unchanged; any other RC becomes code 1104 quoting that code.
				if (tReceiverDoc.getValueNoNull("RC").Equals("0"))
				{//成功
					tSignedStr = tReceiverDoc.getValueNoNull("Signature");
				}
				else//签名出错
					throw new TrxException("1104", "签名服务器返回签名错误",
											"错误代码[" + tReceiverDoc.getValueNoNull("RC") +
											"]");

				// Same envelope shape as the file-based path, so callers get identical output from
				// either signer.
				tResponse = "{\"Message\":" + aMessage + ",\"Signature-Algorithm\":\"" + SIGNATURE_ALGORITHM + "\",\"Signature\":\"" + tSignedStr + "\"}";
			}
			catch (TrxException e)
			{
				//交易流项目需要取得确切的错误信息
				throw e;
			}
			catch (Exception e)
			{
				// DNS, connect, send, receive or parse failures become code 1103, with the stack
				// trace as the detail.
				throw new TrxException("1103", "无法连线签名服务器", e.StackTrace);
			}
			finally
			{
				// Closed on every path, including the rethrows above.
				if (tSocket != null)
					tSocket.Close();
			}
			return tResponse;
		}


		//*****************************************************************
		//验证签名.json
		public static void verifySign()
		{
			//装载配置文件
			bundle();
			//验证网上支付平台与TrustPay数字证书.公开密钥验证签名；

			//取得通知报文
			string tMessage = JSON.GetKeyValue("Message");
			//确定存在
			if (string.IsNullOrEmpty(tMessage))
				throw new TrxException("1301", "网上支付平台的响应报文不完整", "无[Message]段！");
			//取得签名算法
			string tSignatureAlgorithm = JSON.GetKeyValue("Signature-Algorithm");
			//确定存在
			if (string.IsNullOrEmpty(tSignatureAlgorithm))
				throw new TrxException("1301", "网上支付平台的响应报文不完整", "无[Signature-Algorithm]段！");

			//取得签名结果
			string tSignatureStr = JSON.GetKeyValue("Signature");
			//取得报文时确定存在
			if (string.IsNullOrEmpty(tSignatureStr))
				throw new TrxException("1301", "网上支付平台的响应报文不完整", "无[Signature]段！");
			//以Base64解码签名
			byte[] tSignature = Convert.FromBase64String(tSignatureStr);

			// Only the presence of Signature-Algorithm is checked; verification always uses SHA-1.
			// An invalid Base64 signature throws FormatException above this try and reaches the
			// caller unwrapped.
			try
			{
				// The cast expects an RSA key; a certificate with another key type throws
				// InvalidCastException, which is reported as code 1302.
				RSACryptoServiceProvider tTrustpayRSA = (RSACryptoServiceProvider)TrustpayCertificate.PublicKey.Key;
				HashAlgorithm tSHA1 = new SHA1CryptoServiceProvider();

				//用TrustPay公钥验证签名
				bool result = tTrustpayRSA.VerifyData(Encoding.GetEncoding("gb2312").GetBytes(tMessage), tSHA1, tSignature);

				// The message bytes are taken as GB2312 text, unlike the UTF-8 used when signing
				// outgoing messages. VerifyData hashes them with SHA-1 and checks the signature
				// against that hash.
				if (!result)
					throw new TrxException("1302", "网上支付平台的响应报文签名验证失败");
			}
			catch (TrxException e)
			{
				throw e;
			}
			catch (Exception e)
			{
				throw new TrxException("1302", "网上支付平台的响应报文签名验证失败 - " + e.Message);
			}
		}

		//验证队列交易结果.xml
		//解析队列交易异步返回通知信息
		public static XMLDocument verifyNotifyResult(XMLDocument aMessage)
		{
			//装载配置文件
			bundle();
			//取得签名结果中的内容
			XMLDocument tMessage = aMessage.getValue("Message");
			//取得报文时确定存在
			if (tMessage == null)
				throw new TrxException("1301", "网上支付平台的响应报文不完整", "无[Message]段！");
			//取得签名算法
			string tSignatureAlgorithm = aMessage.getValueNoNull("Signature-Algorithm");
			//确定存在
			if (tSignatureAlgorithm == null)
				throw new TrxException("1301", "网上支付平台的响应报文不完整", "无[Signature-Algorithm]段！");
			//取得签名结果
			string tSignatureStr = aMessage.getValueNoNull("Signature");
			//取得报文时确定存在
			if (tSignatureStr == null)
				throw new TrxException("1301", "网上支付平台的响应报文不完整", "无[Signature]段！");
			//以Base64解码签名
			byte[] tSignature = Convert.FromBase64String(tSignatureStr);

			// Same checks as verifySign, but over an XMLDocument: the signed content is the
			// Message element's ToString text, and the algorithm value is only checked for
			// presence.
			try
			{
				RSACryptoServiceProvider tTrustpayRSA = (RSACryptoServiceProvider)TrustpayCertificate.PublicKey.Key;
				HashAlgorithm tSHA1 = new SHA1CryptoServiceProvider();

				//用TrustPay公钥验证签名
				bool result = tTrustpayRSA.VerifyData(Encoding.GetEncoding("gb2312").GetBytes(tMessage.ToString()), tSHA1, tSignature);

				if (!result)
					throw new TrxException("1302", "网上支付平台的响应报文签名验证失败");
				
			}
			catch (TrxException e)
			{
				throw e;
			}
			catch (Exception e)
			{
				throw new TrxException("1302", "网上支付平台的响应报文签名验证失败 - " + e.Message);
			}
			// Returns only the inner Message element, and only after its signature has verified,
			// so callers read the notification content from it.
			return tMessage;

		}

		//签名交易报文 .xml
		public static string signXMLMessage(int aMerchantNo, string aMessage)
		{
			//装载配置文件
			bundle();

			string tRetMessage = null;
			//根据多种不同的密钥储存媒体类型(不同实行类别)决定签名方式

			try
			{
				string tKeyStoreType = KeyStoreType;

				if (tKeyStoreType.Equals(KEY_STORE_TYPE_FILE))
				{
					// Same dispatch as signMessage; only the envelope format differs.
					tRetMessage = fileSignXMLMessage(aMerchantNo, aMessage);
				}
				else if (tKeyStoreType.Equals(KEY_STORE_TYPE_SIGN_SERVER))
				{
					tRetMessage = signServerSignXMLMessage(aMessage);
				}
			}
			catch (TrxException e)
			{
				throw e;
			}
			catch (Exception e)
			{
				throw new TrxException("1102", "签名交易报文时发生错误 - " + e.Message);
			}

			return tRetMessage;
		}
		// 使用文件方式签署报文
		private static string fileSignXMLMessage(int aMerchantNo, string aMessage)
		{
			RSACryptoServiceProvider tMerchantKey = MerchantKey(aMerchantNo);
			//先进行SHA1签
			SHA1Managed tSHA1Managed = new SHA1Managed();
			// Same hashing as the JSON path: SHA-1 over the UTF-8 bytes of the message as given.
			byte[] tSHA1Hash = tSHA1Managed.ComputeHash(Encoding.UTF8.GetBytes(aMessage.ToString()));
			//再用商户私钥签
			byte[] tSignature = tMerchantKey.SignHash(tSHA1Hash, iSHA1OID);

			//以Base64为编码方式
			Base64 tBase64 = new Base64();
			string tSignStr = tBase64.encode(tSignature);

			// Returns three sibling elements with no enclosing root, e.g.
			// <Message>...</Message><Signature-Algorithm>SHA1withRSA</Signature-Algorithm><Signature>...</Signature>.
			// aMessage is inserted unescaped, so it must already be XML content.
			return "<Message>" + aMessage.ToString() + "</Message>" +
					"<Signature-Algorithm>" + SIGNATURE_ALGORITHM + "</Signature-Algorithm>" +
					"<Signature>" + tSignStr + "</Signature>";
		}
		//签名服务器.xml
		//签名服务器方式签署报文
		private static string signServerSignXMLMessage(string aMessage)
		{
			string tResponse = "";

			Socket tSocket = null;

			//签名服务器的IP
			string tSignServerIP = getParameterByName("SignServerIP");
			//签名服务器的端口
			int tPort = int.Parse(getParameterByName("SignServerPort"));

			//签名服务器密码
			string tPassword = getParameterByName("SignServerPassword");
			// Same socket exchange as signServerSignMessage; only the wrapping of the result
			// differs.
			try
			{
				//创建一个逻辑远程端点
				IPEndPoint tRemoteEndPoint = new IPEndPoint(Dns.Resolve(tSignServerIP).AddressList[0], tPort);

				tSocket = new Socket(tRemoteEndPoint.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
				//发送超时时限(10秒)
				tSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.SendTimeout, 10000);

				//连线到远程服务器
				tSocket.Connect(tRemoteEndPoint);

				//以Base64为编码方式
				Base64 tBase64 = new Base64();
				string tDataStr = tBase64.encode(Encoding.UTF8.GetBytes(aMessage.ToString()));

				string tSignReqStr = "<SignReq><Password>" + tPassword +
					"</Password><Signature-Algorithm>" + SIGNATURE_ALGORITHM +
					"</Signature-Algorithm><Data>" +
					tDataStr + "</Data></SignReq>\n";

				tSocket.Send(Encoding.ASCII.GetBytes(tSignReqStr));

				//宣告2048个元素的Byte数组
				Byte[] tReceiveMessage = new Byte[2048];

				//对服务器设定下，控制返回长度
				int tResponseBytesLength = tSocket.Receive(tReceiveMessage);

				String tReceiverResponse = Encoding.ASCII.GetString(tReceiveMessage, 0, tResponseBytesLength);
				XMLDocument tReceiverDoc = new XMLDocument(tReceiverResponse);
				//处理tResponse
				String tSignedStr = "";
				// RC "0" takes the server's Signature text as-is; any other code is raised as
				// 1104.
				if (tReceiverDoc.getValueNoNull("RC").Equals("0"))//成功
					tSignedStr = tReceiverDoc.getValueNoNull("Signature");
				else//签名出错
					throw new TrxException("1104", "签名服务器返回签名错误",
											  "错误代码[" + tReceiverDoc.getValueNoNull("RC") +
											  "]");

				// Matches the element layout of fileSignXMLMessage.
				tResponse = "<Message>" + aMessage.ToString() + "</Message>" +
													"<Signature-Algorithm>" + SIGNATURE_ALGORITHM + "</Signature-Algorithm>" +
													"<Signature>" + tSignedStr + "</Signature>";
			}
			catch (TrxException e)
			{
				//交易流项目需要取得确切的错误信息
				throw e;
			}
			catch (Exception e)
			{
				// Network and parsing failures become code 1103, with the stack trace as the
				// detail.
				throw new TrxException("1103", "无法连线签名服务器", e.StackTrace);
			}
			finally
			{
				if (tSocket != null)
					tSocket.Close();
			}
			return tResponse;
		}
	} //ENDOF

}
