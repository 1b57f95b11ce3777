/*
 * Round-trip tests for Base64-wrapped zip data. They cover files and texts through TZipHelper, and
 * unzipping into a folder while an entry that climbs out of it is refused. They also cover the zip
 * and file-reading helpers on SubMerchantSubFile and the gzip decompression on GetReceiptRequest.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Text;
using com.solmeren.trustpay.client.ebus;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;
using static com.solmeren.trustpay.client.tests.TrustPayTestSupport;

namespace com.solmeren.trustpay.client.tests
{
	//压缩与Base64
	public class ZipTests
	{
		private static string NewFolder()
		{
			string tFolder = TempPath("");
			Directory.CreateDirectory(tFolder);
			return tFolder;
		}

		[Fact]
		public void FilesAndTextsMakeTheRoundTrip()
		{
			string tFolder = NewFolder();
			string tFile = Path.Combine(tFolder, "batch.txt");
			File.WriteAllText(tFile, "二级商户,1,2");
			string tUnzipped = Path.Combine(tFolder, "out.txt");
			TZipHelper.UnzipFileFromBase64String(TZipHelper.ZipFileToBase64String(tFile), tUnzipped);
			Assert.Equal("二级商户,1,2", File.ReadAllText(tUnzipped));
			Assert.Equal("订单 1", TZipHelper.UnzipTextFromBase64String(TZipHelper.ZipTextToBase64String("订单 1")));
		}

		[Fact]
		public void UnzipsIntoAFolderButNotOutOfIt()
		{
			string tSource = Path.Combine(NewFolder(), "a.txt");
			File.WriteAllText(tSource, "abc");
			// The trailing backslash marks the target as a folder, so the entry is written under
			// its own name "a.txt" inside it.
			string tFolder = NewFolder() + "\\";
			TZipHelper.UnzipFileFromBase64String(TZipHelper.ZipFileToBase64String(tSource), tFolder);
			Assert.Equal("abc", File.ReadAllText(tFolder + "a.txt"));
			using (MemoryStream tZip = new MemoryStream())
			{
				using (ZipOutputStream tStream = new ZipOutputStream(tZip))
				{
					// This entry name goes up two levels from "a", ending outside the target
					// folder, and unzipping it must throw InvalidDataException.
					tStream.PutNextEntry(new ZipEntry("a/../../evil.txt"));
					tStream.Write(new byte[] { 1 }, 0, 1);
				}
				Assert.Throws<InvalidDataException>(() => TZipHelper.UnzipFileFromBase64String(Convert.ToBase64String(tZip.ToArray()), tFolder));
			}
		}

		[Fact]
		public void ARequestZipsAFileAndReadsAText()
		{
			string tFolder = NewFolder();
			string tFile = Path.Combine(tFolder, "cert.txt");
			File.WriteAllText(tFile, "证书内容");
			SubMerchantSubFile tRequest = new SubMerchantSubFile();
			TZipHelper.UnzipFileFromBase64String(tRequest.ZipFileToBase64String(tFile), tFile + ".out");
			Assert.Equal("证书内容", File.ReadAllText(tFile + ".out"));
			// Passing a folder instead of a file leaves filestring null.
			tRequest.ReadFile(tFolder);
			Assert.Null(tRequest.filestring);
			tRequest.ReadFile(tFile);
			Assert.Equal("证书内容", tRequest.filestring);
		}

		[Fact]
		public void DecompressesAGzipReceipt()
		{
			MemoryStream tGzip = new MemoryStream();
			// The gzip stream is disposed before ToArray so that all compressed data has been
			// written to the memory stream.
			using (GZipStream tStream = new GZipStream(tGzip, CompressionMode.Compress))
			{
				byte[] tReceipt = Encoding.UTF8.GetBytes("回单 ON1");
				tStream.Write(tReceipt, 0, tReceipt.Length);
			}
			byte[] tBytes = new GetReceiptRequest().DecompressFromBase64String(Convert.ToBase64String(tGzip.ToArray()));
			Assert.Equal("回单 ON1", Encoding.UTF8.GetString(tBytes));
		}
	}
}
