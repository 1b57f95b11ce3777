/*
 * Collects log text in iLogBuffer through log and logNewLine, then hands the whole buffer out in
 * one piece from closeWriter. It goes either to a given stream encoded as gb2312 or to log4net
 * when MerchantConfig.IsLog is set. closeWriter does not clear the buffer.
 */
using System;
using System.Text;

namespace com.solmeren.trustpay.client
{
    //本类实现功能:
    //            ●日志文件的输出类
	public class LogWriter
	{
		internal StringBuilder iLogBuffer =  new StringBuilder();
        //本类使用说明:
        //            ●构造函数无参数
        public LogWriter()
        {
        }

        //closeWriter 关闭流,并将数据缓冲区内的数据全部写出去
        public virtual void closeWriter(System.IO.Stream aLogFile )
        {
			try
			{
				if(aLogFile!= null)
				{
					// Closing this writer also closes aLogFile; any write error is swallowed.
					System.IO.StreamWriter lStreamWriter = new System.IO.StreamWriter(aLogFile,Encoding.GetEncoding("gb2312"));
					lStreamWriter.AutoFlush = true;
					lStreamWriter.Write(iLogBuffer.ToString());
					lStreamWriter.Close();
				}
			}
			catch(System.Exception)
			{}
        }
        public virtual void closeWriter()
        {
        	try
        	{
				if(MerchantConfig.IsLog)
				{
					log4net.ILog logger = log4net.LogManager.GetLogger("LogWriter");
					// log4net is configured from the application configuration on each call, then
					// the buffer goes out as one Info entry.
					log4net.Config.XmlConfigurator.Configure();
					logger.Info(iLogBuffer.ToString());
				}
			}
			catch(System.Exception)
			{}
        }

        //本类使用说明: 带日期格式的日志输出
        //          ●在输出字符串前,自动添加一个日期,日期格式为yyyy/mm/dd-hh:mi:ss
    	public virtual void logNewLine(String aLogString)
        {
        	HiCalendar lCalendar = new HiCalendar();
        	String lTimeString = lCalendar.toString("%Y/%m/%d-%H:%M:%S ");
            try
            {
                iLogBuffer.Append("\n"+lTimeString);
                aLogString=aLogString.Replace("\r","");
				// Continuation lines are indented 20 spaces, the width of the "yyyy/mm/dd-hh:mi:ss
				// " prefix, so wrapped text lines up under the message.
				aLogString=aLogString.Replace("\n","\n                    ");
                iLogBuffer.Append(aLogString);
            }
            catch(System.Exception)
            {
            }
        }//end .logNewLine

        //本类使用说明: 不带日期格式的日志输出
        //          ●输出的字符串格式和本函数输入参数的字符串格式完全一致
        public virtual void log(String aLogString)
        {       
            // A null aLogString throws inside the try, and nothing is appended.
            try
            {
                aLogString=aLogString.Replace("\r","");
				aLogString=aLogString.Replace("\n","\n                    ");
                iLogBuffer.Append(aLogString);
            }
            catch(System.Exception)
            {
            }
        }//end .log
    }
}
