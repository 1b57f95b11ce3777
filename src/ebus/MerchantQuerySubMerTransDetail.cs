/*
 * Builds an EBUS QuerySubMerTransDetail request from dicRequest alone: sub-merchant number,
 * selection type, status, start and end dates, and order number. checkRequest delegates to the
 * virtual isValid, which returns an empty string here, so any values pass unless a subclass
 * overrides it. RequestJSONMessage writes dicRequest followed by a closing brace. ReadFile stores
 * the file's text only in filestring, and no dictionary entry receives it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using ICSharpCode.SharpZipLib.Zip;

namespace com.solmeren.trustpay.client.ebus
{
    public class MerchantQuerySubMerTransDetail : TrxRequest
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

        public MerchantQuerySubMerTransDetail()
            : base("EBUS")
        {

            //交易请求信息
            dicRequest = new Dictionary<string, string>
            {
                { "TrxType","QuerySubMerTransDetail"},
                { "SubMerchantNo",""},
                { "selType",""},
                { "Status",""},
                { "sDate",""},
                { "eDate",""},
                { "OrderNo", ""}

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
                        // Only the file name is kept as the entry name, so the archive contains
                        // one entry with no directory path.
                        ZipEntry entry = new ZipEntry(Path.GetFileName(fileName));
          
                        s.PutNextEntry(entry);

                        byte[] buffer = new byte[1024];
                        int size = 0;
                        // Copies 1 KB at a time until Read returns 0, writing only the bytes read
                        // on each pass.
                        while ((size = fs.Read(buffer, 0, buffer.Length)) > 0)
                    
                        {
                            s.Write(buffer, 0, size);
                        }
                        s.CloseEntry();
                        // Finish completes the archive, including its central directory, in the
                        // memory stream before ToArray takes the bytes for Base64 encoding.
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

        /// <summary>
        /// Returns an empty message for valid. A subclass returns any non-empty text to make
        /// checkRequest throw code 1101 with that text in brackets.
        /// </summary>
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

            // A directory path does nothing. Otherwise the whole file is read with a single Read
            // call into a buffer sized from its length, then decoded as UTF-8.
            if (Directory.Exists(FilePath))
            {
         
            }
            else
            {
                using (FileStream fs = new FileStream(FilePath, FileMode.Open))
                {
                    byte[] byData = new byte[(int)fs.Length];
                    int i = fs.Read(byData, 0, (int)fs.Length);


                    filestring = UTF8Encoding.UTF8.GetString(byData);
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
