/*
 * Builds an UploadSubMerCert request that carries a certificate file as text. ReadFile puts the
 * file into filestring and dicRequest["SubMerCertFile"], and the caller writes SubMerNo directly
 * into dicRequest. RequestJSONMessage serialises the dictionary exactly as it stands. checkRequest
 * throws only when the overridable isValid returns a reason.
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
	
	/// <summary>
	/// Certificate upload request. The caller sets SubMerCertFile, as for SubMerchantSubFile.
	/// </summary>
	public class SubMerchantSubPic:TrxRequest
	{
		/// <summary>
		/// Holds the text ReadFile last loaded. Changing this field afterwards does not reach the
		/// message.
		/// </summary>
		public string filestring;
		public System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<string, string>> dic { get; set; }
		public System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<string, string>> dicSplitAccInfo { get; set; }
		public System.Collections.Generic.Dictionary<string, string> dicOrder = null;
		public System.Collections.Generic.Dictionary<string, string> dicH5SceneInfo = null;
		public System.Collections.Generic.Dictionary<string, string> dicRequest = null;
		
		public SubMerchantSubPic ():base("EBUS")
		{
			dicRequest = new System.Collections.Generic.Dictionary<string, string>();
			dicRequest["TrxType"] = "UploadSubMerCert";
			// No field is copied in at send time, so SubMerNo stays empty unless it is written
			// into dicRequest.
			dicRequest["SubMerNo"] = "";
			// filestring is still null here; ReadFile sets SubMerCertFile to the file's text.
			dicRequest["SubMerCertFile"] = filestring;
			dicRequest["File"] = "111";
			dic = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<string, string>>();
			dicSplitAccInfo = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<string, string>>();
			dicH5SceneInfo = new System.Collections.Generic.Dictionary<string, string>();
		}
		
		/// <summary> 交易请求包检查 </summary>
		protected internal override void  checkRequest()
		{
			// A non-empty reason from isValid becomes TrxException 1101, with the reason in
			// brackets.
			string s = this.isValid();
			if (s.Length != 0)
				throw new TrxException("1101", "商户提交的交易资料不合法", "订单信息不合法！[" + s + "]");
		}
		
		/// <summary>
		/// Returning "" means valid. The method is virtual so subclasses can add checks.
		/// </summary>
		public virtual string isValid()
		{
			return "";
		}

		/// <summary>
		/// Reads the whole file as UTF-8 text into filestring and SubMerCertFile. A directory path
		/// leaves filestring unchanged, and a missing file throws from FileStream.
		/// </summary>
		public void ReadFile(string FilePath)
		{
Console.WriteLine(FilePath);
			if (System.IO.Directory.Exists(FilePath))
			{
				return;
			}
			else
			{
				using (FileStream fs = new FileStream(FilePath, FileMode.Open))
				{
					// The whole file goes into one buffer sized from its length and is decoded as
					// UTF-8.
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
					// dicRequest is sent exactly as it stands, with no fields merged in.
					var objstr = JSON.WriteDictionary(dicRequest);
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
