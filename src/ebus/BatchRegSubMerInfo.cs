/*
 * Builds the request for batch registration of sub-merchant relationship bindings. ReadFile loads
 * a file's UTF-8 text into the SubMerInfoFile entry of dicRequest, and RequestJSONMessage
 * serializes that map together with the fixed TrxType. checkRequest defers to the virtual isValid,
 * which reports nothing here, so a derived class decides what is rejected. ZipFileToBase64String
 * packs a file into a one-entry zip and returns it as Base64 to the caller, leaving dicRequest as
 * it is.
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
//会员信息管理—关系绑定批量备案接口
namespace com.solmeren.trustpay.client.ebus
{
    public class BatchRegSubMerInfo : TrxRequest
    {
       public Dictionary<int, Dictionary<string, string>> dic { get; set; }
       public Dictionary<int, Dictionary<string, string>> dicSplitAccInfo { get; set; }
       public Dictionary<string, string> dicOrder = null;
       public Dictionary<string, string> dicH5SceneInfo = null;
       public Dictionary<string, string> dicRequest = null;
       public string filestring = null;
       public string fileName = null;
       public string subMerNo = null;
       public BatchRegSubMerInfo()
           : base("EBUS")
       {
           // The SubMerInfoFile entry starts out null; ReadFile sets it to the file's text.
           dicRequest = new Dictionary<string, string>
          {
              {"TrxType","BatchRegSubMerInfo"},
              {"SubMerInfoFile",filestring}
           };
           dic = new Dictionary<Int32, Dictionary<string, String>>();
           dicSplitAccInfo = new Dictionary<Int32, Dictionary<string, String>>();
           dicH5SceneInfo = new Dictionary<string, string>();
       }
       //压缩文件
        public string ZipFileToBase64String(string fileName)
        {
            // The file is opened read-only and must exist; a missing path throws from FileStream
            // before any zip bytes are written.
            using (Stream fs = new FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read))
            {
                using (MemoryStream memoryStream = new MemoryStream())
                {
                    using (ZipOutputStream zipOut = new ZipOutputStream(memoryStream))
                    {
                        // Path.GetFileName drops the directory, so a file at C:\data\list.csv is
                        // stored in the archive as list.csv.
                        ZipEntry entry = new ZipEntry(Path.GetFileName(fileName));
                        zipOut.PutNextEntry(entry);

                        byte[] buffer = new byte[1024];
                        int byteCount = 0;
                        while ((byteCount = fs.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            zipOut.Write(buffer, 0, byteCount);
                        }
                        zipOut.CloseEntry();
                        // Finish writes the archive's central directory; it has to run before
                        // memoryStream.ToArray, or the Base64 text would hold an incomplete
                        // archive.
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
       /// Returns an empty string, meaning no problem found; an override that returns a reason text
       /// makes checkRequest wrap it in a 1101 TrxException.
       /// </summary>
       public virtual String isValid()
       {
               return "";
       }
       //处理csv文件
       public void ReadFile(string FilePath)
       {
           // After printing the path to the console, a path naming a directory is skipped with no
           // error, leaving filestring and SubMerInfoFile as they were; a nonexistent path is not
           // a directory, so it reaches the FileStream constructor, which throws.
           System.Console.WriteLine(FilePath);
           //判断目录是否存在
           if (!Directory.Exists(FilePath))
           {
               //以读的形式打开文件
               FileStream fs = new FileStream(FilePath, FileMode.Open);
               //读取文本信息
               Byte[] by = new Byte[(int)fs.Length];
               int result = fs.Read(by, 0, (int)fs.Length);
               filestring = Encoding.UTF8.GetString(by);
               // Writing the entry here is what puts the file text into the serialized request.
               dicRequest["SubMerInfoFile"] = filestring;
               fs.Close();
           }
       }
       protected internal override String RequestJSONMessage
       {
           get
           {
               try
               {
                   // Any serializer failure is rethrown as TrxException code 1304 with the
                   // original message as detail.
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
