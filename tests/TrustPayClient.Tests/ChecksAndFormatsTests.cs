/*
 * Pins down the static checks in DataVerifier, HiCalendar's format codes, DoubleUtil's two-decimal
 * rounding, IniFileParser on a temporary file, and the status names of the two batch query
 * requests. Accepted and refused inputs sit side by side, so each pair marks where a rule's edge
 * lies.
 */
using System;
using System.IO;
using com.solmeren.trustpay.client.ebus;
using Xunit;
using static com.solmeren.trustpay.client.tests.TrustPayTestSupport;

namespace com.solmeren.trustpay.client.tests
{
	//检查与格式
	public class ChecksAndFormatsTests
	{
		[Fact]
		public void DatesAndTimes()
		{
			// Dates need a four-digit year, slashes, a month no higher than 12 and digits only.
			// isValidDateNew takes the dashed form instead, and hours stop at 23.
			Assert.True(DataVerifier.isValidDate("2026/12/13"));
			Assert.False(DataVerifier.isValidDate("2026-12-13"));
			Assert.False(DataVerifier.isValidDate("2026/13/01"));
			Assert.False(DataVerifier.isValidDate("2026/1x/01"));
			Assert.True(DataVerifier.isValidDateNew("2026-12-13"));
			Assert.False(DataVerifier.isValidDateNew("2026/12/13"));
			Assert.True(DataVerifier.isValidTime("23:59:59"));
			Assert.False(DataVerifier.isValidTime("24:00:00"));
			Assert.False(DataVerifier.isValidTime("12-00-00"));
		}

		[Fact]
		public void EightDigitDatesKnowMonthsAndLeapYears()
		{
			// Leap years follow the 400-year rule: 2024 and 2000 keep their leap day, while 1900
			// and 2023 have none. April stops at 30 days, and exactly eight digits are needed.
			Assert.True(DataVerifier.isValidDate8("20240229"));
			Assert.True(DataVerifier.isValidDate8("20000229"));
			Assert.False(DataVerifier.isValidDate8("19000229"));
			Assert.False(DataVerifier.isValidDate8("20230229"));
			Assert.False(DataVerifier.isValidDate8("20260431"));
			Assert.True(DataVerifier.isValidDate8("20260531"));
			Assert.False(DataVerifier.isValidDate8("2026053"));
			Assert.False(DataVerifier.isValidDate8("2026ab31"));
		}

		[Fact]
		public void AmountsAndTheirDecimals()
		{
			// The second argument is the most decimals allowed, so 12.345 has three and fails with
			// 2. A zero amount and a negative decimal count are refused.
			Assert.True(DataVerifier.isValidAmount(12.34m, 2));
			Assert.False(DataVerifier.isValidAmount(12.345m, 2));
			Assert.True(DataVerifier.isValidAmount(12m, 0));
			Assert.False(DataVerifier.isValidAmount(1.5m, 0));
			Assert.False(DataVerifier.isValidAmount(0m, 2));
			Assert.False(DataVerifier.isValidAmount(1m, -1));
		}

		[Fact]
		public void UrlsCertificatesCardsAndStrings()
		{
			Assert.True(DataVerifier.isValidURL("https://127.0.0.1/a"));
			Assert.False(DataVerifier.isValidURL("ftp://127.0.0.1/a"));
			Assert.False(DataVerifier.isValidURL("http://" + new string('a', 194)));
			Assert.True(DataVerifier.isValidCertificate("I", "110101199001011234"));
			Assert.False(DataVerifier.isValidCertificate("I", "1101011990010112"));
			Assert.True(DataVerifier.isValidCertificate("P", "E1234"));
			Assert.False(DataVerifier.isValidCertificate("IP", "E1234"));
			Assert.False(DataVerifier.isValidCertificate("P", ""));
			// Card numbers of 19 digits pass; 21 digits or a letter fail.
			Assert.True(DataVerifier.isValidBankCardNo("6228480000000000000"));
			Assert.False(DataVerifier.isValidBankCardNo("622848000000000000000"));
			Assert.False(DataVerifier.isValidBankCardNo("62284800a"));
			// isValid wants digits and nothing empty. IsNumAndEnCh refuses a dash and finds five
			// characters too short where six pass. isValidString accepts a single space and
			// refuses null.
			Assert.True(DataVerifier.isValid("0123"));
			Assert.False(DataVerifier.isValid("12a"));
			Assert.False(DataVerifier.isValid(""));
			Assert.True(DataVerifier.IsNumAndEnCh("abc123"));
			Assert.False(DataVerifier.IsNumAndEnCh("abc12"));
			Assert.False(DataVerifier.IsNumAndEnCh("abc-123"));
			Assert.True(DataVerifier.isValidString("abc", 3));
			Assert.False(DataVerifier.isValidString("abcd", 3));
			Assert.True(DataVerifier.isValidString(" "));
			Assert.False(DataVerifier.isValidString(null));
		}

		/// <summary>
		/// Sets HiCalendar's own iDateTime field, so the formats below read a fixed moment rather
		/// than the clock.
		/// </summary>
		private class FixedCalendar : HiCalendar
		{
			public FixedCalendar(DateTime aDateTime)
			{
				iDateTime = aDateTime;
			}
		}

		[Fact]
		public void HiCalendarFormats()
		{
			HiCalendar tCalendar = new FixedCalendar(new DateTime(2024, 3, 5, 14, 7, 9));
			Assert.Equal("2024/03/05-14:07:09", tCalendar.toString("%Y/%m/%d-%H:%M:%S"));
			Assert.Equal("Mar March 02", tCalendar.toString("%b %B %I"));
			Assert.Equal("03/05/24 14:07:09|03/05/24 14:07:09", tCalendar.toString("%c|%x %X"));
			// %Lb and %LB give the month in Chinese numerals, %Ly gives 113 for 2024, and %LY adds
			// 年.
			Assert.Equal("三 三月 113 113年", tCalendar.toString("%Lb %LB %Ly %LY"));
			// %% gives one %, an unknown code such as %q stays as written, and a lone trailing %
			// is kept.
			Assert.Equal("%q%", tCalendar.toString("%%%q%"));
		}

		[Fact]
		public void DoubleUtilRoundsToTwoDecimals()
		{
			// equal compares after rounding to two decimals. 1.004 becomes 1.00 and matches 1.0,
			// while 1.01 does not; 1.236 rounds up to 1.24.
			Assert.True(DoubleUtil.equal(1.004, 1.0));
			Assert.False(DoubleUtil.equal(1.01, 1.0));
			Assert.Equal(1.24, DoubleUtil.getFormatDouble(1.236));
			Assert.Equal("2.00", DoubleUtil.getFormatDoubletostring(2));
		}

		[Fact]
		public void IniFileParserReadsAnIniFile()
		{
			string tFile = TempPath(".ini");
			// Lines starting with # or ; are comments, and the indented line is not read as a key,
			// so four of the five entries count. A trailing # or ; note is cut off, surrounding
			// quotes are removed, and + stays.
			File.WriteAllText(tFile, "# comment\n; comment\n Indented=1\nTrustPayServerName=127.0.0.1 # note\nMerchantCertPassword=\"a b\"\nEnableLog=true;x\nSignServerPassword=a+b\n");
			IniFileParser tParser = new IniFileParser(tFile);
			Assert.Equal(4, tParser.numberOfElements());
			Assert.Equal("a+b", tParser.getValue("SignServerPassword"));
			Assert.Equal("127.0.0.1", tParser.getValue("TrustPayServerName"));
			Assert.Equal("a b", tParser.getValue("MerchantCertPassword"));
			Assert.Equal("true", tParser.getValue("EnableLog"));
			Assert.Null(tParser.getValue(" Indented"));
			// Tag order is not file order here: EnableLog, fourth in the file, is tag 0.
			Assert.Equal("EnableLog", tParser.getTag(0));
			// A missing file throws a plain Exception; Assert.Throws matches that exact type, not
			// a subtype.
			Assert.Throws<Exception>(() => new IniFileParser(tFile + ".missing"));
		}

		[Fact]
		public void BatchStatusNames()
		{
			// Both batch query classes give the same names for batch codes 0 to 5 and unknown for
			// 6. Detail codes X, 0, 1 and 2 have names, and 9 is unknown.
			AgentBatchPaymentQueryRequest tAgent = new AgentBatchPaymentQueryRequest();
			EntrustBatchPaymentQueryRequest tEntrust = new EntrustBatchPaymentQueryRequest();
			string[] tNames = { "批量待复核", "批量复核通过待发送", "批量复核被驳回", "批量等待处理", "批量提交成功", "批量提交失败", "未知状态" };
			for (int i = 0; i < tNames.Length; i++)
			{
				Assert.Equal(tNames[i], tAgent.getBatchSatusChinese(i.ToString()));
				Assert.Equal(tNames[i], tEntrust.getBatchSatusChinese(i.ToString()));
			}
			string[] tCodes = { "X", "0", "1", "2", "9" };
			string[] tDetails = { "未处理", "处理成功", "处理失败", "无回应", "未知状态" };
			for (int i = 0; i < tCodes.Length; i++)
			{
				Assert.Equal(tDetails[i], tAgent.getBatchDetailStatusChinese(tCodes[i]));
				Assert.Equal(tDetails[i], tEntrust.getBatchDetailStatusChinese(tCodes[i]));
			}
		}
	}
}
