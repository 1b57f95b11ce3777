/*
 * Builds the QueryFileRegister request from dicRequest, whose BatchDate, BatchNo and ZIP entries
 * start empty for the caller to fill. checkRequest defers to the virtual isValid, which reports
 * nothing here, so any values pass unless a derived class overrides it. ReadFile stores file text
 * in filestring and ZipFileToBase64String returns a Base64 zip to the caller; neither writes into
 * dicRequest, so anything meant for the request must be put into dicRequest before
 * RequestJSONMessage serializes it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.IO.Compression;
using com.solmeren.trustpay.client;
using com.solmeren.trustpay.client.ebus;
using ICSharpCode.SharpZipLib.Zip;
namespace com.solmeren.trustpay.client.ebus
{
    public class MerchantQueryFileRegister : TrxRequest
    {
       public Dictionary<int, Dictionary<string, string>> dic { get; set; }
       public Dictionary<int, Dictionary<string, string>> dicSplitAccInfo { get; set; }
       public Dictionary<string, string> dicOrder = null;
       public Dictionary<string, string> dicH5SceneInfo = null;
       public Dictionary<string, string> dicRequest = null;
       public string filestring = null;
       public string fileName = null;
       public string subMerNo = null;
       public MerchantQueryFileRegister()
           : base("EBUS")
       {
           dicRequest = new Dictionary<string, string>
          {
              {"TrxType","QueryFileRegister"},
              {"BatchDate",""},
              {"BatchNo",""},
              {"ZIP",""}
           };
           dic = new Dictionary<Int32, Dictionary<string, String>>();
           dicSplitAccInfo = new Dictionary<Int32, Dictionary<string, String>>();
           dicH5SceneInfo = new Dictionary<string, string>();
       }
       //压缩文件
        public string ZipFileToBase64String(string fileName)
        {
            // Read-only open; a missing file throws before the zip stream exists.
            using (Stream fs = new FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read))
            {
                using (MemoryStream memoryStream = new MemoryStream())
                {
                    using (ZipOutputStream zipOut = new ZipOutputStream(memoryStream))
                    {
                        // The entry is named by the bare file name, without its directory.
                        ZipEntry entry = new ZipEntry(Path.GetFileName(fileName));
                        zipOut.PutNextEntry(entry);

                        byte[] buffer = new byte[1024];
                        int byteCount = 0;
                        while ((byteCount = fs.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            zipOut.Write(buffer, 0, byteCount);
                        }
                        zipOut.CloseEntry();
                        // Finish completes the archive, central directory included, and must
                        // precede ToArray so the returned Base64 covers a whole zip.
                        zipOut.Finish();

                        return System.Convert.ToBase64String(memoryStream.ToArray());
                    }
                }
            }
        }
       //检查请求信息的合法性
       //订单信息合法性的检查
       protected internal override void checkRequest()
       {
           String sinvalid = isValid();
           if (sinvalid.Length > 0)
               throw new TrxException("1101",
                   "商户提交的交易资料不合法",
                   "订单信息不合法！[" + sinvalid + "]");
       }
       /// <summary>
       /// An empty string means valid; a derived class returns a reason text to make checkRequest
       /// throw code 1101.
       /// </summary>
       public virtual String isValid()
       {
               return "";
       }
       //处理csv文件
       public void ReadFile(string FilePath)
       {
           // Directories are skipped with no error; other paths go to FileStream, which throws if
           // the file does not exist.
           System.Console.WriteLine(FilePath);
           //判断目录是否存在
           if (!Directory.Exists(FilePath))
           {
               //以读的形式打开文件
               FileStream fs = new FileStream(FilePath, FileMode.Open);
               //读取文本信息
               Byte[] by = new Byte[(int)fs.Length];
               int result = fs.Read(by, 0, (int)fs.Length);
               // The bytes are decoded as UTF-8 into filestring only.
               filestring = Encoding.UTF8.GetString(by);
               fs.Close();
           }
       }
       protected internal override String RequestJSONMessage
       {
           get
           {
               try
               {
                   // Failures while serializing come back as TrxException 1304.
                   String sbJSON = JSON.WriteDictionary(dicRequest);
                   sbJSON = sbJSON + "}";
                   return sbJSON;
               }
               catch (Exception e)
               {
                   throw new TrxException("1304", "解压缩交易记录时发生错误", e.Message);
               }
           }
       }
    }
}
