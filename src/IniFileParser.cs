using System;
using System.IO;
using System.Collections;
using System.Text;

namespace com.solmeren.trustpay.client
{
    //本类实现功能:
    //            ●提供商户端配置文件读取的Parser类
    public class IniFileParser
    {
		private String iFileName;
		private System.Collections.SortedList iKeyValue;

        //本类使用说明:
        //            ●从指定的配置文件读取TrustPayClient配置

        //readValue读取ini配置文件构造方法
		public IniFileParser(String aFileName)
		{
			// The file is read at once, so a missing file fails the constructor. A null name
			// throws ArgumentNullException, which initial does not catch.
			iFileName 		= aFileName;
			iKeyValue 		= null;
			
			initial();
        }

        //本类使用说明:
        //            ●从应用程序配置(AppSettings)读取TrustPayClient配置
        public IniFileParser()
        {
            // Every key is always added even when the setting is absent, with a null value. So
            // numberOfElements is always 22, and getValue returns null for both unknown tags and
            // unset settings.
            iKeyValue = new SortedList();
           
            iKeyValue.Add("TrustPayConnectMethod", System.Configuration.ConfigurationSettings.AppSettings["TrustPayConnectMethod"]);
            iKeyValue.Add("TrustPayServerName", System.Configuration.ConfigurationSettings.AppSettings["TrustPayServerName"]);
            iKeyValue.Add("TrustPayServerPort", System.Configuration.ConfigurationSettings.AppSettings["TrustPayServerPort"]);
            iKeyValue.Add("TrustPayNewLine", System.Configuration.ConfigurationSettings.AppSettings["TrustPayNewLine"]);
            iKeyValue.Add("TrustPayTrxURL", System.Configuration.ConfigurationSettings.AppSettings["TrustPayTrxURL"]);
            iKeyValue.Add("ProxyPort", System.Configuration.ConfigurationSettings.AppSettings["ProxyPort"]);
            iKeyValue.Add("ProxyIP",System.Configuration.ConfigurationSettings.AppSettings["ProxyIP"]);
            iKeyValue.Add("TrustPayCertFile",System.Configuration.ConfigurationSettings.AppSettings["TrustPayCertFile"]);
            iKeyValue.Add("TrustStoreFile",System.Configuration.ConfigurationSettings.AppSettings["TrustStoreFile"]);
            iKeyValue.Add("TrustStorePassword",System.Configuration.ConfigurationSettings.AppSettings["TrustStorePassword"]);
            iKeyValue.Add("MerchantID",System.Configuration.ConfigurationSettings.AppSettings["MerchantID"]);
            iKeyValue.Add("EnableLog",System.Configuration.ConfigurationSettings.AppSettings["EnableLog"]);
            iKeyValue.Add("MerchantKeyStoreType",System.Configuration.ConfigurationSettings.AppSettings["MerchantKeyStoreType"]);
            iKeyValue.Add("MerchantCertFile",System.Configuration.ConfigurationSettings.AppSettings["MerchantCertFile"]);
            iKeyValue.Add("MerchantCertPassword",System.Configuration.ConfigurationSettings.AppSettings["MerchantCertPassword"]);
            iKeyValue.Add("SignServerIP",System.Configuration.ConfigurationSettings.AppSettings["SignServerIP"]);
            iKeyValue.Add("SignServerPort",System.Configuration.ConfigurationSettings.AppSettings["SignServerPort"]);
            iKeyValue.Add("SignServerPassword",System.Configuration.ConfigurationSettings.AppSettings["SignServerPassword"]);
            iKeyValue.Add("TrustPayIETrxURL",System.Configuration.ConfigurationSettings.AppSettings["TrustPayIETrxURL"]);
        	iKeyValue.Add("MerchantErrorURL",System.Configuration.ConfigurationSettings.AppSettings["MerchantErrorURL"]);
            iKeyValue.Add("TrustPayFileTrxURL",System.Configuration.ConfigurationSettings.AppSettings["TrustPayFileTrxURL"]);
            iKeyValue.Add("LogPath",System.Configuration.ConfigurationSettings.AppSettings["LogPath"]);
        }


        /// <summary>
        /// Only for file-based instances. After the parameterless constructor iFileName is null and
        /// StreamReader throws.
        /// </summary>
        public virtual void reload()
        {
            initial();
        }

		private void initial()
		{
			try
			{
	            //将定制参数的值放入iKeyValue中
	            StreamReader lFileInputStream 	= new StreamReader(iFileName); //创建文件读取流
	            // The first reader only supplies the stream; the text is decoded as UTF-8. Closing
	            // lReader closes that shared stream.
	            StreamReader lReader 			= new StreamReader(lFileInputStream.BaseStream  , System.Text.Encoding.UTF8); //创读取流
	            
	            // A fresh list per load means reload replaces all entries rather than merging.
	            iKeyValue = new SortedList();
	            string lLine = "";              //缓存读取到的一行字符
	            while((lLine=lReader.ReadLine())!=null)
	            {
	                // Lines starting with '#', ';' or a space are skipped, so an indented setting
	                // is ignored.
	                if(lLine.Length>0)
	                    if(lLine[0]!='#' && lLine[0] != ';' && lLine[0] != ' ')//排除一些注解
	                    {
	                        parsingLine(lLine);
	                    }//判断是否需要解析该行
	            }//end.while
	            lReader.Close();
			}
			catch(IOException)
			{
				throw new Exception("找不到配置文件！");
			}
		}

        //parsingLine 解析一个串
        private void parsingLine(String aLine)
        {
            // A line without '=', such as a section header, is skipped. The key is everything
            // before '=' untrimmed: "A = 1" gives key "A " and value "".
            int lEqual = aLine.IndexOf("="); //查找等号的位置
            if (lEqual < 0)
                return;
            int lBegin = lEqual+1;
            int lEnd = aLine.Length;
			// The value ends at the first '#', ';' or space. If a '"' comes first, it runs to the
			// last '"' without the quotes: K="a b" gives "a b"; without a closing '"', to the end.
			for(int i=lBegin ; i<lEnd ; i++)
			{
				if(aLine[i] == '#' || aLine[i] == ';' ||aLine[i] ==' ') //遇到注释标记
				{
					lEnd=i;
					break;
				}
				else if(aLine[i] == '"')
				{
					if (aLine.LastIndexOf("\"") > i)
						lEnd = aLine.LastIndexOf("\"");
					lBegin++;
					break;
				}
			}
            // A key seen twice makes SortedList.Add throw ArgumentException, which initial does
            // not catch.
            iKeyValue.Add(aLine.Substring(0,lEqual),aLine.Substring(lBegin,lEnd-lBegin));
        }//end parsingLine  

        //getValue 获得参数tag的值,若错误则返回null
        public virtual String getValue(String aTag)
        {
        	// Lookups use SortedList's default comparer and are case-sensitive.
        	if(!iKeyValue.Contains(aTag))
        		return null;
            return (String)iKeyValue.GetByIndex(iKeyValue.IndexOfKey(aTag));
        }//end.getValue

        public virtual int numberOfElements() //返回参数表的长度
        {
            return iKeyValue.Keys.Count;
        }

        /// <summary>
        /// Indexes follow sorted key order, not file order, from 0 to numberOfElements()-1; out of
        /// range throws.
        /// </summary>
        public virtual String getTag(int aIndex) //返回参数表tag的aIndex位置的元素
        {
            return (String)iKeyValue.GetKey(aIndex);
        }

        public virtual String getValue(int aIndex) //返回参数表第aIndex元素
        {
            return (String)iKeyValue.GetByIndex(aIndex);
        }
        
    //以下部分和正常功能无关,仅仅为测试使用

        //main方法是为了测试使用
        [STAThread]
        public static void Main(string[] arguments)
        {
            if(arguments.Length == 0)//测试程序，如果没有带参数串给程序，则直接返回
            {
                return;
            }
    
    		IniFileParser parser = new IniFileParser(arguments[0]);
            int i=0;
            while(i<parser.numberOfElements())
            {
                i++;
            }//end while!
        }//end main
    }
}
