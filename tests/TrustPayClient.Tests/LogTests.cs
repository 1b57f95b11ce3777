/*
 * Logs through LogWriter into the file that MerchantConfig.getTrxLogFile names, then reads it back
 * as gb2312. The name is the prefix, a dot, today's yyyyMMdd and .log; a folder that can't be
 * written gives TrxException 1004.
 */
using System;
using System.IO;
using System.Text;
using Xunit;
using static com.solmeren.trustpay.client.tests.TrustPayTestSupport;

namespace com.solmeren.trustpay.client.tests
{
	//交易日志
	public class LogTests
	{
		[Fact]
		public void GetTrxLogFileAndCloseWriterWriteGb2312UnderLogPath()
		{
			string tName = "TrxLog-" + Guid.NewGuid().ToString("N");
			LogWriter tWriter = new LogWriter();
			tWriter.logNewLine("第一行\r\n第二行");
			tWriter.log("续");
			tWriter.closeWriter(MerchantConfig.getTrxLogFile(tName));
			string tText = File.ReadAllText(Path.Combine(".", tName + "." + DateTime.Now.ToString("yyyyMMdd") + ".log"), Encoding.GetEncoding("gb2312"));
			// An entry starts with a newline, then a 19-character timestamp and a space, so a line
			// break in the text is followed by 20 spaces; log appends without a new line.
			Assert.Matches("^\n\\d{4}/\\d\\d/\\d\\d-\\d\\d:\\d\\d:\\d\\d 第一行\n {20}第二行续$", tText);
		}

		[Fact]
		public void AnUnwritableLogPathGives1004()
		{
			Assert.Equal("1004", RunIsolated(OpenLog, "LogPath=no/such/folder"));
		}

		private static void OpenLog()
		{
			try
			{
				MerchantConfig.getTrxLogFile();
				SetResult("opened");
			}
			catch (TrxException e)
			{
				SetResult(e.Code);
			}
		}
	}
}
