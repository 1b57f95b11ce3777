/*
 * Builds an EBUS FileRegister request that carries text from a file. ReadFile reads a whole file
 * as UTF-8, so it has to run before RequestJSONMessage for the content to be sent.
 * ZipFileToBase64String separately turns a file into the Base64 form of a one-entry ZIP archive
 * and returns it without storing it in any field. Validation goes through the virtual isValid,
 * which returns an empty string here, and RequestJSONMessage writes dicRequest followed by a
 * closing brace.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using ICSharpCode.SharpZipLib.Zip;

namespace com.solmeren.trustpay.client.ebus
{
    /// <summary>
    /// File upload request; ReadFile puts the file's text into FileContent.
    /// </summary>
    public class MerchantFileRegister : TrxRequest
    {
        public string filestring;

        /// <summary>
        /// 文件名称
        /// </summary>
        public string fileName;
        /// <summary>
        /// 二级商户号
        /// </summary>
        public string subMerNo;
        //交易请求
        public Dictionary<int, Dictionary<string, string>> dic { get; set; }
        public Dictionary<int, Dictionary<string, string>> dicSplitAccInfo { get; set; }
        //订单信息
        public Dictionary<string, string> dicOrder = null;
        //H5交易场景信息
        public Dictionary<string, string> dicH5SceneInfo = null;

        //交易请求信息
        public Dictionary<string, string> dicRequest = null;

        /// <summary>
        /// FileContent is seeded with filestring as it is at construction time, before any ReadFile
        /// call, so the entry holds null until ReadFile overwrites it.
        /// </summary>
        public MerchantFileRegister()
            : base("EBUS")
        {

            //交易请求信息
            dicRequest = new Dictionary<string, string>
            {
                { "TrxType","FileRegister"},
                { "BatchDate",""},
                { "BatchNo",""},
                { "FileContent",filestring}
            };
            dic = new Dictionary<int, Dictionary<string, string>>();
            dicSplitAccInfo = new Dictionary<int, Dictionary<string, string>>();

            dicH5SceneInfo = new Dictionary<string, string>(); 
        }
        /// <summary>
        /// 压缩文件成ZIP后转为BASE64字符串
        /// </summary>
        /// <param name="fileName">文件名称</param>
        public string ZipFileToBase64String(string fileName)
        {
       
            using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    using (ZipOutputStream s = new ZipOutputStream(ms))
                    {
                        // The entry is named after the file name alone, without its directory, so
                        // the archive holds a single top-level file.
                        ZipEntry entry = new ZipEntry(Path.GetFileName(fileName));
           
                        s.PutNextEntry(entry);

                        byte[] buffer = new byte[1024];
                        int size = 0;
                        // Copies in 1 KB chunks until Read returns 0, writing only the bytes
                        // actually read on each pass.
                        while ((size = fs.Read(buffer, 0, buffer.Length)) > 0)
                    
                        {
                            s.Write(buffer, 0, size);
                        }
                        s.CloseEntry();
                        // Finish writes the ZIP central directory into the memory stream, so
                        // ToArray must come after it to yield a complete archive.
                        s.Finish();
                        return Convert.ToBase64String(ms.ToArray());
                    }
                }
            }
        }

        protected internal override void checkRequest()
        {
            string sMsg = isValid();//isValid()方法为虚方法 子类可继承重写 覆盖父类方法      
            if (sMsg.Length != 0)
                throw new TrxException("1101", "商户提交的交易资料不合法", "订单信息不合法！[" + sMsg + "]");
        }

        virtual public string isValid()
        {
            return "";
        }

        /// <summary>
        /// 读取文件
        /// </summary>
        /// <param name="FilePath">文件路径</param>
        public void ReadFile(string FilePath)
        {
            Console.WriteLine(FilePath);

            // A path naming a directory is ignored and leaves filestring and FileContent
            // unchanged.
            if (Directory.Exists(FilePath))
            {
         
            }
            else
            {
                FileStream fs = new FileStream(FilePath, FileMode.Open);
                // The buffer is sized from the file length and filled by one Read call; the text
                // is then decoded as UTF-8.
                byte[] byData = new byte[(int)fs.Length];
                int i = fs.Read(byData, 0, (int)fs.Length);


                filestring = UTF8Encoding.UTF8.GetString(byData);
                dicRequest["FileContent"] = filestring;
                fs.Close();
            }
        }

        protected internal override string RequestJSONMessage
        {
            get
            {
                try
                {

                    string sRequestJSON = JSON.WriteDictionary(dicRequest);
                    sRequestJSON += "}";

                    return sRequestJSON;
                }
                catch (Exception ex)
                {
                    throw new TrxException("1304", "解压缩交易记录时发生错误", ex.Message);
                }
            }
        }
    }
}
