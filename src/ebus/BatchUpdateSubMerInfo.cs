/*
 * Builds an EBUS "BatchUpdateSubMerInfo" request whose body is the single dictionary dicRequest.
 * Its SubMerInfoFile value is filled in by ReadFile, which loads a file as UTF-8 text.
 * ZipFileToBase64String separately packs one file into a zip and returns it as Base64.
 * checkRequest relies on the virtual isValid, which returns "" here, so the check only fails in an
 * override that returns a message.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using System.Security.Cryptography.X509Certificates;

namespace com.solmeren.trustpay.client.ebus
{
    /// <summary>
    /// Call ReadFile before sending. Otherwise SubMerInfoFile stays null and is written as an empty
    /// string.
    /// </summary>
    public class BatchUpdateSubMerInfo : com.solmeren.trustpay.client.TrxRequest
    {
        /// <summary>
        /// 压缩包字符串
        /// </summary>
        public string filestring;

        /// <summary>
        /// fileName需要压缩的文件名
        /// </summary>
        public string fileName;

        /// <summary>
        /// subMerNo待删除的二级商户
        /// </summary>
        public string subMerNo;
        //批次int对应一个订单
        public Dictionary<int, Dictionary<string, string>> dic { get; set; }
        //批次int对应一个分账信息
        public Dictionary<int, Dictionary<string, string>> dicSplitAccInfo { get; set; }
        //DataOrder
        public Dictionary<string, string> dicOrder = null;
        //DataH5SceneInfo
        public Dictionary<string, string> dicH5SceneInfo = null;
        /// <summary>
        /// RequestJSONMessage serializes only this dictionary. The other dictionaries of this class
        /// are not part of the message.
        /// </summary>
        public Dictionary<string, string> dicRequest = null;

        public BatchUpdateSubMerInfo()
            : base(TrxRequest.EC_MERCHANT_TYPE_EBUS)
        {//ECMerchantType
            // filestring is still null at this point. WriteDictionary turns it into "" through
            // Convert.ToString until ReadFile replaces it.
            dicRequest = new Dictionary<string, string> { { "TrxType", "BatchUpdateSubMerInfo" }, { "SubMerInfoFile", filestring } };
            dic = new Dictionary<int, Dictionary<string, string>>();
            dicSplitAccInfo = new Dictionary<int, Dictionary<string, string>>();
            dicH5SceneInfo = new Dictionary<string, string>();
        }

        /// <summary>
        /// Reads the file in 1 KB chunks into a single zip entry, named by the file name without
        /// its directory.
        /// </summary>
        public string ZipFileToBase64String(string fileName)
        {
            using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            {
                using (MemoryStream ms = new MemoryStream())
                {

                    using (ZipOutputStream zipout = new ZipOutputStream(ms))
                    {
                        // Only the file name is stored in the entry, so the archive holds no
                        // folder path.
                        ZipEntry entry = new ZipEntry(Path.GetFileName(fileName));
                        zipout.PutNextEntry(entry);
                        byte[] buffer = new byte[1024];
                        int read = 0;
                        while ((read = fs.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            zipout.Write(buffer, 0, read);
                        }
                        zipout.CloseEntry();

                        // Finish writes the zip central directory. ms.ToArray must come after it
                        // and before disposal, or the archive would be incomplete.
                        zipout.Finish();
                        // Returns the zip bytes as Base64, which can be carried inside a JSON
                        // string.
                        return Convert.ToBase64String(ms.ToArray());
                    }
                }
            }

        }
        // implements interface
        /// <summary>	检查请求对象是否符合接口规范
        /// </summary>
        /// <exception cref="com.solmeren.trustpay.client.TrxException">检查有任一项目不符合接口规范，则会抛出TrxException交易异常。
        /// </exception>
        protected internal override void checkRequest()
        {
            //检查是属性有否为空或属性是否符合规范
            String msg = isValid();
            // Any non-empty message from isValid becomes error 1101, with the message in brackets.
            if (msg.Length != 0)
                throw new TrxException("1101", "商户提交的交易资料不合法", "订单信息不合法！[" + msg + "]");
        }
        // 检查是属性有否为空或属性是否符合规范
        public virtual string isValid()
        {
            // An override can return a description of the problem. An empty string means the
            // object is valid.
            return "";
        }

        /// <summary>
        /// Loads the whole file as text into filestring and into SubMerInfoFile.
        /// </summary>
        public void ReadFile(string FilePath)
        {
            Console.WriteLine(FilePath);
            // If the path is a directory, nothing is read and SubMerInfoFile keeps its previous
            // value.
            if (Directory.Exists(FilePath))
            {
            }
            else
            {

                // Opening a file that does not exist throws here. The exception reaches the caller
                // directly, since ReadFile is called outside the request flow.
                FileStream fs = new FileStream(FilePath, FileMode.Open);

                byte[] filebyte = new byte[fs.Length];

                // One Read call is made for the whole file length.
                int r = fs.Read(filebyte, 0, (int)fs.Length);

                // The bytes are decoded as UTF-8 text, not Base64, and the result becomes the
                // SubMerInfoFile value.
                filestring = System.Text.Encoding.UTF8.GetString(filebyte);
                dicRequest["SubMerInfoFile"] = filestring;

                fs.Close();
            }
        }


        /// <summary>
        /// For example, this yields {"TrxType":"BatchUpdateSubMerInfo","SubMerInfoFile":"..."}.
        /// File content is escaped for quotes and backslashes by WriteDictionary.
        /// </summary>
        protected internal override string RequestJSONMessage
        {
            get
            {
                try
                {

                    /******组织交易报文******/

                    String sRequestJSON = JSON.WriteDictionary(this.dicRequest);
                    // Closes the object that WriteDictionary leaves open.
                    sRequestJSON += "}";
                    return sRequestJSON;
                }
                catch (Exception e)
                {
                    throw new TrxException("1304", "解压缩交易记录时发生错误", e.Message);
                }
            }
        }


    }
}
