/*
 * Builds an UploadSubMerCertNew request that carries a certificate file as text. ReadFile loads
 * the file into filestring and dicRequest["SubMerCertFile"]. The public subMerNo and deviceId
 * fields are copied into dicRequest when RequestJSONMessage runs. checkRequest defers to isValid,
 * which accepts everything unless overridden. ZipFileToBase64String separately returns a zipped
 * Base64 copy of a file without touching the request.
 */
namespace com.solmeren.trustpay.client.ebus
{
	using JSON = com.solmeren.trustpay.client.JSON;
	using DataVerifier = com.solmeren.trustpay.client.DataVerifier;
	using TrxException = com.solmeren.trustpay.client.TrxException;
	using TrxRequest = com.solmeren.trustpay.client.TrxRequest;
	
	using System;
	using System.IO;
	using System.Text;
	using ICSharpCode.SharpZipLib.Zip;
	/// <summary>
	/// Certificate upload request. ReadFile, subMerNo and deviceId fill SubMerCertFile, SubMerNo and
	/// DeviceId in dicRequest.
	/// </summary>
	public class SubMerchantSubFile:TrxRequest
	{
		/// <summary>
		/// Assigning this field directly does not change the message. Only ReadFile copies its
		/// value into SubMerCertFile.
		/// </summary>
		public string filestring;
		public string fileName;
		public string subMerNo;
        public string deviceId;
		public System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<string, string>> dic { get; set; }
		public System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<string, string>> dicSplitAccInfo { get; set; }
		public System.Collections.Generic.Dictionary<string, string> dicOrder = null;
		public System.Collections.Generic.Dictionary<string, string> dicH5SceneInfo = null;
		public System.Collections.Generic.Dictionary<string, string> dicRequest = null;

        public SubMerchantSubFile ():base("EBUS")
        {			
			dicRequest = new System.Collections.Generic.Dictionary<string, string>();
			dicRequest["TrxType"] = "UploadSubMerCertNew";
			// Field initialisers have not been assigned by a caller yet, so SubMerNo,
			// SubMerCertFile and DeviceId start out null. ReadFile and the message take the
			// fields that the caller sets later.
			dicRequest["SubMerNo"] = subMerNo;
			dicRequest["SubMerCertFile"] = filestring;
			// File is sent with this fixed value on every request.
			dicRequest["File"] = "111";
            dicRequest["DeviceId"] = deviceId;
            dic = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<string, string>>();
			dicSplitAccInfo = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<string, string>>();
			dicH5SceneInfo = new System.Collections.Generic.Dictionary<string, string>();
        }

		/// <summary>
		/// Streams the file in 1 KB chunks into a single zip entry held in memory. The entry is
		/// named after the file without its directory.
		/// </summary>
		public string ZipFileToBase64String(string fileName)
		{
			using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read))
			{
				using (MemoryStream ms = new MemoryStream())
				{
					using (ZipOutputStream zipStream = new ZipOutputStream(ms))
					{
						ZipEntry zipEntry = new ZipEntry(Path.GetFileName(fileName));
						zipStream.PutNextEntry(zipEntry);

						byte[] buffer = new byte[1024];
						int bytesRead = 0;
						while ((bytesRead = fs.Read(buffer, 0, buffer.Length)) > 0)
						{
							zipStream.Write(buffer, 0, bytesRead);
						}

						zipStream.CloseEntry();
						// Finish writes the archive's closing records into ms. Because of this,
						// ms.ToArray below holds a complete zip even though zipStream has not yet
						// been disposed.
						zipStream.Finish();

						return Convert.ToBase64String(ms.ToArray());
					}
				}
			}
		}
		
		/// <summary> 交易请求包检查 </summary>
		protected internal override void  checkRequest()
		{
			string s = this.isValid();
			if (s.Length != 0)
				throw new TrxException("1101", "商户提交的交易资料不合法", "订单信息不合法！[" + s + "]");
		}
		
		/// <summary>
		/// Returning "" means valid. A subclass can return a reason, which checkRequest wraps in
		/// TrxException 1101.
		/// </summary>
		public virtual string isValid()
		{
			return "";
		}

		/// <summary>
		/// Loads the whole file as UTF-8 text into filestring and SubMerCertFile. A directory path
		/// is skipped without error.
		/// </summary>
		public void ReadFile(string FilePath)
		{
Console.WriteLine(FilePath);
			// A directory path returns early, leaving filestring and SubMerCertFile as they were.
			if (System.IO.Directory.Exists(FilePath))
			{
				return;
			}
			else
			{
				using (FileStream fs = new FileStream(FilePath, FileMode.Open))
				{
					// The file is read into one buffer sized from its length, then decoded as
					// UTF-8 straight into the request dictionary.
					byte[] b = new byte[(int)fs.Length];
					int r = fs.Read(b, 0, (int)fs.Length);
					filestring = Encoding.UTF8.GetString(b);
					dicRequest["SubMerCertFile"] = filestring;
					fs.Close();
				}
	
			}
		}
		
		protected internal override string RequestJSONMessage
		{
			get
			{
				try
				{
					// Null fields are skipped, so a value written straight into dicRequest
					// survives unless the field is also set. A field that is set always wins.
					if (subMerNo != null)
						dicRequest["SubMerNo"] = subMerNo;
					if (deviceId != null)
						dicRequest["DeviceId"] = deviceId;
					var objstr = JSON.WriteDictionary(dicRequest);
					// This brace closes the object written from dicRequest.
					objstr += "}";
					return objstr;
				}
				catch (System.Exception ex)
				{
					// Serialisation errors become TrxException 1304.
					throw new TrxException("1304", "解压缩交易记录时发生错误", ex.Message);
				}
			}
			
		}
	}
}
